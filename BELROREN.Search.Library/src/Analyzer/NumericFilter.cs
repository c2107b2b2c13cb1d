/*
 * Analyzes numeric fields by splitting text with the standard tokenizer and turning each token
 * into Lucene's full-precision prefix-coded numeric term. Integer fields parse tokens as Int32,
 * and DateTime fields parse them as Int64 tick counts. This lets plain terms match values indexed
 * as Lucene numerics.
 */
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.TokenAttributes;
using Lucene.Net.Util;

namespace BELROREN.Search.Library.Analyzer
{
	public class NumericalFieldAnalyzer : Lucene.Net.Analysis.Analyzer
	{
		private readonly SearchFieldTypes _fieldType;
		private readonly LuceneVersion _version;
		
		public NumericalFieldAnalyzer(LuceneVersion version, SearchFieldTypes fieldType)
        {
        	_fieldType = fieldType;
        	_version = version;
        }

    	protected override TokenStreamComponents CreateComponents(string fieldName, System.IO.TextReader reader)
    	{
    	    var result = new Lucene.Net.Analysis.Standard.StandardTokenizer(_version, reader);
			return new TokenStreamComponents(result, new NumericalFilter(result, _fieldType));
    	}
	}

	public class NumericalFilter : TokenFilter
	{
		private readonly SearchFieldTypes _fieldType;
		private readonly TokenStream _input;
		/// <summary>
		/// This is the attribute on the shared token stream, so reading it gives the tokenizer's
		/// current text and rewriting it changes what later consumers see.
		/// </summary>
		private readonly ICharTermAttribute _term;
		public NumericalFilter(TokenStream input, SearchFieldTypes fieldType)
			: base(input)
		{
			_fieldType = fieldType;
			_input = input;
			_term = AddAttribute<ICharTermAttribute>();
		}

		/// <summary>
		/// Skips tokens that do not parse; returns false at end of input and for any other field
		/// type, ending the stream.
		/// </summary>
		public sealed override bool IncrementToken()
		{
			// The loop moves past any token that fails to parse and tries the next one, rather
			// than ending the stream.
			while (true)
			{
				if (!_input.IncrementToken())
					return false;
				switch (_fieldType)
				{
					case SearchFieldTypes.DateTime:
						long dateValue;
						// DateTime tokens must already be tick counts, the same encoding
						// CustomRangeQuery gets from DateTime.Ticks.
						if (long.TryParse(_term.ToString(), out dateValue))
						{
							var dateToken = new BytesRef();
							// A shift of 0 keeps every bit, giving the exact-value term; a token
							// "42" becomes the Int32 prefix-coded form of 42.
							NumericUtils.Int64ToPrefixCoded(dateValue, 0, dateToken);
							// SetEmpty clears the original digits so that only the encoded term is
							// left.
							_term.SetEmpty().Append(dateToken.Utf8ToString());
							return true;
						}
	
						break;
					case SearchFieldTypes.Integer:
						int intValue;
						if (int.TryParse(_term.ToString(), out intValue))
						{
							var intToken = new BytesRef();
							NumericUtils.Int32ToPrefixCoded(intValue, 0, intToken);
							_term.SetEmpty().Append(intToken.Utf8ToString());
							return true;
						}

						break;
					default:
						return false;
				}
			}
		}
	}
}
