using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ZalreNex
{
    /// <summary>
    /// Sends an IP report on a background thread. Constructing the object starts the request.
    /// </summary>
    class ThreadBlackSend
    {
        BlackIPForm form;
        string black_ip;
        string content;
        public ThreadBlackSend(BlackIPForm form, string black_ip, string content)
        {
            this.form = form;
            this.black_ip = black_ip;
            this.content = content;

            Thread th = new Thread(new ThreadStart(blackSendThread));
            th.Name = "ThreadBlackSend";
            th.IsBackground = true;
            th.Start();
        }

        private void blackSendThread()
        {
            String url = config.admin_url + "proxy/api_black_ip.php?id=" + config.web_id + "&auth_flag=" + config.auth_key + "&black_ip=" + black_ip + "&content=" + Uri.EscapeDataString(content) + "&rnd=" + functions.getRnd();
            List<string> lines = functions.getServerAnswer(url, "아이피 신고");
            if (lines == null)
                return;
            if (lines[0].Equals("TRUE") == false)
            {
                // This message box is shown from the worker thread, not through form.Invoke.
                MessageBox.Show(lines[1]);
                return;
            }

            // 접수 알림 후 신고창 닫기 (UI 스레드에서)
            form.Invoke(new MethodInvoker(() =>
            {
                MessageBox.Show("신고가 접수되었습니다.");
                form.black_close();
            }));
        }
    }
}
