using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace ZalreNex.Tests
{
    // One test a job, through the program's own windows against the stand-in service.
    [Collection("program")]
    public class JobTests
    {
        /// <summary>
        /// Expected rows as "IP:PORT", in the order the service returns them.
        /// </summary>
        static readonly string[] free = { "192.0.2.10:8080", "192.0.2.24:3128", "198.51.100.7:8080", "203.0.113.45:80" };
        static readonly string[] paid = { "198.51.100.30:3128", "198.51.100.31:8888", "203.0.113.90:8080" };

        /// <summary>
        /// The same key resetFnt writes, so tests read back what the program set.
        /// </summary>
        static RegistryKey InternetSettings()
        {
            return Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
        }

        [Fact]
        public void LogIn_ShowsTheFreeListFromTheService()
        {
            using (var app = new App())
            {
                Assert.Equal(free, app.Rows(app.main.free_listView));
            }
        }

        [Fact]
        public void LogIn_WithAWrongPassword_ShowsTheServersMessage()
        {
            using (var app = new App(null))
            {
                app.LogIn("guest", "wrong");
                Assert.Equal("아이디 또는 비밀번호가 일치하지 않습니다.", App.Answer());
                // A refused login must not open MainForm.
                Assert.Empty(App.Forms<MainForm>());
            }
        }

        [Fact]
        public void ContractLine_ShowsNeverPaidExpiredAndPaid()
        {
            using (var app = new App())
            {
                // The three logins give expiry_date 2 for never paid, 0 for expired and 1 for
                // paid.
                Assert.Equal(2, app.main.expiry_date);
                Assert.Equal(new object[] { "결제후 사용가능합니다.", Color.FromArgb(255, 89, 7), Color.Silver },
                    App.On(app.main, () => new object[] { app.main.limit_label.Text, app.main.limit_label.ForeColor, app.main.proxy_listView.BackColor }));
            }
            using (var app = new App("expired", "expired1234"))
            {
                Assert.Equal(0, app.main.expiry_date);
                Assert.Equal("만료일:2025-06-30", App.On(app.main, () => app.main.limit_label.Text));
            }
            using (var app = new App(paid: true))
            {
                Assert.Equal(1, app.main.expiry_date);
                Assert.Equal(new object[] { "만료일 : 2099-12-31", Color.Blue, Color.White },
                    App.On(app.main, () => new object[] { app.main.limit_label.Text, app.main.limit_label.ForeColor, app.main.proxy_listView.BackColor }));
            }
        }

        [Fact]
        public void Notices_AndTheCurrentIP_AreShown()
        {
            using (var app = new App())
            {
                // Blank lines are dropped because AppendLine leaves an empty last line.
                Assert.Equal(new[] { "[2026-12-01] 12월 정기 점검 안내", "[2026-11-15] 유료 프록시 서버 증설 안내", "[2026-10-02] 문제 아이피 신고 기능 안내" },
                    App.On(app.main, () => app.main.notice_richTextBox.Lines.Where(l => l != "").ToArray()));
                // The service sees the test's loopback address.
                Assert.Equal("127.0.0.1", config.connected_ip);
                Assert.Equal("현재 아이피 : 127.0.0.1", App.On(app.main, () => app.main.Info_label.Text));
            }
        }

        [Fact]
        public void Lists_LoadAndRefresh_PaidOnlyWhenPaid()
        {
            using (var app = new App())
            {
                Assert.Equal(paid, app.Rows(app.main.proxy_listView));
                // The lists are cleared so the refreshes can be seen refilling them. For an unpaid
                // account the paid refresh must leave its list empty and send no type=paid
                // request.
                App.On(app.main, () => { app.main.free_listView.Items.Clear(); app.main.proxy_listView.Items.Clear(); return 0; });
                int paidAsked = App.Asked("type=paid");
                app.Press("btn_paid_refresh");
                app.Press("btn_free_refresh");
                App.WaitFor(() => app.Rows(app.main.free_listView).Length == free.Length, "the free list again");
                Assert.Empty(app.Rows(app.main.proxy_listView));
                Assert.Equal(paidAsked, App.Asked("type=paid"));
            }
            using (var app = new App(paid: true))
            {
                App.On(app.main, () => { app.main.proxy_listView.Items.Clear(); return 0; });
                app.Press("btn_paid_refresh");
                App.WaitFor(() => app.Rows(app.main.proxy_listView).SequenceEqual(paid), "the paid list again");
            }
        }

        [Fact]
        public void DoubleClick_OnAFreeRow_SwitchesTheProxy_APaidRowIsRefusedUnlessPaid()
        {
            // Emptied first, so the assertion shows the double-click wrote the address.
            InternetSettings().SetValue("ProxyServer", "");
            using (var app = new App())
            {
                int asked = App.Asked("api_my_ip");
                app.Tab(1);
                App.On(app.main, () => app.main.free_listView.Items[1].Selected = true);
                App.Press(app.main.free_listView, "OnMouseDoubleClick");
                // Waiting for the IP request means the switch has run its whole course.
                App.WaitFor(() => App.Asked("api_my_ip") == asked + 1, "the IP asked again");
                Assert.Equal("192.0.2.24:3128", InternetSettings().GetValue("ProxyServer"));
                Assert.Equal(1, InternetSettings().GetValue("ProxyEnable"));

                app.Tab(2);
                App.On(app.main, () => app.main.proxy_listView.Items[0].Selected = true);
                App.Press(app.main.proxy_listView, "OnMouseDoubleClick");
                app.Settle();
                Assert.Equal("서비스 신청을 안한 고객은 선택할 수 없습니다." + Environment.NewLine + "결제를 해주세요.", App.On(app.main, () => app.main.Info_label.Text));
                // A refused paid pick leaves the free proxy in place.
                Assert.Equal("192.0.2.24:3128", InternetSettings().GetValue("ProxyServer"));
            }
            using (var app = new App("expired", "expired1234"))
            {
                App.On(app.main, () => app.main.proxy_listView.Items[0].Selected = true);
                App.Press(app.main.proxy_listView, "OnMouseDoubleClick");
                app.Settle();
                Assert.Equal("만료일이 지난 고객은 선택할 수 없습니다." + Environment.NewLine + "결제를 해주세요.", App.On(app.main, () => app.main.Info_label.Text));
            }
        }

        [Fact]
        public void Disconnect_ResetsTheProxy_OnlyWhenConnectedThroughOne()
        {
            using (var app = new App())
            {
                // connected_ip is still the address the service saw directly, so the reset must
                // leave ProxyEnable at 1.
                InternetSettings().SetValue("ProxyEnable", 1);
                app.Press("btn_freeReset");   // the address is still the router's: nothing to undo
                app.Settle();
                Assert.Equal(1, InternetSettings().GetValue("ProxyEnable"));

                config.connected_ip = "192.0.2.24";   // as the service sees a switched proxy
                int asked = App.Asked("api_my_ip");
                app.Press("btn_freeReset");
                // After the reset the IP is asked again and comes back as 127.0.0.1.
                App.WaitFor(() => config.connected_ip == "127.0.0.1", "the IP asked again");
                Assert.Equal(0, InternetSettings().GetValue("ProxyEnable"));
                Assert.Equal(asked + 1, App.Asked("api_my_ip"));
            }
        }

        [Fact]
        public void Shuffle_KeepsTheRowsAndTheConnectedMark_PaidOnlyWhenPaid()
        {
            using (var app = new App())
            {
                app.Tab(1);
                // The mark follows connected_ip, not row position. After the shuffle, the one row
                // with icon 0 must still be 198.51.100.7.
                config.connected_ip = "198.51.100.7";
                app.Press("btn_freeRandom");
                app.Settle();
                Assert.Equal(free.OrderBy(r => r), app.Rows(app.main.free_listView).OrderBy(r => r));
                Assert.Equal("198.51.100.7", App.On(app.main, () => app.main.free_listView.Items.Cast<ListViewItem>().Single(i => i.ImageIndex == 0).Text));

                app.Press("btn_paidRandom");
                // For an unpaid account the paid shuffle is refused with the expiry message.
                Assert.Equal("계약이 만료되었습니다.", App.Answer());
            }
        }

        [Fact]
        public void Save_WritesIpPortLines_PaidOnlyWhenPaid()
        {
            // A unique temp name, so runs never collide. It is deleted at the end.
            string file = Path.Combine(Path.GetTempPath(), "zalrenex-free-" + Guid.NewGuid().ToString("N") + ".txt");
            using (var app = new App())
            {
                app.Tab(1);
                app.Press("btn_freeSave");
                Form dialog = null;
                // The dialog is found by type name, and its file name box and save button are
                // reached through private fields.
                App.WaitFor(() => (dialog = App.Forms<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible)) != null, "the save dialog");
                var save = App.Field<FileDialog>(dialog, "owner");
                App.On(dialog, () => { App.Field<ComboBox>(save, "fileNameComboBox").Text = file; App.Field<Button>(save, "openSaveButton").PerformClick(); return 0; });
                Assert.Equal(file + "\n파일이 저장되었습니다.", App.Answer());
                // Rows are joined by CRLF with no trailing newline.
                Assert.Equal(string.Join("\r\n", free), File.ReadAllText(file));

                app.Press("btn_paidSave");
                Assert.Equal("유료 프록시 사용가능한 고객만 저장할 수 있습니다.", App.Answer());
            }
            File.Delete(file);
        }

        [Fact]
        public void Search_HighlightsTheMatchingRow_OrAsksForAnExactIP()
        {
            using (var app = new App())
            {
                app.Tab(1);
                var box = App.Field<TextBox>(app.main, "free_search_textBox");
                App.On(app.main, () => box.Text = "198.51.100.7");
                app.Press("btn_freeSearch");
                app.Settle();
                Assert.Equal(new[] { false, false, true, false },
                    App.On(app.main, () => app.main.free_listView.Items.Cast<ListViewItem>().Select(i => i.BackColor == Color.Yellow).ToArray()));

                // A partial address is refused rather than matched as a prefix.
                App.On(app.main, () => box.Text = "192.0.2");
                app.Press("btn_freeSearch");
                Assert.Equal("정확한 아이피를 넣어주세요.", App.Answer());
            }
        }

        [Fact]
        public void CtrlC_CopiesTheSelectedRows_PaidOnlyWhenPaid()
        {
            using (var app = new App())
            {
                app.Tab(1);
                // Seeded with "-" so a leftover value cannot pass. Rows 0 and 2 are selected.
                App.On(app.main, () => { Clipboard.SetText("-"); app.main.free_listView.Items[0].Selected = app.main.free_listView.Items[2].Selected = true; return 0; });
                App.Press(app.main.free_listView, "OnKeyUp", new KeyEventArgs(Keys.C | Keys.Control));
                app.Settle();
                string copied = free[0] + Environment.NewLine + free[2] + Environment.NewLine;
                Assert.Equal(copied, App.On(app.main, () => Clipboard.GetText()));

                // with no row selected there is nothing to copy: the key leaves the clipboard as it
                // was and throws nothing (under a real message loop that ends the program)
                App.On(app.main, () =>
                {
                    app.main.free_listView.SelectedItems.Clear();
                    return typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(app.main.free_listView, new object[] { new KeyEventArgs(Keys.C | Keys.Control) });
                });
                Assert.Equal(copied, App.On(app.main, () => Clipboard.GetText()));

                app.Tab(2);
                App.On(app.main, () => app.main.proxy_listView.Items[0].Selected = true);
                App.Press(app.main.proxy_listView, "OnKeyUp", new KeyEventArgs(Keys.C | Keys.Control));
                app.Settle();
                // For an unpaid account, copying from the paid list leaves the clipboard
                // unchanged.
                Assert.Equal(copied, App.On(app.main, () => Clipboard.GetText()));
            }
        }

        [Fact]
        public void Report_IsCheckedThenStoredByTheService()
        {
            using (var app = new App())
            {
                config.connected_ip = "192.0.2.24";
                app.Press("btn_freeBlockIP");
                BlackIPForm form = null;
                App.WaitFor(() => (form = App.Forms<BlackIPForm>().FirstOrDefault(f => f.Visible)) != null, "the report window");
                var ip = App.Field<TextBox>(form, "blackIP_textBox");
                var content = App.Field<TextBox>(form, "blackIPContent_textBox");
                App.WaitFor(() => App.On(form, () => ip.Text) == "192.0.2.24", "the connected proxy prefilled");
                Action<string, string> send = (address, text) =>
                {
                    App.On(form, () => { ip.Text = address; content.Text = text; return 0; });
                    App.Press(App.Field<Button>(form, "blackIPsend_btn"), "OnClick", EventArgs.Empty);
                };

                // 300 is above 255, so the report is refused before sending.
                send("300.1.2.3", "느립니다");
                Assert.Equal("신고할 아이피를 정확히 적어주세요...", App.Answer());
                send("192.0.2.24", "");
                Assert.Equal("신고할 내용을 적어주세요...", App.Answer());
                // A trailing port is accepted, and the log shows the address stored without it.
                send("192.0.2.24:3128", "연결이 자주 끊깁니다");
                Assert.Equal("신고가 접수되었습니다.", App.Answer());
                App.WaitFor(() => form.IsDisposed || !form.Visible, "the report window to close");
                Assert.Contains("REPORT id=guest black_ip=192.0.2.24 content=연결이 자주 끊깁니다", Service.Log);
            }
        }

        [Fact]
        public void SessionCheck_AfterALogInElsewhere_ShowsTheMessageAndLogsOut()
        {
            // 300 ms so the check fires within the test. It is restored in finally so other tests
            // keep the five-minute interval.
            config.timerUserInfoChekInteval = 300;
            try
            {
                using (var app = new App())
                {
                    // A fresh login with the same account invalidates the running session, as a
                    // login elsewhere would.
                    App.Get("proxy/api_login.php?id=guest&pw=" + functions.getMd5Hash("guest1234"));
                    Assert.Equal("로그인 정보가 유효하지 않습니다. 다시 로그인해주세요.", App.Answer());
                    App.WaitFor(() => app.Ended, "the program to end");
                }
            }
            finally
            {
                config.timerUserInfoChekInteval = 5 * 60 * 1000;
            }
        }

        [Fact]
        public void LogOut_AfterYes_EndsTheSession()
        {
            using (var app = new App())
            {
                string key = config.auth_key;
                var button = App.Field<Button>(app.main, "LogOut_btn");
                App.Press(button, "OnClick", EventArgs.Empty);
                // "No" keeps the session. Only the second press, answered "Yes", ends it.
                Assert.Equal("로그아웃 하시겠습니까?", App.Answer("No"));
                App.Press(button, "OnClick", EventArgs.Empty);
                Assert.Equal("로그아웃 하시겠습니까?", App.Answer("Yes"));
                App.WaitFor(() => app.Ended, "the program to end");
                // The old key is rejected once logged out.
                Assert.StartsWith("FALSE", App.Get("proxy/api_user_check.php?id=guest&auth_flag=" + key));
            }
        }
    }
}
