// Test harness: the stand-in service (stubs/server.py), started once for the whole run, and the
// program itself, started for each test as Program.Main starts it: a LogInForm under
// Application.Run on its own STA thread. Message boxes and the save dialog are answered as a
// user would answer them, by their buttons.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ZalreNex.Tests
{
    // The stand-in service, for the whole run.
    public class Service : IDisposable
    {
        static readonly StringBuilder log = new StringBuilder();
        public static string Log { get { lock (log) return log.ToString(); } }
        readonly Process server;

        public Service()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs/server.py")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = Process.Start(new ProcessStartInfo("python3", "-u stubs/server.py --port " + port)
            {
                WorkingDirectory = root, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8, StandardErrorEncoding = Encoding.UTF8
            });
            server.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            server.ErrorDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            server.BeginOutputReadLine();
            server.BeginErrorReadLine();
            config.admin_url = "http://127.0.0.1:" + port + "/client/";
            App.WaitFor(() => Log.Contains("stand-in service"), "the stand-in service");
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<Service> { }

    class App : IDisposable
    {
        public LogInForm login;
        public MainForm main;
        readonly string paidId;

        // One UI thread for every run of the program, as a real run has one.
        static readonly AutoResetEvent start = new AutoResetEvent(false), loaded = new AutoResetEvent(false), ended = new AutoResetEvent(false);
        static LogInForm next;
        static readonly Thread ui = new Thread(() =>
        {
            while (start.WaitOne())
            {
                next = new LogInForm();
                next.Load += (s, e) => loaded.Set();
                Application.Run(next);
                ended.Set();
            }
        }) { IsBackground = true };

        // Starts the program; given an ID, logs in (marked paid first if asked) and waits until the
        // main window has loaded everything.
        public App(string id = "guest", string pw = "guest1234", bool paid = false)
        {
            if (!ui.IsAlive)
            {
                ui.SetApartmentState(ApartmentState.STA);
                ui.Start();
            }
            config.connected_ip = null;   // as a fresh start has it
            start.Set();
            Assert.True(loaded.WaitOne(10000), "the program did not start");
            login = next;
            if (id == null)
                return;
            try
            {
                if (paid)
                    Get("stub/set_paid?id=" + (paidId = id) + "&until=2099-12-31");
                LogIn(id, pw);
                WaitFor(() => (main = Forms<MainForm>().FirstOrDefault()) != null, "MainForm");
                WaitFor(() => On(main, () => main.free_listView.Items.Count > 0 && main.proxy_listView.Items.Count > 0
                    && main.limit_label.Text != "." && main.Info_label.Text.StartsWith("현재 아이피")
                    && main.notice_richTextBox.Text != ""), "the main window's data");
            }
            catch
            {
                Dispose();
                throw;
            }
        }

        public void LogIn(string id, string pw)
        {
            login.BeginInvoke(new MethodInvoker(() =>
            {
                Field<TextBox>(login, "id_textBox").Text = id;
                Field<TextBox>(login, "pw_textBox").Text = pw;
                Field<Button>(login, "login_btn").PerformClick();
            }));
        }

        // Ends the program through its own log-out, and waits until the log-out threads are done.
        public void Dispose()
        {
            if (!Ended)
            {
                if (main != null)
                    main.BeginInvoke(new MethodInvoker(main.LogOUT));
                else
                    login.BeginInvoke(new MethodInvoker(login.Close));
                ended.WaitOne(10000);
            }
            WaitFor(() => !Directory.GetDirectories("/proc/self/task").Any(d => ThreadName(d) == "ThreadLogOut"), "ThreadLogOut");
            if (paidId != null)
                Get("stub/set_paid?id=" + paidId);
        }

        // a thread's name, or "" for one that has ended since its folder was listed
        static string ThreadName(string task)
        {
            try { return File.ReadAllText(task + "/comm").Trim(); }
            catch (IOException) { return ""; }
        }

        bool hasEnded;
        public bool Ended { get { return hasEnded || (hasEnded = ended.WaitOne(0)); } }

        public static string Get(string path)
        {
            // on a thread of its own: Mono's blocking web request can wait forever on a test
            // thread, whose synchronization context is busy waiting for it
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
                return Task.Run(() => web.DownloadString(config.admin_url + path)).Result;
        }

        public static T Field<T>(object owner, string name)
        {
            for (var type = owner.GetType(); ; type = type.BaseType)
            {
                var field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
        }

        public static T On<T>(Control control, Func<T> f)
        {
            return (T)control.Invoke(f);
        }

        public static void WaitFor(Func<bool> condition, string what)
        {
            for (var end = DateTime.Now.AddSeconds(10); !condition(); Thread.Sleep(50))
                if (DateTime.Now > end)
                    throw new TimeoutException("waited in vain for " + what + "; open: "
                        + string.Join(", ", Forms<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : " (hidden)"))));
        }

        public static List<T> Forms<T>() where T : Form
        {
            lock (Application.OpenForms)   // as Mono's Application guards it
                return Application.OpenForms.OfType<T>().ToList();
        }

        // Raises a control's event as a user's press does (a mouse click unless told otherwise);
        // a modal window it opens is left open.
        public static void Press(Control control, string raise = "OnMouseClick", EventArgs args = null)
        {
            control.BeginInvoke(new MethodInvoker(() =>
            {
                config.dtEnd = DateTime.MinValue;   // past the one-second double-click guard
                typeof(Control).GetMethod(raise, BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(control, new object[] { args ?? new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
            }));
        }

        public void Press(string button)
        {
            Press(Field<Control>(main, button));
        }

        // Waits until the UI thread has handled what was sent to it before.
        public void Settle()
        {
            On(main, () => 0);
        }

        public static int Asked(string what)
        {
            return Service.Log.Split('\n').Count(line => line.Contains(what));
        }

        // Waits for a message box, presses its button, and returns its text.
        public static string Answer(string button = "OK")
        {
            Form box = null;
            WaitFor(() => (box = Forms<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible)) != null, "a message box");
            string text = Field<string>(box, "msgbox_text");
            On(box, () => { Field<Button[]>(box, "buttons").First(b => b != null && b.Text == button).PerformClick(); return 0; });
            WaitFor(() => !Forms<Form>().Contains(box), "the message box to close");
            return text;
        }

        public string[] Rows(ListView list)
        {
            return On(main, () => list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + ":" + i.SubItems[1].Text).ToArray());
        }

        public void Tab(int index)
        {
            On(main, () => Field<TabControl>(main, "main_tabControl").SelectedIndex = index);
        }
    }
}
