/*
 * Parses a query string across several fields, turning range syntax on fields declared as Integer
 * or DateTime into numeric range queries and leaving every other range to the base parser. The
 * declared fields are matched against the parsed field name by DisplayName. Integer bounds become
 * an Int32 range, and date bounds become an Int64 range over DateTime ticks.
 */
using System.Linq;
using BELROREN.Search.Library.Core;
using Lucene.Net.Analysis;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Util;

namespace BELROREN.Search.Library.Analyzer
{
	public class CustomRangeQuery : MultiFieldQueryParser
	{
		/// <summary>
		/// With no fields passed, params gives an empty array, so every range falls back to the
		/// base parser.
		/// </summary>
		public SearchField[] Fields { get; set; }

		public CustomRangeQuery(string[] fieldNames, Lucene.Net.Analysis.Analyzer analyzer, params SearchField[] fields)
			: base(LuceneVersion.LUCENE_48, fieldNames, analyzer)
		{
			Fields = fields;
		}

		public CustomRangeQuery(LuceneVersion matchVersion, string[] fieldNames, Lucene.Net.Analysis.Analyzer analyzer, params SearchField[] fields) : base(matchVersion, fieldNames, analyzer)
		{
			Fields = fields;
		}

		protected override Query GetRangeQuery(string field, string part1, string part2, bool startInclusive, bool endInclusive)
		{
			// If two fields share a display name, the first one in the array decides the type.
			var facets = Fields.FirstOrDefault(c => c.DisplayName == field);
			if (facets != null)
			{
				if (facets.Type == SearchFieldTypes.Integer)
				{
					// The parser gives the "*" of an open-ended range as null, which leaves that end
					// open. int.Parse throws on other non-integer bounds.
					var intValue = part1 == null ? (int?)null : int.Parse(part1);
					var intValue2 = part2 == null ? (int?)null : int.Parse(part2);
					var rangeNumeric = NumericRangeQuery.NewInt32Range(field, intValue, intValue2, startInclusive, endInclusive);
					return rangeNumeric;
				}
				if (facets.Type == SearchFieldTypes.DateTime)
				{
					// The field must be indexed as Int64 tick counts for these bounds to match;
					// DateTime.Parse reads the text with the current culture.
					var dateValue = part1 == null ? (long?)null : System.DateTime.Parse(part1).Ticks;
					var dateValue2 = part2 == null ? (long?)null : System.DateTime.Parse(part2).Ticks;
					var rangeNumeric = NumericRangeQuery.NewInt64Range(field, dateValue, dateValue2, startInclusive, endInclusive);
					return rangeNumeric;
				}
			}
			// Covers names not found in Fields and field types other than Integer and DateTime,
			// giving an ordinary term range.
			return base.GetRangeQuery(field, part1, part2, startInclusive, endInclusive);
		}
	}
}
