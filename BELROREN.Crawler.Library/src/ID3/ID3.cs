/*
 * Builds a binary decision tree from rows of column-tagged string values, each row marked valid or
 * invalid, and classifies new rows against it. DataSet holds one row and sets itself as Owner of
 * each DataElement, which is how a leaf later finds the Valid flag it reports.
 * CreateDecisionTreeNode recurses through ProcessData and GetBestColumn. Each split sends rows
 * containing the chosen column/value pair to Positive and all other rows to Negative, and a
 * growing exclude set keeps a pair from being chosen twice on one path. Match walks Positive on a
 * hit and Negative on a miss until it reaches a node without a Positive child; RuleReduction can
 * prune a built tree first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BELROREN.Crawler.Library.ID3
{
	/// <summary>
	/// One cell of a row: a column index and a string value. Equality and hashing use only those
	/// two, so equal cells from different rows collapse into one dictionary key in
	/// GetDestinctValuesFromColumn.
	/// </summary>
	public class DataElement : IEquatable<DataElement>
	{
		private readonly int _column;
		/// <summary>
		/// Not readonly because DataSet assigns it after construction; a later DataSet that takes
		/// the same element overwrites it.
		/// </summary>
		private DataSet _owner;
		private readonly string _value;

		public object Tag
		{
			get;
			set;
		}

		public DataElement(int column, string value)
		{
			_value = value;
			_column = column;
		}

		/// <summary>
		/// Copies the owner reference as well, but the owner's element list does not gain the copy.
		/// </summary>
		public DataElement(DataElement copy)
		{
			_value = copy._value;
			_column = copy._column;
			_owner = copy._owner;
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}

		public DataSet Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		public int Column
		{
			get
			{
				return _column;
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is DataElement)
				return Equals((DataElement)obj);
			else
				return false;
		}

		public override int GetHashCode()
		{
			// Agrees with Equals: cells that are equal by column and value produce the same sum.
			return Value.GetHashCode() + _column.GetHashCode();
		}

		public bool Equals(DataElement other)
		{
			// The value comparison here is ordinal and case-sensitive, unlike the case-insensitive
			// comparison Match uses by default.
			if (other._column != _column)
				return false;
			return other.Value.Equals(Value);
		}

		public override string ToString()
		{
			return "[" + _column + "] " + _value + "(" + _owner.Valid + ")";
		}
	}

	/// <summary>
	/// One labelled row. Valid is the class label the tree learns, and the cells are enumerated in
	/// insertion order.
	/// </summary>
	public class DataSet : IEnumerable<DataElement>
	{
		private List<DataElement> _elements;

		public bool Valid
		{
			get;
			set;
		}

		public bool Reversed
		{
			get;
			set;
		}

		public int Delta
		{
			get;
			set;
		}

		/// <summary>
		/// Both constructors claim every passed element by setting its Owner to this row.
		/// </summary>
		public DataSet(bool valid, bool reversed, int delta, IEnumerable<DataElement> dataElements)
		{
			Valid = valid;
			Reversed = reversed;
			Delta = delta;
			_elements = new List<DataElement>(dataElements);
			foreach (DataElement d in dataElements)
				d.Owner = this;
		}

		public DataSet(bool valid, bool reversed, int delta, params DataElement[] dataElements)
		{
			Valid = valid;
			Reversed = reversed;
			Delta = delta;
			_elements = new List<DataElement>(dataElements);
			foreach (DataElement d in dataElements)
				d.Owner = this;
		}

		public DataElement Add(string value, int column)
		{
			DataElement d = new DataElement(column, value);
			_elements.Add(d);
			d.Owner = this;
			return d;
		}

		public IEnumerator<DataElement> GetEnumerator()
		{
			return _elements.GetEnumerator();
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public static DataSet Create(params string[] values)
		{
			return Create(true, false, 0, values);
		}

		public static DataSet Create(bool valid, params string[] values)
		{
			return Create(valid, false, 0, values);
		}

		public static DataSet Create(bool valid, bool reversed, params string[] values)
		{
			return Create(valid, reversed, 0, values);
		}

		/// <summary>
		/// Gives the values consecutive column indexes in order, or descending indexes when
		/// reversed. For "a","b","c" reversed, a gets column 2, b gets 1 and c gets 0.
		/// </summary>
		public static DataSet Create(bool valid, bool reversed, int delta, params string[] values)
		{
			DataSet d = new DataSet(valid, reversed, delta, new DataElement[0]);
			int startindex = reversed ? values.Length - 1 : 0;
			foreach (string s in values)
			{
				d.Add(s, startindex);
				if (reversed)
					startindex--;
				else
					startindex++;
			}
			return d;
		}
	}

	/// <summary>
	/// DataElement is the column/value test of the node, and Values holds the rows that passed it
	/// when the tree was built. Setting Positive or Negative also sets the child's Parent.
	/// </summary>
	public class DecisionTreeNode
	{
		private readonly DataElement _dataElement;
		private readonly List<DataSet> _values;
		private DecisionTreeNode _negative;
		private DecisionTreeNode _parent;
		private DecisionTreeNode _positive;

		public DecisionTreeNode()
		{
		}

		private DecisionTreeNode(DataElement dataElement, List<DataSet> values)
		{
			_dataElement = dataElement;
			_values = values;
		}

		public DataElement DataElement
		{
			get
			{
				return _dataElement;
			}
		}

		public DecisionTreeNode Negative
		{
			get
			{
				return _negative;
			}
			set
			{
				_negative = value;
				if (_negative != null)
					_negative._parent = this;
			}
		}

		public DecisionTreeNode Parent
		{
			get
			{
				return _parent;
			}
		}

		public DecisionTreeNode Positive
		{
			get
			{
				return _positive;
			}
			set
			{
				_positive = value;
				if (_positive != null)
					_positive._parent = this;
			}
		}

		public IEnumerable<DataSet> Values
		{
			get
			{
				return _values;
			}
		}

		public IEnumerator<DataSet> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		public override string ToString()
		{
			return ToString("", "");
		}

		/// <summary>
		/// Prints in order: the positive subtree above, then the node, then the negative subtree
		/// below. Each level is indented one more tab and prefixed by + or -.
		/// </summary>
		protected string ToString(string space, string symbol)
		{
			var txt = "";
			if (_positive != null)
				txt +=
					_positive.ToString(space + "\t", "+");
			txt += space + symbol + _dataElement + "\r\n";
			if (_negative != null)
				txt +=
					_negative.ToString(space + "\t", "-");
			return txt;
		}

		public DecisionMatch Match(params string[] dataSet)
		{
			return Match(StringComparison.InvariantCultureIgnoreCase, 0, dataSet);
		}


		/// <summary>
		/// Cells are matched by column and case-insensitive value, whatever their order in the
		/// input. If no cell matches, the Negative branch is taken.
		/// </summary>
		public DecisionMatch Match(IEnumerable<DataElement> dataSet)
		{
			var current = this;
			while (current != null)
			{
				// A node with no Positive child is a leaf, and its verdict is the Valid flag of
				// the row that owns its element.
				if (current.Positive == null)
					return current._dataElement.Owner.Valid ? DecisionMatch.Valid : DecisionMatch.Invalid;
				bool found = false;
				foreach (DataElement d in dataSet)
				{
					if (d.Column == current._dataElement.Column &&
						current._dataElement.Value.Equals(d.Value, StringComparison.InvariantCultureIgnoreCase))
					{
						current = current.Positive;
						found = true;
						break;
					}
				}
				if (!found)
					current = current.Negative;
			}
			// Reached when a Negative branch is null, that is, when no rule covered the input.
			return DecisionMatch.NotFound;
		}

		/// <summary>
		/// Cells are positional here: the node's column plus relativeIndex selects the array entry,
		/// so column 1 with relativeIndex 2 reads dataSet[3]. An index outside the array counts as
		/// a miss.
		/// </summary>
		public DecisionMatch Match(StringComparison comparison = StringComparison.InvariantCultureIgnoreCase,
								   int relativeIndex = 0, params string[] dataSet)
		{
			var current = this;
			while (current != null)
			{
				if (current.Positive == null)
					return current._dataElement.Owner.Valid ? DecisionMatch.Valid : DecisionMatch.Invalid;
				if (0 <= current._dataElement.Column + relativeIndex &&
					current._dataElement.Column + relativeIndex < dataSet.Length)
				{
					string value = dataSet[current._dataElement.Column + relativeIndex];
					if (current._dataElement.Value.Equals(value, comparison))
						current = current.Positive;
					else
						current = current.Negative;
				}
				else
					current = current.Negative;
			}
			return DecisionMatch.NotFound;
		}

		/// <summary>
		/// columnOrder can fix the column tested at each depth: entry 0 at the root, entry 1 at its
		/// children, and so on. Past its end, all columns compete.
		/// </summary>
		public static DecisionTreeNode CreateDecisionTreeNode(IEnumerable<DataSet> sets, params int[] columnOrder)
		{
			var exclue = new HashSet<DataElement>();
			DecisionTreeNode d = ProcessData(sets, exclue, columnOrder);
			return d;
		}

		/// <summary>
		/// Turns each Positive child whose parent's rows are all valid into a leaf, without
		/// descending into it; Match then stops there and reports the owner's flag. All other nodes
		/// are recursed into.
		/// </summary>
		public static void RuleReduction(DecisionTreeNode root)
		{
			if (root == null)
				return;

			if (root.Parent != null && root.Parent.Positive == root &&
				root.Parent.Values.All(c => c.Valid))
			{
				// reduce the node.
				root.Negative = null;
				root.Positive = null;
			}
			else
			{
				RuleReduction(root.Positive);
				RuleReduction(root.Negative);
			}
		}

		/// <summary>
		/// Returns null when no selectable element remains, leaving that branch empty so that Match
		/// reports NotFound there.
		/// </summary>
		private static DecisionTreeNode ProcessData(IEnumerable<DataSet> sets, HashSet<DataElement> exclude,
													params int[] columnOrder)
		{
			if (sets == null)
				return null;
			DecisionTreeNode tree = null;
			DataElement selectedElement;
			List<DataSet> positives = new List<DataSet>();
			List<DataSet> negatives = new List<DataSet>();
			if (!GetBestColumn(sets, out selectedElement, positives, negatives, exclude,
				columnOrder == null || columnOrder.Length == 0 ? (int?)null : columnOrder[0]))
				return null;
			// The chosen pair is excluded before recursing, so the positive rows, which all
			// contain it, are not split on it again.
			exclude.Add(selectedElement);
			tree = new DecisionTreeNode(selectedElement, positives);
			// Each branch gets its own copy of exclude, so siblings do not see each other's
			// choices.
			if (positives.Count > 1)
				tree.Positive = ProcessData(positives, new HashSet<DataElement>(exclude),
											(columnOrder == null || columnOrder.Length == 0 ? null : columnOrder.Skip(1).ToArray()));
			else if (positives.Count == 1)
				tree.Positive = new DecisionTreeNode(selectedElement, positives);
			if (negatives.Count != 0)
				tree.Negative = ProcessData(negatives, new HashSet<DataElement>(exclude),
											(columnOrder == null || columnOrder.Length == 0 ? null : columnOrder.Skip(1).ToArray()));
			return tree;
		}

		/// <summary>
		/// Fills elements with each distinct cell of columnID, mapped to the rows that contain it.
		/// Returns the number of rows scanned, which GetBestColumn uses as its total.
		/// </summary>
		private static int GetDestinctValuesFromColumn(IEnumerable<DataSet> sets,
													   Dictionary<DataElement, HashSet<DataSet>> elements, int columnID)
		{
			int destinctValues = 0;
			foreach (var r in sets)
			{
				destinctValues++;
				foreach (DataElement d in r)
				{
					if (d.Column != columnID)
						continue;
					HashSet<DataSet> c;
					if (!elements.TryGetValue(d, out c))
					{
						c = new HashSet<DataSet>();
						elements.Add(d, c);
					}
					c.Add(r);
				}
			}
			return destinctValues;
		}

		/// <summary>
		/// Binary entropy in bits of a positives/negatives split. For example, 2 and 2 give 1.0, 1
		/// and 3 give 0.5 + 0.311 = 0.811, and 4 and 0 give 0.
		/// </summary>
		private static double CalcEntropy(int positives, int negatives)
		{
			int sum = positives + negatives;
			if (sum == 0)
				return 0;
			double residualPositives = (double)positives / sum;
			double residualNegatives = (double)negatives / sum;
			if (residualPositives != 0)
				residualPositives =
					-residualPositives * Math.Log(residualPositives, 2);
			if (residualNegatives != 0)
				residualNegatives =
					-residualNegatives * Math.Log(residualNegatives, 2);
			double residual = residualPositives + residualNegatives;
			return residual;
		}

		/// <summary>
		/// Collects every column index that appears in any row, so rows of different lengths still
		/// contribute all their columns.
		/// </summary>
		private static IEnumerable<int> GetColumns(IEnumerable<DataSet> sets)
		{
			var columns = new HashSet<int>();
			foreach (DataSet d in sets)
			{
				foreach (DataElement e in d)
				{
					columns.Add(e.Column);
				}
			}
			return columns;
		}

		private static bool GetBestColumn(IEnumerable<DataSet> sets, out DataElement bestElement,
										  List<DataSet> positives, List<DataSet> negatives,
										  HashSet<DataElement> exlude, int? columnsPredefined = null)
		{
			bestElement = null;
			// Starts at -1 so that even a candidate with zero entropy is accepted.
			double bestGain = -1;
			HashSet<DataSet> bestDataSets = null;

			IEnumerable<int> columnIDs = GetColumns(sets);

			// A forced column replaces the full column list. If all of its values are excluded,
			// nothing is selected.
			if (columnsPredefined != null)
				columnIDs = new int[] { columnsPredefined.Value };

			foreach (int columnID in columnIDs)
			{
				var dict = new Dictionary<DataElement, HashSet<DataSet>>();

				// count all elements in the column.
				int destinctValues = GetDestinctValuesFromColumn(sets, dict, columnID);

				// calculate the entropy for each
				foreach (DataElement e in dict.Keys)
				{
					if (exlude.Contains(e))
						continue;
					// For 4 rows of which 1 holds the cell, pc = 1, nc = 3 and the gain is 0.811.
					// The strictly-greater test keeps the first candidate on a tie, which depends
					// on dictionary enumeration order.
					int pc = dict[e].Count; // positive count
					int nc = destinctValues - pc; // negative count
					double gain = CalcEntropy(pc, nc);
					if (bestGain < gain)
					{
						bestElement = e;
						bestGain = gain;
						bestDataSets = dict[e];
					}
				}
			}

			if (bestElement != null)
			{
				// Rows holding the chosen cell go to positives, and the rest, in input order, go
				// to negatives.
				positives.AddRange(bestDataSets);
				foreach (DataSet d in sets)
					if (!bestDataSets.Contains(d))
						negatives.Add(d);
			}

			return bestElement != null;
		}
	}
}
