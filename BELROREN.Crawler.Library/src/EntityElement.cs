/*
 * The base element for parsed entities: a Start/Stop position range, a type and value string, and
 * an optional parent Entity. Entity orders its children by Start.
 */
using System;

namespace BELROREN.Crawler.Library
{
    public class EntityElement
    {
		int start;
		int stop;
		string _Value;
		string _Type;
		Entity _Parent = null;

		public int Start { get { return start; } set { start = value; } }
		public int Stop { get { return stop; } set { stop = value; } }
		public string Value { get { return _Value; } set { _Value = value; } }
		public string Type { get { return _Type; } set { _Type = value; } }
		public Entity Parent { get { return _Parent; } set { _Parent = value; } }
    }
}
