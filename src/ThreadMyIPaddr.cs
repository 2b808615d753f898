using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ZalreNex
{
    class ThreadMyIPaddr
    {
        private delegate void SetMyIPCallback(string ip);
        MainForm form;
        public ThreadMyIPaddr(MainForm form)
        {
            this.form = form;

            Thread th = new Thread(new ThreadStart(getMyIPThread));
            th.Name = "ThreadMyIPaddr";
            th.IsBackground = true;
            th.Start();
        }

        private void getMyIPThread()
        {
            String url = config.admin_url + "proxy/api_my_ip.php?rnd=" + functions.getRnd();
            List<string> lines = functions.getServerAnswer(url, "내아이피");
            if (lines == null)
                return;
            if (lines[0].Equals("TRUE") == false)
            {
                MessageBox.Show(lines[1]);
                return;
            }

            // connected_ip is set before the display, so setIconFnt and later checks see the new
            // address.
            config.connected_ip = lines[1];    // 서버가 본 현재 아이피
            MyIPDisplay(lines[1]);
        }

        private void MyIPDisplay(string ip)
        {
            // MyIPDisplay calls itself through Invoke, so the label and icons change only on the
            // UI thread.
            if (form.InvokeRequired)
            {
                SetMyIPCallback h = new SetMyIPCallback(MyIPDisplay);
                form.Invoke(h, new object[] { ip });
            }
            else
            {
                form.Info_label.Text = "현재 아이피 : " + ip;
                form.setIconFnt(ip);
            }
        }
    }
}
