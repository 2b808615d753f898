using System;
using System.Windows.Forms;

namespace ZalreNex
{
    static class Program
    {
        /// <summary>
        /// 프로그램 시작 : 로그인 창
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The message loop lasts as long as LogInForm, which is hidden rather than closed once
            // MainForm opens.
            Application.Run(new LogInForm());
        }
    }
}
