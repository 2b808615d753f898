using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZalreNex.Tests
{
    // The rules the jobs rest on.
    [Collection("program")]
    public class RuleTests
    {
        [Fact]
        public void IsIPAddr_TakesOnlyFourNumbersUpTo255()
        {
            foreach (var ip in new[] { "0.0.0.0", "192.0.2.10", "255.255.255.255" })
                Assert.True(functions.isIPAddr(ip), ip);
            // A port, a leading space, non-digits, and three or five parts are all refused.
            foreach (var ip in new[] { "256.1.1.1", "192.0.2", "192.0.2.1.5", "192.0.2.10:8080", "a.b.c.d", " 192.0.2.10", "" })
                Assert.False(functions.isIPAddr(ip), ip);
        }

        [Fact]
        public void DoubleClickGuard_RefusesASecondPressWithinOneSecond()
        {
            // MinValue lets the first call through. The immediate second call falls inside the
            // window, and 1.1 seconds back is past it.
            config.dtEnd = DateTime.MinValue;
            Assert.False(functions.isDuplicateExecuteCheck());
            Assert.True(functions.isDuplicateExecuteCheck());
            config.dtEnd = DateTime.Now.AddSeconds(-1.1);
            Assert.False(functions.isDuplicateExecuteCheck());
        }

        [Fact]
        public void ShuffleList_KeepsEveryRow()
        {
            var rows = Enumerable.Range(0, 20).Select(i => new[] { "192.0.2." + i, "80" }).ToList();
            // A copy is passed, so rows keeps its order for the comparison.
            var shuffled = functions.ShuffleList(new List<string[]>(rows));
            Assert.Equal(rows.Select(r => r[0]).OrderBy(r => r), shuffled.Select(r => r[0]).OrderBy(r => r));
        }

        [Fact]
        public void SetIconFnt_MarksTheConnectedRowOfTheShownTabOnly()
        {
            // Null, so the first setIconFnt has no connected address to mark.
            config.connected_ip = null;
            using (var form = new MainForm())
            {
                var rows = new List<string[]> { new[] { "192.0.2.10", "80" }, new[] { "192.0.2.24", "3128" } };
                form.DisplayProxyIPaddrList("free", rows);
                form.DisplayProxyIPaddrList("paid", rows);
                Func<ListView, int[]> icons = list => list.Items.Cast<ListViewItem>().Select(i => i.ImageIndex).ToArray();
                int[] unmarked = icons(form.free_listView);

                // Tab 0 holds the notices, so no list may change.
                form.flag_tabIndex = 0;   // notices: no list
                form.setIconFnt("192.0.2.24");
                Assert.Equal(unmarked, icons(form.free_listView));

                config.connected_ip = "192.0.2.24";
                form.flag_tabIndex = 1;
                form.setIconFnt("192.0.2.24");
                // The connected second row gets icon 0 and the other gets 2. The paid list stays
                // unmarked because tab 1 is shown.
                Assert.Equal(new[] { 2, 0 }, icons(form.free_listView));
                Assert.Equal(unmarked, icons(form.proxy_listView));

                form.flag_tabIndex = 2;
                form.setIconFnt("192.0.2.24");
                Assert.Equal(new[] { 2, 0 }, icons(form.proxy_listView));
            }
        }
    }
}
