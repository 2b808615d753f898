using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ZalreNex
{
    class ThreadProxyIpList
    {
        MainForm form;
        string type;    // free | paid
        public ThreadProxyIpList(MainForm form, string type)
        {
            this.form = form;
            this.type = type;

            Thread th = new Thread(new ThreadStart(getIpListThread));
            th.Name = "ThreadProxyIpList";
            th.IsBackground = true;
            th.Start();
        }

        private void getIpListThread()
        {
            String url = config.admin_url + "proxy/api_proxy_list.php?type=" + type + "&id=" + config.web_id + "&auth_flag=" + config.auth_key + "&rnd=" + functions.getRnd();
            // type only picks the caption here. Anything other than "paid" is labelled free.
            List<string> lines = functions.getServerAnswer(url, (type.Equals("paid") ? "유료" : "무료") + " 아이피 리스트");
            if (lines == null)
                return;
            if (lines[0].Equals("TRUE") == false)
            {
                MessageBox.Show(lines[1]);
                return;
            }

            // 한줄에 IP#PORT
            List<string[]> ip_list = new List<string[]>();
            for (int i = 1; i < lines.Count; i++)
            {
                String[] arr_tmp = lines[i].Split('#');
                ip_list.Add(new string[2] { arr_tmp[0], arr_tmp[1] });
            }
            form.DisplayProxyIPaddrList(type, ip_list);
        }
    }
}
