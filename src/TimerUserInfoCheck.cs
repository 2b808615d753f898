using System;
using System.Timers;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ZalreNex
{
    /// <summary>
    /// Polls the session every timerUserInfoChekInteval milliseconds. Elapsed runs on thread-pool
    /// threads, so UI work goes through form.Invoke.
    /// </summary>
    class TimerUserInfoCheck
    {
        MainForm form;
        public System.Timers.Timer timer;

        public TimerUserInfoCheck(MainForm form)
        {
            this.form = form;

            timer = new System.Timers.Timer();
            timer.Interval = config.timerUserInfoChekInteval;
            timer.Elapsed += new ElapsedEventHandler(UserInfoCheck);
            timer.Start();
        }

        public void TimerStop()
        {
            timer.Stop();
            timer.Close();
        }

        private void UserInfoCheck(object sender, ElapsedEventArgs e)
        {
            String url = config.admin_url + "proxy/api_user_check.php?id=" + config.web_id + "&auth_flag=" + config.auth_key + "&rnd=" + functions.getRnd();
            List<string> lines = functions.getServerAnswer(url, "사용자 정보");
            // With no answer the timer keeps running. Only a non-TRUE answer ends the session.
            if (lines == null || lines[0].Equals("TRUE"))
                return;

            // 다른곳에서 로그인 등으로 세션이 끊긴 경우 : 알리고 로그아웃
            timer.Stop();
            config.warning_txt = lines[1];
            form.Invoke(new MethodInvoker(() =>
            {
                MessageBox.Show(config.warning_txt);
                form.LogOUT();
            }));
        }
    }
}
