using System;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

namespace ZalreNex
{
    class ThreadNoticeList
    {
        private delegate void SetNoticeCallback(string text);
        MainForm form;
        public ThreadNoticeList(MainForm form)
        {
            this.form = form;

            Thread th = new Thread(new ThreadStart(getNoticeThread));
            th.Name = "ThreadNoticeList";
            th.IsBackground = true;
            th.Start();
        }

        private void getNoticeThread()
        {
            String url = config.admin_url + "proxy/api_notice_list.php?rnd=" + functions.getRnd();
            List<string> lines = functions.getServerAnswer(url, "공지사항");
            if (lines == null)
                return;
            if (lines[0].Equals("TRUE") == false)
            {
                MessageBox.Show(lines[1]);
                return;
            }

            // 공지 하나에 한줄 : [날짜] 제목
            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < lines.Count; i++)
            {
                String[] arr_tmp = lines[i].Split('#');
                sb.AppendLine("[" + arr_tmp[0] + "] " + arr_tmp[1]);
            }
            NoticeDisplay(sb.ToString());
        }

        private void NoticeDisplay(string text)
        {
            if (form.InvokeRequired)
            {
                SetNoticeCallback h = new SetNoticeCallback(NoticeDisplay);
                form.Invoke(h, new object[] { text });
            }
            else
            {
                form.notice_richTextBox.Text = text;
            }
        }
    }
}
