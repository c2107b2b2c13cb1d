using Lucene.Net.Analysis;
using Lucene.Net.Util;

namespace BELROREN.Search.Library.Analyzer
{
	/// <summary>
	/// Analyzer that passes only numeric tokens, prefix-coded to match terms of numeric fields.
	/// </summary>
	public class NumericalFieldAnalyzer : Lucene.Net.Analysis.Standard.StandardAnalyzer
	{
		private readonly SearchFieldTypes _fieldType;
		
		public NumericalFieldAnalyzer(Version version, SearchFieldTypes fieldType)
			: base(version)
        {
        	_fieldType = fieldType;
        }

    	public override TokenStream TokenStream(string fieldName, System.IO.TextReader reader)
    	{
    	    var result = base.TokenStream(fieldName, reader);
			return new NumericalFilter(result, _fieldType);
    	}
	}

	public class NumericalFilter : TokenFilter
	{
		private readonly SearchFieldTypes _fieldType;
		private readonly TokenStream _input;
		public NumericalFilter(TokenStream input, SearchFieldTypes fieldType)
			: base(input)
		{
			_fieldType = fieldType;
			_input = input;
		}

		/// <summary>
		/// Skips tokens that do not parse; returns null at end of input and for any other field
		/// type, ending the stream.
		/// </summary>
		public override Token Next()
		{
			while (true)
			{
				var token = _input.Next();
				if (token == null)
					return null;
				switch (_fieldType)
				{
					case SearchFieldTypes.DateTime:
						long dateValue;
						// Date tokens must already be tick counts; date text such as "2010-01-01"
						// is split or fails to parse and is dropped.
						if (long.TryParse(token.Term(), out dateValue))
						{
							// Prefix coding at full precision only, so the token matches the exact
							// value term.
							var dateToken = new Token(NumericUtils.LongToPrefixCoded(dateValue), token.StartOffset(), token.EndOffset(), token.Type());
							dateToken.SetPayload(token.GetPayload());
							return dateToken;
						}
	
						break;
					case SearchFieldTypes.Integer:
						int intValue;
						if (int.TryParse(token.Term(), out intValue))
						{
							var intToken = new Token(NumericUtils.IntToPrefixCoded(intValue), token.StartOffset(), token.EndOffset(), token.Type());
							intToken.SetPayload(token.GetPayload());
							return intToken;
						}

						break;
					default:
						return null;
				}
			}
		}
	}
}
