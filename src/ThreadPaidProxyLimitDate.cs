/*
 * Fetches the proxy contract's expiry status from the admin server on a background thread and
 * shows it on the main form. The constructor starts the thread at once. The thread sends one GET
 * request, reads the reply line by line and stores the status code of PAID lines in
 * form.expiry_date. It hands each line after the header to LimitDisplay, which re-enters itself on
 * the UI thread through form.Invoke before touching any control. Failures are shown in a message
 * box or written to the console.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Drawing;

namespace ZalreNex
{
    class ThreadPaidProxyLimitDate
    {
        /// <summary>
        /// Matches LimitDisplay's signature so the call can be marshalled through form.Invoke with
        /// the split fields as one array argument.
        /// </summary>
        private delegate void SetLimitCallback(params string[] arr);
        MainForm form;
        public ThreadPaidProxyLimitDate(MainForm form)
        {
            this.form = form;

            Thread th = new Thread(new ThreadStart(getLimitDateThread));
            th.Name = "ThreadPaidProxyLimitDate";
            // A background thread does not keep the process alive if the form closes while the
            // request is still pending.
            th.IsBackground = true;
            th.Start();
        }

        private void getLimitDateThread()
        {
            // rnd is the current time to the second, so repeated requests get distinct URLs;
            // web_id, auth_key and remote_ip are read from config, so they must be set before this
            // class is created.
            String url = config.admin_url + "proxy/api_contract_proxy.php?id=" + config.web_id + "&auth_flag=" + config.auth_key + "&remote_ip=" + config.remote_ip + "&rnd=" + functions.getRnd();
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            try
            {
                using (HttpWebResponse httpResponse = webRequest.GetResponse() as HttpWebResponse)
                {
                    if (webRequest.HaveResponse == true && httpResponse != null)
                    {
                        using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            string sLine = reader.ReadLine();
                            // The first line is a status header: only "TRUE" lets the remaining
                            // lines be parsed, and anything else shows a message and reads nothing
                            // more.
                            if (sLine.Equals("TRUE"))
                            {
                                while (reader.Peek() >= 0)
                                {
                                    sLine = reader.ReadLine();
                                    // Each data line is '#'-separated: field 0 is the record type,
                                    // field 1 the date text shown to the user, and field 2 the
                                    // status code.
                                    String[] arr_tmp = sLine.Split('#');

                                    //line 쪼개서 리턴줌.
                                    if (arr_tmp[0].Equals("PAID"))
                                    {
                                        // A code other than "0", "1" or "2" leaves expiry_date
                                        // unchanged.
                                        if (arr_tmp[2].Equals("0"))
                                            form.expiry_date = 0;   //만료일 미설정
                                        else
                                            if (arr_tmp[2].Equals("1"))
                                                form.expiry_date = 1;   //만료일 설정정상
                                            else
                                                if (arr_tmp[2].Equals("2"))
                                                    form.expiry_date = 2;   //결제 되어있지 않음.
                                    }

                                    // Called for every data line, PAID or not, so each line must
                                    // have at least three fields.
                                    LimitDisplay(arr_tmp);
                                }
                            }
                            else
                            {
                                MessageBox.Show("만료일 접속 : FALSE");
                            }
                            // 리소스 개방.
                            reader.Close();
                            httpResponse.Close();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("서버와 통신이 원활하지 않습니다.(만료일)");
                    }
                }
            }
            catch (System.Net.WebException ex)
            {
                // A body sent with an HTTP error status is only logged to the console; a message
                // box appears only when no response arrived at all.
                if (ex.Response != null)
                {
                    using (HttpWebResponse errorResponse = (HttpWebResponse)ex.Response)
                    {
                        using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            Console.WriteLine(reader.ReadToEnd() + "(만료일)");
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("서버접근 실패... 인터넷이 되는지 확인바랍니다.(만료일)");
                }
            }
        }

        private void LimitDisplay(params string[] arr_tmp)
        {
            // On the worker thread the method calls itself again through form.Invoke, which blocks
            // until the UI thread has run it. Wrapping arr_tmp in an object[] passes it as the
            // single params array instead of spreading it into separate arguments.
            if (form.limit_label.InvokeRequired)
            {
                SetLimitCallback h = new SetLimitCallback(LimitDisplay);
                form.Invoke(h, new object[] { arr_tmp });
            }
            else
            {
                // Code "1" means a valid expiry date, shown with blue text and a white list. Any
                // other code gives orange bold text and a silver list; "0" still shows the date,
                // while other codes such as "2" show the pay-first message.
                if (arr_tmp[2].Equals("1"))
                {
                    form.limit_label.ForeColor = System.Drawing.Color.Blue;
                    form.limit_label.Text = "만료일 : " + arr_tmp[1];
                    form.proxy_listView.BackColor = Color.White;
                    form.Info_label.ForeColor = Color.FromArgb(255, 255, 255);
                }
                else
                {
                    form.limit_label.Font = new System.Drawing.Font("굴림", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
                    form.limit_label.ForeColor = Color.FromArgb(255, 89, 7);
                    //사용기간이 종료된 경우. 결제후 사용명시
                    if (arr_tmp[2].Equals("0"))
                        form.limit_label.Text = "만료일:" + arr_tmp[1];
                    else
                        form.limit_label.Text = "결제후 사용가능합니다.";
                    form.proxy_listView.BackColor = Color.Silver;
                    form.Info_label.ForeColor = Color.FromArgb(239, 225, 4);
                }
            }
        }

    }
    
}
