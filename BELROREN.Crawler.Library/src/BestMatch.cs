/*
 * Holds a pair of values, A and B, with an integer Distance; the constructor sets all three and
 * the properties can change them afterwards.
 */
namespace BELROREN.Crawler.Library
{
    public class BestMatch<T,U>
    {
		T _A;
		U _B;
		int _Distance;

		public BestMatch(T a, U b, int distance)
		{
			A = a;
			B = b;
			Distance = distance;
		}

		public T A
		{
			get
			{
				return _A;
			}
			set
			{
				_A = value;
			}
		}

		public U B
		{
			get
			{
				return _B;
			}
			set
			{
				_B = value;
			}
		}

		public int Distance
		{
			get
			{
				return _Distance;
			}
			set
			{
				_Distance = value;
			}
		}

		public override string ToString()
		{
			// Puts the distance first: Distance 2, A "abc" and B "abd" give "2: abc => abd".
			return string.Format("{0}: {1} => {2}", Distance, A, B);
		}
    }
}
