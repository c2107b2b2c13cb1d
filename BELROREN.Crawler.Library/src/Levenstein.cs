/*
 * Computes edit distances between strings, either on the raw text or on coded forms where
 * characters become class letters. The distance methods keep two rows of the dynamic-programming
 * table, chosen by row parity. The bounded overload gives up once a whole row exceeds the limit.
 */
using System;

namespace BELROREN.Crawler.Library
{
	public class Levenstein
	{
		public static string StringToType(string s)
		{
			// Each character becomes one class letter, tested as digit, letter, punctuation,
			// separator, symbol, then whitespace. A character in none of these classes is dropped,
			// so "a1 b" gives "LDSL".
			string result = "";
			foreach (char c in s)
			{
				if (char.IsDigit(c))
					result += "D";
				else if (char.IsLetter(c))
					result += "L";
				else if (char.IsPunctuation(c))
					result += "P";
				else if (char.IsSeparator(c))
					result += "S";
				else if (char.IsSymbol(c))
					result += "Y";
				else if (char.IsWhiteSpace(c))
					result += "W";
			}
			return result;
		}

		public static string StringToType2(string s)
		{
			char prev = '-';
			// A letter or digit that follows one of the same class fails its own test, so such
			// runs collapse to a single letter: "ab12" gives "LD".
			string result = "";
			foreach (char c in s)
			{
				if (char.IsDigit(c) && prev!='D')
					result += prev = 'D';
				else if (char.IsLetter(c) && prev != 'L')
					result += prev ='L';
				else if (char.IsPunctuation(c) && prev != 'P')
					result += prev='P';
				else if (char.IsSeparator(c) && prev != 'S')
					result += prev='S';
				else if (char.IsSymbol(c) && prev != 'Y')
					result += prev='Y';
				else if (char.IsWhiteSpace(c) && prev != 'W')
					result += prev = 'W';
			}
			return result;
		}
		public static string StringToType3(string s)
		{
			char prev = '-';
			// Letters are copied as themselves rather than coded, so runs of letters are kept
			// while digit runs still collapse: "ab12" gives "abD".
			string result = "";
			foreach (char c in s)
			{
				if (char.IsDigit(c) && prev != 'D')
					result += prev = 'D';
				else if (char.IsLetter(c) && prev != 'L')
					result += prev = c;
				else if (char.IsPunctuation(c) && prev != 'P')
					result += prev = 'P';
				else if (char.IsSeparator(c) && prev != 'S')
					result += prev = 'S';
				else if (char.IsSymbol(c) && prev != 'Y')
					result += prev = 'Y';
				else if (char.IsWhiteSpace(c) && prev != 'W')
					result += prev = 'W';
			}
			return result;
		}


		public static int[] ComputeDistance2D(string s,string t)
		{
			// Indexes 0, 1, 2 and 4 hold the raw, per-character class, collapsed class and
			// letter-keeping distances.
			int[] result=new int[5];
			result[0]=ComputeDistance(s,t);
			result[1] = ComputeDistance(StringToType(s), StringToType(t));
			result[2] = ComputeDistance(StringToType2(s), StringToType2(t));
			result[4] = ComputeDistance(StringToType3(s), StringToType3(t));
			return result;
		}

		/// <summary>
		/// Compute the distance between two strings.
		/// </summary>
		public static int ComputeDistance(string s, string t)
		{
			// An empty input returns the other string's length. Otherwise, for example, "kitten"
			// against "sitting" gives 3.
			int n = s.Length;
			int m = t.Length;
			// Only two rows are kept, so memory grows with the length of t alone.
			int[,] d = new int[2, m + 1];

			int cost = 0;

			// Step 1

			if (n == 0) return m;

			if (m == 0) return n;

			// Step 2

			for (int i = 0; i <= m; i++) d[0, i] = i;

			int p = 0;
			// Step 3

			for (int i = 1; i <= n; i++)
			{
				// prev is the row being filled and p is the row filled last. Column 0 holds i, the
				// cost of deleting i characters of s.
				int prev = i % 2;
				//Step 4
				d[prev, 0] = i;
				for (int j = 1; j <= m; j++)
				{
					// Step 5
					cost = (t.Substring(j - 1, 1) == s.Substring(i - 1, 1)) ? 0 : 1;

					// Step 6
					d[prev, j] = Math.Min(Math.Min(d[p, j] + 1, d[prev, j - 1] + 1), d[p, j - 1] + cost);
				}
				p = prev;
			}
			// Step 7
			return d[n % 2, m];
		}

		public static int ComputeDistance(string s, string t, int max)
		{
			int a, b;
			return ComputeDistance(s, t, max, out a, out b);
		}


		public static int ComputeDistance(string s, string t, int max, out int bestS, out int bestT)
		{
			bestS = -1;
			bestT = -1;
			int min = 0;
			int n = s.Length;
			int m = t.Length;
			int[,] d = new int[2, m + 1];
			int cost = 0;
			// Step 1
			if (n == 0) return m;
			if (m == 0) return n;
			// Step 2
			for (int i = 0; i <= m; i++) d[0, i] = i;
			int p = 0;
			// Step 3
			for (int i = 1; i <= n; i++)
			{
				//Step 4
				min = int.MaxValue;
				int prev = i % 2;
				d[prev, 0] = i;
				for (int j = 1; j <= m; j++)
				{
					// Step 5
					cost = (t[j - 1] == s[i - 1]) ? 0 : 1;

					// bestS and bestT record the last matching character pair found, 1-based,
					// scanning row by row. They stay -1 if nothing matches or if an input is
					// empty.
					if (cost == 0)
					{
						bestS = i;
						bestT = j;
					}

					// Step 6
					d[prev, j] = Math.Min(Math.Min(d[p, j] + 1, d[prev, j - 1] + 1), d[p, j - 1] + cost);
					min = Math.Min(min, d[prev, j]);
				}
				p = prev;
				// The row minimum never decreases from one row to the next, so once it exceeds max
				// the final distance must too, and int.MaxValue is returned instead.
				if (max < min)
				{
					return int.MaxValue;
				}
			}
			// Step 7
			return d[n % 2, m];
		}
	}
}
