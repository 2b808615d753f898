using System;
using System.Drawing;
using System.ComponentModel;
using System.Web;
using System.Windows.Forms;

namespace ZalreNex
{
    public class BlackIPForm : Form
    {
        private IContainer components;
        private TextBox blackIP_textBox;
        private Button blackIPsend_btn;
        private TextBox blackIPContent_textBox;
        private Button black_close_btn;
        private Panel BlackWindow_panel;
        private Point mousePoint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BlackIPForm));
            this.blackIP_textBox = new TextBox();
            this.blackIPsend_btn = new Button();
            this.blackIPContent_textBox = new TextBox();
            this.black_close_btn = new Button();
            this.BlackWindow_panel = new Panel();
            this.SuspendLayout();

            // 
            // blackIP_textBox
            // 
            this.blackIP_textBox.Location = new Point(35, 68);
            this.blackIP_textBox.MaxLength = 50;
            this.blackIP_textBox.Name = "blackIP_textBox";
            this.blackIP_textBox.Size = new Size(148, 21);
            this.blackIP_textBox.TabIndex = 0;
            // 
            //blackIPsend_btn
            // 
            this.blackIPsend_btn.BackColor = Color.White;
            this.blackIPsend_btn.BackgroundImageLayout = ImageLayout.Center;
            this.blackIPsend_btn.Cursor = Cursors.Hand;
            this.blackIPsend_btn.FlatAppearance.BorderColor = Color.White;
            this.blackIPsend_btn.FlatAppearance.BorderSize = 0;
            this.blackIPsend_btn.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.blackIPsend_btn.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.blackIPsend_btn.FlatStyle = FlatStyle.Flat;
            this.blackIPsend_btn.Image = Properties.Resources.blackip_btn;
            this.blackIPsend_btn.Location = new Point(144, 171);
            this.blackIPsend_btn.Name = "blackIPsend_btn";
            this.blackIPsend_btn.Size = new Size(102, 32);
            this.blackIPsend_btn.TabIndex = 4;
            this.blackIPsend_btn.UseVisualStyleBackColor = false;
            this.blackIPsend_btn.Click += new EventHandler(this.blackIPsend_btn_Click);
            // 
            // blackIPContent_textBox
            // 
            this.blackIPContent_textBox.Location = new Point(35, 129);
            this.blackIPContent_textBox.MaxLength = 50;
            this.blackIPContent_textBox.Name = "blackIPContent_textBox";
            this.blackIPContent_textBox.Size = new Size(330, 21);
            this.blackIPContent_textBox.TabIndex = 1;
            // 
            //black_close_btn
            // 
            this.black_close_btn.BackColor = Color.Transparent;
            this.black_close_btn.BackgroundImage = Properties.Resources.win_icon_x;
            this.black_close_btn.BackgroundImageLayout = ImageLayout.Center;
            this.black_close_btn.Cursor = Cursors.Hand;
            this.black_close_btn.FlatAppearance.BorderSize = 0;
            this.black_close_btn.FlatStyle = FlatStyle.Flat;
            this.black_close_btn.Location = new Point(367, 6);
            this.black_close_btn.Name = "black_close_btn";
            this.black_close_btn.Size = new Size(20, 20);
            this.black_close_btn.TabIndex = 6;
            this.black_close_btn.UseVisualStyleBackColor = false;
            this.black_close_btn.MouseClick += new MouseEventHandler(this.black_close_btn_MouseClick);
            // 
            //BlackWindow_panel
            // 
            this.BlackWindow_panel.BackColor = Color.Transparent;
            this.BlackWindow_panel.Location = new Point(4, 0);
            this.BlackWindow_panel.Name = "BlackWindow_panel";
            this.BlackWindow_panel.Size = new Size(386, 32);
            this.BlackWindow_panel.TabIndex = 7;
            this.BlackWindow_panel.MouseDown += new MouseEventHandler(this.BlackWindow_panel_MouseDown);
            this.BlackWindow_panel.MouseMove += new MouseEventHandler(this.BlackWindow_panel_MouseMove);
            // 
            // BlackIPForm
            // 
            this.AcceptButton = this.blackIPsend_btn;
            this.AutoScaleDimensions = new SizeF(7f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = Properties.Resources.blackip_bg;
            this.ClientSize = new Size(394, 219);
            this.Controls.Add(this.black_close_btn);
            this.Controls.Add(this.BlackWindow_panel);
            this.Controls.Add(this.blackIPContent_textBox);
            this.Controls.Add(this.blackIPsend_btn);
            this.Controls.Add(this.blackIP_textBox);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "BlackIPForm";
            this.Text = "ZenreTia - Proxy";
            this.Load += new EventHandler(this.BlackIPForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public BlackIPForm()
        {
            InitializeComponent();
            functions.setTitleHidden(this);
        }

        private void BlackIPForm_Load(object sender, EventArgs e)
        {
            // The field stays empty when the connected address equals config.remote_ip.
            if (config.connected_ip.Equals(config.remote_ip))
            {
                return;
            }
            blackIP_textBox.Text = config.connected_ip;
        }

        private void BlackWindow_panel_MouseDown(object sender, MouseEventArgs e)
        {
            // Panel-relative grab point, compared against later MouseMove positions.
            this.mousePoint = new Point(e.X, e.Y);
        }

        private void BlackWindow_panel_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // Moves the form by the cursor's offset from the grab point. Grabbed at X=10 and
                // now at X=15, Left grows by 5.
                this.Location = new Point(this.Left - (this.mousePoint.X - e.X), this.Top - (this.mousePoint.Y - e.Y));
            }
        }
        private void BlackIPForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            return;
        }

        private void black_close_btn_MouseClick(object sender, MouseEventArgs e)
        {
            black_close();
        }

        public void black_close()
        {
            this.Close();
        }

        private void blackIPsend_btn_Click(object sender, EventArgs e)
        {
            if (functions.isDuplicateExecuteCheck())
            {
                return;
            }
            this.Focus();
            this.blackIPsend_btn.Enabled = false;
            blackIPsend();
            // Re-enabled once blackIPsend returns, including after a validation message.
            this.blackIPsend_btn.Enabled = true;
        }

        private void blackIPsend()
        {
            string[] strArray = this.blackIP_textBox.Text.Split(':');
            if (functions.isIPAddr(strArray[0]) == false)
            {
                MessageBox.Show("신고할 아이피를 정확히 적어주세요...");
            }
            else if (this.blackIPContent_textBox.Text.Length == 0)
            {
                MessageBox.Show("신고할 내용을 적어주세요...");
            }
            else
            {
                new ThreadBlackSend(this, strArray[0], this.blackIPContent_textBox.Text);
            }
        }
    }
}
