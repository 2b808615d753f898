using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Win32;

namespace ZalreNex
{
    /// <summary>
    /// Login window. On success it stores the session in config, hides itself and opens MainForm.
    /// </summary>
    public class LogInForm : Form
    {
        private Label id_label;
        private TextBox id_textBox;
        private Label pw_label;
        private TextBox pw_textBox;
        private Button login_btn;

        private void InitializeComponent()
        {
            this.id_label = new Label();
            this.id_textBox = new TextBox();
            this.pw_label = new Label();
            this.pw_textBox = new TextBox();
            this.login_btn = new Button();
            this.SuspendLayout();

            // 
            // id_label
            // 
            this.id_label.AutoSize = true;
            this.id_label.Location = new Point(20, 23);
            this.id_label.Name = "id_label";
            this.id_label.Text = "아이디";
            // 
            // id_textBox
            // 
            this.id_textBox.Location = new Point(80, 20);
            this.id_textBox.MaxLength = 50;
            this.id_textBox.Name = "id_textBox";
            this.id_textBox.Size = new Size(140, 21);
            this.id_textBox.TabIndex = 0;
            // 
            // pw_label
            // 
            this.pw_label.AutoSize = true;
            this.pw_label.Location = new Point(20, 53);
            this.pw_label.Name = "pw_label";
            this.pw_label.Text = "비밀번호";
            // 
            // pw_textBox
            // 
            this.pw_textBox.Location = new Point(80, 50);
            this.pw_textBox.MaxLength = 50;
            this.pw_textBox.Name = "pw_textBox";
            this.pw_textBox.PasswordChar = '*';
            this.pw_textBox.Size = new Size(140, 21);
            this.pw_textBox.TabIndex = 1;
            // 
            // login_btn
            // 
            this.login_btn.Location = new Point(230, 19);
            this.login_btn.Name = "login_btn";
            this.login_btn.Size = new Size(70, 52);
            this.login_btn.TabIndex = 2;
            this.login_btn.Text = "로그인";
            this.login_btn.Click += new EventHandler(this.login_btn_Click);
            // 
            // LogInForm
            // 
            this.AcceptButton = this.login_btn;
            this.AutoScaleDimensions = new SizeF(7f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(320, 90);
            this.Controls.Add(this.id_label);
            this.Controls.Add(this.id_textBox);
            this.Controls.Add(this.pw_label);
            this.Controls.Add(this.pw_textBox);
            this.Controls.Add(this.login_btn);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "LogInForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ZenreTia - Proxy";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public LogInForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 프록시 연결 해제 : 초기 인터넷 환경으로
        /// </summary>
        public static void resetFnt()
        {
            // Only ProxyEnable is switched off; ProxyServer keeps its value.
            RegistryKey regWrite = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
            regWrite.SetValue("ProxyEnable", 0, RegistryValueKind.DWord);
            regWrite.Close();

            // 변경된 인터넷 설정 적용
            uint INTERNET_OPTION_SETTINGS_CHANGED = 39;
            uint INTERNET_OPTION_REFRESH = 37;
            // SETTINGS_CHANGED then REFRESH: WinINet is told the settings changed, then open
            // handles reload them.
            MainForm.InternetSetOption(System.IntPtr.Zero, INTERNET_OPTION_SETTINGS_CHANGED, System.IntPtr.Zero, 0);
            MainForm.InternetSetOption(System.IntPtr.Zero, INTERNET_OPTION_REFRESH, System.IntPtr.Zero, 0);
        }

        private void login_btn_Click(object sender, EventArgs e)
        {
            // The id is escaped and the password goes as its MD5 hash.
            String url = config.admin_url + "proxy/api_login.php?id=" + Uri.EscapeDataString(id_textBox.Text) + "&pw=" + functions.getMd5Hash(pw_textBox.Text) + "&rnd=" + functions.getRnd();
            // 요청은 별도 스레드에서 : UI 스레드에서 바로 하면 Mono에서 응답을 기다리다 멈추는 경우가 있음.
            List<string> lines = null;
            Thread th = new Thread(() => lines = functions.getServerAnswer(url, "로그인"));
            th.Start();
            // Join blocks the UI thread until the worker returns, so lines is read only after it
            // is written.
            th.Join();
            // A null answer ends the click with no further action here.
            if (lines == null)
                return;
            if (lines[0].Equals("TRUE") == false)
            {
                MessageBox.Show(lines[1]);
                return;
            }

            // KEY#REMOTE_IP
            String[] arr_tmp = lines[1].Split('#');
            // Every later request thread reads these config fields.
            config.web_id = id_textBox.Text;
            config.auth_key = arr_tmp[0];
            config.remote_ip = arr_tmp[1];

            // Hide, not Close: this is the Application.Run form, and closing it would end the
            // program.
            this.Hide();
            new MainForm().Show();
        }
    }
}
