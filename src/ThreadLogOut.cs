using System;
using System.Threading;
using System.Windows.Forms;

namespace ZalreNex
{
    class ThreadLogOut
    {
        MainForm form;
        public ThreadLogOut(MainForm form)
        {
            this.form = form;

            Thread th = new Thread(new ThreadStart(logOutThread));
            th.Name = "ThreadLogOut";
            th.IsBackground = true;
            th.Start();
        }

        private void logOutThread()
        {
            String url = config.admin_url + "proxy/api_logout.php?id=" + config.web_id + "&auth_flag=" + config.auth_key + "&rnd=" + functions.getRnd();
            // The answer is ignored: the program exits whether or not the logout succeeded.
            functions.getServerAnswer(url, "로그아웃");

            // 프로그램 종료 : UI 스레드에서. 창이 이미 닫혔으면(창을 바로 닫은 경우) 남은 창이 있을 때만 여기서.
            try
            {
                form.Invoke(new MethodInvoker(Application.Exit));
            }
            catch (InvalidOperationException)
            {
                if (Application.OpenForms.Count > 0)
                    Application.Exit();
            }
        }
    }
}
