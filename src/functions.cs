/*
 * Provides static helpers used across the program: a timestamp for cache-busting query values,
 * IPv4 text checking, MD5 hex hashing, list shuffling, a blocking server request that returns the
 * reply lines, and a one-second guard against repeated runs. The only state they keep is the last
 * accepted time, stored in config.dtEnd.
 */
using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Net;
using System.IO;

namespace ZalreNex
{
    class functions
    {
        public static string getRnd()
        {
            // Produces 14 digits of local time, so two calls in the same second return the same
            // value.
            return String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
        }

        public static bool isIPAddr(string ipaddr)
        {
            // Each of the four dotted parts must be one or two digits, 100–199, 200–249 or
            // 250–255. Because of the anchors, any extra leading or trailing text fails the match.
            return Regex.IsMatch(ipaddr, @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");
        }

        public static string getMd5Hash(string input)
        {
            StringBuilder sb = new StringBuilder();
            // Hashes the UTF-8 bytes of the input; each of the 16 hash bytes becomes two lowercase
            // hex digits, giving a 32-character string.
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }

        public static void setTitleHidden(Form form)
        {
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        }


        /// <summary>
        /// Consumes inputList by moving its elements one at a time, from random positions, into a
        /// new list, so the caller's list ends up empty. The inner arrays are the same objects and
        /// are not copied.
        /// </summary>
        public static List<string[]> ShuffleList(List<string[]> inputList)
        {
            List<string[]> randomList = new List<string[]>();

            int randomIndex = 0;
            Random random = new Random();
            while (inputList.Count > 0)
            {
                randomIndex = random.Next(0, inputList.Count); //Choose a random object in the list
                randomList.Add(inputList[randomIndex]); //add it to the new, random list
                inputList.RemoveAt(randomIndex); //remove to avoid duplicates
            }
            return randomList; //return the new random list
        }

        /// <summary>
        /// 서버 요청 : 응답의 줄 목록(첫줄 TRUE|FALSE). 통신 실패시 ThreadPaidProxyLimitDate처럼 알리고 null.
        /// </summary>
        public static List<string> getServerAnswer(string url, string name)
        {
            // Reads the whole body into a list and leaves checking the TRUE/FALSE first line to
            // the caller. Every failure path returns null, after a message box or a console log,
            // so callers must test for null.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            try
            {
                using (HttpWebResponse httpResponse = webRequest.GetResponse() as HttpWebResponse)
                {
                    if (webRequest.HaveResponse == true && httpResponse != null)
                    {
                        List<string> lines = new List<string>();
                        using (StreamReader reader = new StreamReader(httpResponse.GetResponseStream()))
                        {
                            string sLine;
                            while ((sLine = reader.ReadLine()) != null)
                                lines.Add(sLine);
                        }
                        return lines;
                    }
                    MessageBox.Show("서버와 통신이 원활하지 않습니다.(" + name + ")");
                }
            }
            catch (WebException ex)
            {
                // An HTTP error response is only logged; the message box appears only when the
                // server could not be reached.
                if (ex.Response != null)
                {
                    using (HttpWebResponse errorResponse = (HttpWebResponse)ex.Response)
                    {
                        using (StreamReader reader = new StreamReader(errorResponse.GetResponseStream()))
                        {
                            Console.WriteLine(reader.ReadToEnd() + "(" + name + ")");
                        }
                    }
                }
                else
                {
                    MessageBox.Show("서버접근 실패... 인터넷이 되는지 확인바랍니다.(" + name + ")");
                }
            }
            return null;
        }

        public static bool isDuplicateExecuteCheck()
        {
            // Returns true while less than one second has passed since the last accepted call.
            // Only a false result updates dtEnd, so the window counts from the last accepted call:
            // with an accept at 0 s, a call at 0.5 s gets true and a call at 1.2 s gets false and
            // resets the time.
            if ((DateTime.Now - config.dtEnd).TotalSeconds < 1)
            {
                return true;
            }
            else
            {
                config.dtEnd = DateTime.Now;
                return false;
            }
        }

    }
}
