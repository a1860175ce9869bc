using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace RiskMgmtEditor
{
	/// <summary>
	/// Compares two ListViewItems by the text in column SortColumn: as dates when both parse as
	/// dates, else as text ignoring case.
	/// </summary>
	public class ListViewColumnSorter : IComparer
	{
		private int sortColumn;
		private SortOrder order;

		public ListViewColumnSorter(int column, SortOrder order)
		{
			this.sortColumn = column;
			this.order = order;
		}

		public int SortColumn
		{
			get { return sortColumn; }
			set { sortColumn = value; }
		}

		public SortOrder Order
		{
			get { return order; }
			set { order = value; }
		}

		public int Compare(object x, object y)
		{
			if (order == SortOrder.None)
			{
				return 0;
			}
			string textX = ((ListViewItem)x).SubItems[sortColumn].Text;
			string textY = ((ListViewItem)y).SubItems[sortColumn].Text;
			DateTime dateX, dateY;
			int result;
			// The Time column is written in the invariant culture.
			if (DateTime.TryParse(textX, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateX)
				&& DateTime.TryParse(textY, CultureInfo.InvariantCulture, DateTimeStyles.None, out dateY))
			{
				result = DateTime.Compare(dateX, dateY);
			}
			else
			{
				result = String.Compare(textX, textY, StringComparison.OrdinalIgnoreCase);
			}
			return order == SortOrder.Descending ? -result : result;
		}
	}
}
