/*
 * Checks ListViewColumnSorter's comparisons on rows holding office, trader and time. Column 2
 * compares the times as dates, column 0 compares text without regard to case, and SortOrder.None
 * makes every pair compare equal.
 */
using System.Windows.Forms;
using Xunit;

namespace RiskMgmtEditor.Tests
{
    public class ListViewColumnSorterTests
    {
        private static ListViewItem Row(string office, string time)
        {
            ListViewItem item = new ListViewItem(office);
            item.SubItems.Add("TRADER1");
            item.SubItems.Add(time);
            return item;
        }

        [Fact]
        public void TimeColumnSortsAsDatesAndTextIgnoresCase()
        {
            ListViewColumnSorter sorter = new ListViewColumnSorter(2, SortOrder.Descending);
            ListViewItem december = Row("nyc", "12/13/2026 10:51:01");
            ListViewItem january = Row("CHI", "01/02/2027 09:00:00");

            // As text "12/..." would sort after "01/...".
            Assert.True(sorter.Compare(january, december) < 0);

            sorter.SortColumn = 0;
            sorter.Order = SortOrder.Ascending;
            Assert.True(sorter.Compare(january, december) < 0);
            // Column 0 ignores the time column, so the empty time does not matter, and "NYC"
            // equals "nyc".
            Assert.Equal(0, sorter.Compare(Row("NYC", ""), december));

            sorter.Order = SortOrder.None;
            Assert.Equal(0, sorter.Compare(january, december));
        }
    }
}
