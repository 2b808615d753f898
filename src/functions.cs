using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ZalreNex
{
    class functions
    {
        public static string getRnd()
        {
            return String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
        }

        public static bool isIPAddr(string ipaddr)
        {
            return Regex.IsMatch(ipaddr, @"^(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])\.(\d{1,2}|1\d\d|2[0-4]\d|25[0-5])$");
        }

        public static string getMd5Hash(string input)
        {
            StringBuilder sb = new StringBuilder();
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

        public static bool isDuplicateExecuteCheck()
        {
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
