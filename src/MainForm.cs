using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;


namespace ZalreNex
{
    public partial class MainForm : Form
    {
        // 프록시 목록 출력 콜백
        private delegate void SetProxyCallback(string type, List<string[]> list);

        //타이머
        private TimerUserInfoCheck tUserInfoCheck;  // 사용자 정보체크 타임어
        private TimerBannerCheck tBanner;           // 배너이미지 체크타이머


        public MainForm()
        {
            InitializeComponent();
            functions.setTitleHidden(this);

            // This is an exact string comparison, including the trailing slash.
            if (config.user_url == "http://test-server.example/")	// 테스트서버 로그인시
            {
                id_label.Font = new Font("굴림", 8, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
                id_label.ForeColor = Color.FromArgb(255, 0, 0);
                id_label.Text = "Test서버 로그인 : test-server.example";
            }
            else
            {
                id_label.Text = config.web_id + "님 접속하셨습니다.";
            }

        }






        //MainForm_Load()==========================================================
        //메인폼 최초 호출 핸들러
        private void MainForm_Load(object sender, EventArgs e)
        {
            // 사용자 정보체크 Thread
            try
            {
                // If a timer constructor throws, only a console line is written, and the field
                // stays null.
                tUserInfoCheck = new TimerUserInfoCheck(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine("사용자 정보체크 Timer Exception : " + ex.Message);
            }

            // 배너Thread
            try
            {
                tBanner = new TimerBannerCheck(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine("배너체크 Timer Exception : " + ex.Message);
            }

            // 유료 프록시 만료일확인
            Print_ProxyLimitDate();

            // 공지사항목록 출력
            Print_Notice();

            // 내 IP주소 갱신
            Print_MyIP();

            // 무료 아이피 리스트 출력
            Print_IpList("free");

            // 유료 아이피 리스트 출력
            Print_IpList("paid");


        }





        Point mousePoint;
        private void MainWindow_panel_MouseDown(object sender, MouseEventArgs e)
        {
            this.mousePoint = new Point(e.X, e.Y);
        }



        /// <summary>
        /// 윈도우 창 이동 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindow_panel_MouseMove(object sender, MouseEventArgs e)
        {
            // This is a bitwise test, so the drag also works when other buttons are held together
            // with the left one.
            if ((MouseButtons.Left & e.Button) == MouseButtons.Left)
            {
                // mousePoint holds the press position inside the panel, and the form moves by how
                // far the cursor has drifted from it. If the press was at (100, 10) and the cursor
                // moves to (130, 15), the form shifts 30 right and 5 down. Because the panel moves
                // with the form, the next event measures from the same point again.
                this.Location = new Point(this.Left - (this.mousePoint.X - e.X), this.Top - (this.mousePoint.Y - e.Y));
            }
        }





        /// <summary>
        /// 인터넷 설정 변경 알림
        /// </summary>
        /// <param name="hInternet"></param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("wininet.dll", EntryPoint = "InternetSetOptionA", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        internal static extern bool InternetSetOption(IntPtr hInternet, uint dwOption, IntPtr pBuffer, int dwReserved);



        /// <summary>
        /// Closing the window by any route also runs the logout.
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.LogOUT();
        }



        private void LogOut_btn_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("로그아웃 하시겠습니까?", "ZenreTia - Proxy", MessageBoxButtons.YesNo) ==

                DialogResult.Yes)
            {
                this.LogOUT();
            }
            else
            {
                this.Activate();
            }

        }



        // 로그아웃 
        public void LogOUT()
        {
            try
            {
                // The proxy is reset before the timers stop and the logout request starts, so the
                // connection is undone even if a later step throws.
                LogInForm.resetFnt();   // 연결 되어 있을 수 있으니 초기화 해줌.

                tUserInfoCheck.TimerStop();
                tBanner.TimerStop();

                // Any exception from the steps above is only written to the console.
                new ThreadLogOut(this);

            }
            catch (Exception ex)
            {
                Console.WriteLine("로그아웃 Thread Exception : " + ex.Message);
            }
        }



        // 공지사항 | 무료 아이피목록 | 유료 아이피목록
        private void main_tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // 0=공지사항탭, 1=무료프록시탭, 2=유료프록시탭
            this.flag_tabIndex = this.main_tabControl.SelectedIndex;

            // The notice tab has no list, so there is no icon to update.
            if (this.flag_tabIndex == 0)
                return;

            // 무료 | 유료 아이콘 표시
            this.setIconFnt(config.connected_ip);

        }



        /// <summary>
        /// 메인창 (최소화 | 창닫기) 처리 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnMain(object sender, MouseEventArgs e)
        {
            // 최소화
            if (sender == btn_main_minimized)
            {
                this.WindowState = FormWindowState.Minimized;
            }
            // 닫기
            else
            {
                if (MessageBox.Show("종료 하시겠습니까?", "ZenreTia - Proxy", MessageBoxButtons.YesNo) ==
                DialogResult.Yes)
                {
                    this.LogOUT();
                }
                else
                {
                    this.Activate();
                }


            }
        }


        /// <summary>
        /// 새로고침 버튼 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnRefresh(object sender, MouseEventArgs e)
        {
            // 버튼 연속클릭 방지
            if (functions.isDuplicateExecuteCheck() == true)
                return;

            // This moves keyboard focus off the clicked button to the label.
            this.id_label.Focus();

            if (sender == btn_notice_refresh)
            {
                this.btn_notice_refresh.Enabled = false;
                this.Print_Notice();                    // 공지사항 데이터 가져오기
                this.btn_notice_refresh.Enabled = true;
            }
            else if (sender == btn_free_refresh)
            {
                this.btn_free_refresh.Enabled = false;
                this.Print_IpList("free");              // 무료 IP 목록 데이터 가져오기
                this.btn_free_refresh.Enabled = true;
            }
            else if (sender == btn_paid_refresh)
            {
                // Unlike the other paid buttons, refresh is ignored without a message when
                // expiry_date is not 1.
                if (this.expiry_date != 1)          // 사용가능 고객이 아닌 경우
                    return;

                this.btn_paid_refresh.Enabled = false;
                this.Print_IpList("paid");              // 유료 IP 목록 데이터 가져오기
                // Expiry is checked again on every paid refresh, so expiry_date can change from
                // here.
                this.Print_ProxyLimitDate();            // 유료 만료일 확인
                this.btn_paid_refresh.Enabled = true;
            }
        }


        /// <summary>
        /// 새로고침 버튼 마우스 엔터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_BtnRefresh(object sender, EventArgs e)
        {
            // 공지사항은 제외
            if (sender == btn_notice_refresh)
                return;

            // The label text is saved so that MouseLeave_BtnRefresh can restore it. Both handlers
            // skip the notice button, which keeps each save paired with its restore. Anything
            // written to Info_label while the pointer is over the button is overwritten on leave.
            Info_label_tmp = this.Info_label.Text;
            this.Info_label.Text = "서버에서 " + ((sender == btn_free_refresh) ? "무료" : "유료")
                + "프록시 아이피 리스트를" + Environment.NewLine + " 다시 불러옵니다.";
        }


        /// <summary>
        /// 새로고침 버튼 마우스 아웃
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_BtnRefresh(object sender, EventArgs e)
        {
            // 공지사항은 제외
            if (sender == btn_notice_refresh)
                return;

            this.Info_label.Text = Info_label_tmp;
        }


        /// <summary>
        /// 목록표시 전용 아이콘 처리
        /// </summary>
        /// <param name="text"></param>
        public void setIconFnt(string text)
        {
            ListView now_listView; // 각 목록별 ListView
            // Only the free (1) and paid (2) tabs have lists; any other index does nothing.
            if (this.flag_tabIndex == 1) // 무료탭
            {
                now_listView = this.free_listView;
            }
            else if (this.flag_tabIndex == 2) // 유료탭
            {
                now_listView = this.proxy_listView;
            }
            else   // 그밖에는 무효
            {
                return;
            }



            int count = now_listView.Items.Count;
            for (int i = 0; i < count; i++)
            {
                // Rows are compared with config.connected_ip, and matching rows get icon 0.
                if (now_listView.Items[i].SubItems[0].Text.Equals(config.connected_ip))
                    now_listView.Items[i].ImageIndex = 0; // 일치하는 ip가 있을 경우 아이콘 변경
                else
                    now_listView.Items[i].ImageIndex = 2;   // 기타 나머지. 흰 와이파이 아이콘으로 변경
            }
        }




        /// <summary>
        /// 연결해제 버튼 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnReset(object sender, MouseEventArgs e)
        {
            // 현재 연결된(서버에 저장된) IP가 공유기 IP와 다른경우
            if (config.connected_ip.Equals(config.remote_ip) == false)
            {
                // 버튼 연속클릭 방지
                if (functions.isDuplicateExecuteCheck() == true)
                    return;

                // This is reached only when connected_ip differs from remote_ip, so the
                // double-click guard applies only when there is a connection to undo.
                this.id_label.Focus();

                if (sender == btn_freeReset)
                    this.btn_freeReset.Enabled = false;
                else
                    this.btn_paidReset.Enabled = false;

                // The proxy is undone first, and then the address is queried again.
                LogInForm.resetFnt();   // 연결해제          
                this.Print_MyIP();      // 서버에서 아이피 재확인

                if (sender == btn_freeReset)
                    this.btn_freeReset.Enabled = true;
                else
                    this.btn_paidReset.Enabled = true;
            }
        }


        /// <summary>
        /// 연결해제 버튼 마우스 엔터 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_BtnReset(object sender, EventArgs e)
        {
            Info_label_tmp = this.Info_label.Text;
            this.Info_label.Text = "ZenreTia "
                + ((sender == btn_freeReset) ? "무료" : "유료")
                + "프록시 연결을 끊습니다." + Environment.NewLine + " 초기 인터넷 환경으로 변경됩니다.";
        }


        /// <summary>
        /// 연결해제 버튼 마우스 아웃 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_BtnReset(object sender, EventArgs e)
        {
            this.Info_label.Text = Info_label_tmp;
        }


        /// <summary>
        /// 유료 & 무료 프록시 목록 그리기 - 서버 요청 처리 스레드 완료 후 호출
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ip_list"></param>
        public void DisplayProxyIPaddrList(string type, List<string[]> ip_list)
        {
            // Any type other than "paid" draws into the free list.
            ListView now_listView = (type.Equals("paid")) ? this.proxy_listView : this.free_listView;
            // Worker threads call this after a server request. Invoke re-enters this method on the
            // UI thread and blocks the caller until the list is drawn.
            if (now_listView.InvokeRequired)
            {
                SetProxyCallback d = new SetProxyCallback(DisplayProxyIPaddrList);
                this.Invoke(d, new object[] { type, ip_list });
            }
            else
            {
                // Clear removes the columns as well as the items, so both columns are added again
                // on every call. Without this, each refresh or shuffle would stack extra columns.
                now_listView.Clear();
                now_listView.View = View.Details;
                now_listView.GridLines = true;
                now_listView.FullRowSelect = true;
                // The widths 115 + 50 = 165 fit inside the 186-pixel list, and
                // ListViewColumsWidthFixed keeps them from changing. The leading spaces pad the
                // header text.
                now_listView.Columns.Add("            IP", 115, HorizontalAlignment.Left);
                now_listView.Columns.Add("Port", 50, HorizontalAlignment.Center);

                // Starts at ip_list.Count, which means no row is connected. With 3 rows and the
                // connected IP at index 1, it becomes 1. With no match it stays 3 and the check
                // below fails. If the IP occurs twice, the later index wins.
                int attached_num = ip_list.Count;
                List<ListViewItem> items = new List<ListViewItem>();
                for (int i = 0; i < ip_list.Count; i++)
                {
                    // The first array element becomes the item text (SubItems[0], the IP) and the
                    // second becomes SubItems[1], the port. Every other method reads the columns
                    // by these positions.
                    items.Add(new ListViewItem(ip_list[i]));
                    // 유료 | 무료 목록 중복체크
                    if (ip_list[i][0].Equals(config.connected_ip))
                    {
                        attached_num = i;    // 현재 연결된 ip 아이템 번호를 업데이트함.
                    }
                }

                now_listView.Items.AddRange(items.ToArray());

                if (attached_num < ip_list.Count)
                {
                    // Only the connected row is given icon 0; all other rows keep the default
                    // index.
                    now_listView.Items[attached_num].ImageIndex = 0;
                    now_listView.EnsureVisible(attached_num);
                }
            }
        }


        /// <summary>
        /// 배열 섞기
        /// </summary>
        private void randomFnt()
        {
            // Every tab other than the free tab shuffles the paid list. The random buttons only
            // sit on tabs 1 and 2.
            ListView now_listView = (flag_tabIndex == 1 ? this.free_listView : this.proxy_listView);
            if (now_listView.Items.Count != 0)
            {
                List<string[]> now_list_add = new List<string[]>();
                for (int i = 0; i < now_listView.Items.Count; i++)
                {
                    // Only IP and port are carried over, so the rebuilt list loses any search
                    // highlight. DisplayProxyIPaddrList marks the connected row again.
                    now_list_add.Add(new string[2] { now_listView.Items[i].SubItems[0].Text, now_listView.Items[i].SubItems[1].Text });
                }
                now_list_add = functions.ShuffleList(now_list_add);
                // This already runs on the UI thread, so the list is redrawn directly without
                // Invoke.
                this.DisplayProxyIPaddrList(flag_tabIndex == 1 ? "free" : "paid", now_list_add);
            }
        }

        /// <summary>
        /// 배열섞기 버튼 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnRandom(object sender, MouseEventArgs e)
        {
            // 버튼 연속클릭 방지
            if (functions.isDuplicateExecuteCheck() == true)
                return;

            this.id_label.Focus();

            if (sender == btn_freeRandom)
            {
                this.btn_freeRandom.Enabled = false;
                this.randomFnt();
                this.btn_freeRandom.Enabled = true;
            }
            else
            {
                if (this.expiry_date != 1)          // 사용가능 고객이 아닌 경우
                {
                    MessageBox.Show("계약이 만료되었습니다.");
                    return;
                }

                this.btn_paidRandom.Enabled = false;
                this.randomFnt();
                this.btn_paidRandom.Enabled = true;
            }
        }


        /// <summary>
        /// 배열섞기 버튼 마우스 엔터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_BtnRandom(object sender, EventArgs e)
        {
            Info_label_tmp = this.Info_label.Text;
            this.Info_label.Text = ((sender == btn_paidRandom) ? "유료" : "무료") + "프록시 아이피 리스트를"
                + Environment.NewLine + " 랜덤으로 재배열 합니다.";
        }


        /// <summary>
        /// 배열섞기 버튼 마우스 아웃
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_BtnRandom(object sender, EventArgs e)
        {
            this.Info_label.Text = Info_label_tmp;
        }




        /// <summary>
        /// 프록시 목록을 텍스트파일로 저장하기
        /// </summary>
        private void ProxyListSaveFile()
        {
            // This follows the same tab rule as randomFnt: tab 1 saves the free list, and any
            // other tab saves the paid list.
            ListView now_listView = (flag_tabIndex == 1 ? this.free_listView : this.proxy_listView);
            SaveFileDialog save = new SaveFileDialog();         // 다이얼로그 생성
            StringBuilder sb = new StringBuilder();
            string list_name = "ZenreTia(" + (flag_tabIndex == 1 ? "무료" : "유료") + "프록시)";
            save.FileName = list_name;                          // defaultName
            save.Title = list_name + " - IP리스트 저장하기";    // 제목
            for (int i = 0; i < now_listView.Items.Count; i++)  // IP:port
            {
                sb.Append(now_listView.Items[i].SubItems[0].Text + ':' + now_listView.Items[i].SubItems[1].Text);
                if (i < now_listView.Items.Count - 1)
                    sb.Append("\r\n");
            }
            save.DefaultExt = "txt";                            // 확장자
            save.Filter = "텍스트 문서(*.txt)|*.txt";           // 파일 필터
            if (save.ShowDialog() == DialogResult.OK)
            {
                // Encoding.Default is the system ANSI code page, not UTF-8.
                byte[] buf = Encoding.Default.GetBytes(sb.ToString());
                // FileMode.Create truncates an existing file with the same name.
                FileStream file = new FileStream(save.FileName, FileMode.Create, FileAccess.ReadWrite);
                file.Seek(0, SeekOrigin.Begin);
                file.Write(buf, 0, buf.Length);
                file.Close();
                MessageBox.Show(save.FileName + "\n" + "파일이 저장되었습니다.");
            }
        }

        /// <summary>
        /// 저장하기 버튼 마우스 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnSave(object sender, MouseEventArgs e)
        {
            // 버튼 연속클릭 방지
            if (functions.isDuplicateExecuteCheck() == true)
                return;

            this.id_label.Focus();

            if (sender == btn_paidSave)
            {
                if (this.expiry_date != 1)          // 사용가능 고객이 아닌 경우
                {
                    MessageBox.Show("유료 프록시 사용가능한 고객만 저장할 수 있습니다.");
                    return;
                }

                this.btn_paidSave.Enabled = false;
                this.ProxyListSaveFile();
                this.btn_paidSave.Enabled = true;
            }
            else if (sender == btn_freeSave)
            {
                this.btn_freeSave.Enabled = false;
                this.ProxyListSaveFile();
                this.btn_freeSave.Enabled = true;
            }
        }


        /// <summary>
        /// 저장하기 버튼 마우스 엔터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_BtnSave(object sender, EventArgs e)
        {
            Info_label_tmp = this.Info_label.Text;
            if (sender == btn_paidSave)
            {
                this.Info_label.Text = "유료프록시 아이피 리스트를 저장합니다.";
            }
            else if (sender == btn_freeSave)
            {
                this.Info_label.Text = "무료프록시 아이피 리스트를 저장합니다.";
            }
        }


        /// <summary>
        /// 저장하기 버튼 마우스 아웃
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_BtnSave(object sender, EventArgs e)
        {
            this.Info_label.Text = Info_label_tmp;
        }




        /// <summary>
        /// 아이피 신고하기 버튼 마우스 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnBlockIP(object sender, MouseEventArgs e)
        {
            if (sender == btn_paidBlockIP)
            {
                if (this.expiry_date != 1)          // 사용가능 고객이 아닌 경우
                {
                    MessageBox.Show("계약이 만료되었습니다.");
                    return;
                }
                // The dialog is shown modally. The free button opens the same dialog with no
                // subscription check.
                new BlackIPForm().ShowDialog();
            }
            else
            {
                new BlackIPForm().ShowDialog();
            }

        }


        /// <summary>
        /// 아이피 신고하기 버튼 마우스 엔터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_BtnBlockIP(object sender, EventArgs e)
        {
            Info_label_tmp = this.Info_label.Text;
            this.Info_label.Text = "문제있는 아이피를 신고하는 창이 열립니다.";
        }


        /// <summary>
        /// 아이피 신고하기 버튼 마우스 아웃
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_BtnBlockIP(object sender, EventArgs e)
        {
            this.Info_label.Text = Info_label_tmp;
        }



        /// <summary>
        /// 아이피 검색하기
        /// </summary>
        private void SearchIP()
        {
            String textbox_value = null;
            bool flag_search = true;
            ListView now_listView = null;
            if (this.flag_tabIndex == 1) // 무료탭
            {
                now_listView = this.free_listView;
                textbox_value = this.free_search_textBox.Text;
            }
            else if (this.flag_tabIndex == 2) // 유료탭
            {
                now_listView = this.proxy_listView;
                textbox_value = this.paid_search_textBox.Text;
            }

            // 이전 검색 표시(배경색) 초기화
            int item_count = now_listView.Items.Count;
            for (int i = 0; i < item_count; i++)
            {
                // The previous highlight is cleared first, so at most one row is yellow after a
                // search.
                now_listView.Items[i].BackColor = Color.White;
            }

            // 리스트안에서 일치하는 것 찾아줌. 
            int count = 0;
            // The whole cell text is compared exactly, so partial input such as "192.0.2" never
            // matches. The first match ends the loop, and only that row is highlighted.
            while (flag_search == true)
            {
                // 검색 결과가 없을 경우.
                if (count == item_count)
                {
                    if (flag_search == true)
                    {
                        // This is reached once every row has been compared without a match, or at
                        // once for an empty list. In both cases it happens before Items[count]
                        // could be read out of range.
                        MessageBox.Show("정확한 아이피를 넣어주세요.");
                        return;
                    }
                }

                // 일치하는 것을 찾음(배경색).
                if (textbox_value == now_listView.Items[count].SubItems[0].Text)
                {
                    now_listView.EnsureVisible(count);
                    now_listView.Items[count].BackColor = Color.Yellow;
                    flag_search = false;
                }

                count++;

            }
        }

        /// <summary>
        /// 찾기 버튼 마우스 클릭 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_BtnSearch(object sender, MouseEventArgs e)
        {
            // 버튼 연속클릭 방지
            if (functions.isDuplicateExecuteCheck() == true)
                return;

            this.id_label.Focus();

            if (sender == btn_freeSearch)
            {
                this.btn_freeSearch.Enabled = false;
                this.SearchIP();                    // 무료 IP 검색
                this.btn_freeSearch.Enabled = true;
            }
            else if (sender == btn_paidSearch)
            {
                this.btn_paidSearch.Enabled = false;
                this.SearchIP();                    // 유료 IP 검색
                this.btn_paidSearch.Enabled = true;
            }
        }


        /// <summary>
        /// 찾기 버튼 마우스 엔터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_BtnSearch(object sender, EventArgs e)
        {
            Info_label_tmp = this.Info_label.Text;
            if (sender == btn_freeSearch)
            {
                this.Info_label.Text = "무료프록시 리스트에서 아이피를 검색합니다.";
            }
            else if (sender == btn_paidSearch)
            {
                this.Info_label.Text = "유료프록시 리스트에서 아이피를 검색합니다.";
            }
        }


        /// <summary>
        /// 찾기 버튼 마우스 아웃
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_BtnSearch(object sender, EventArgs e)
        {
            this.Info_label.Text = Info_label_tmp;
        }




        /// <summary>
        /// 목록에서 아이피를 더블클릭했을때 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseDoubleClick_IPaddrSelected(object sender, MouseEventArgs e)
        {
            ListView selected_listView;
            if (sender == free_listView)
            {
                selected_listView = this.free_listView;
            }
            else if (sender == proxy_listView)
            {
                selected_listView = this.proxy_listView;
                // expiry_date codes used here are 1 = may use paid lists, 0 = expired and 2 =
                // never subscribed. The field starts at 777, which matches none of them, so paid
                // rows stay unselectable until it is set to 1.
                if (this.expiry_date == 0)
                {
                    this.Info_label.Text = "만료일이 지난 고객은 선택할 수 없습니다." + Environment.NewLine + "결제를 해주세요.";
                }
                else if (this.expiry_date == 2)
                {
                    this.Info_label.Text = "서비스 신청을 안한 고객은 선택할 수 없습니다." + Environment.NewLine + "결제를 해주세요.";
                }

                // Any value other than 1 blocks the selection, including 777, which shows no
                // message at all.
                if (this.expiry_date != 1)
                    return;
            }
            else
            {
                return;
            }

            // Double-clicking empty space leaves nothing selected, so there is nothing to connect.
            if (selected_listView.SelectedIndices.Count == 0)
                return;

            // 0번 인덱스만 선택되도록 방지
            int index = selected_listView.SelectedIndices[0];


            // 인터넷 연결하기
            string ip = selected_listView.Items[index].SubItems[0].Text;
            // When several rows are selected, only the first one is used. SubItems[1] is the port
            // column added by DisplayProxyIPaddrList.
            string port = selected_listView.Items[index].SubItems[1].Text;
            // If the registry write throws, the notifications and the IP refresh are skipped.
            try
            {
                /* 윈도우 정보 수정하기 */
                RegistryKey regWrite;
                // CreateSubKey opens the key if it already exists, so this step only edits values
                // under the current user's Internet Settings.
                regWrite = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings");
                regWrite.SetValue("ProxyServer", ip + ":" + port, RegistryValueKind.String);
                // The string "00000001" is converted to the DWORD value 1, which turns the proxy
                // on. A value that does not parse as a number makes SetValue throw, and the catch
                // below shows the message.
                regWrite.SetValue("ProxyEnable", "00000001", RegistryValueKind.DWord);
                regWrite.Close();

                // 변경된 인터넷 설정 적용
                uint INTERNET_OPTION_SETTINGS_CHANGED = 39;
                uint INTERNET_OPTION_REFRESH = 37;
                // SETTINGS_CHANGED must come before REFRESH so that the reload picks up the values
                // just written. Both calls pass a null handle, and their return values are not
                // checked.
                InternetSetOption(System.IntPtr.Zero, INTERNET_OPTION_SETTINGS_CHANGED, System.IntPtr.Zero, 0);
                InternetSetOption(System.IntPtr.Zero, INTERNET_OPTION_REFRESH, System.IntPtr.Zero, 0);

                this.Info_label.Text = "연결중...";
                // The address is queried again right after switching, so the shown IP follows the
                // new proxy.
                this.Print_MyIP();       // 즉시 아이피정보 갱신
            }
            catch (Exception e1)
            {
                MessageBox.Show("Unable to create the example key: " + e1);
            }


        }


        /// <summary>
        /// IP리스트 창에서 ctrl+c 처리 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void proxyClipBoardCopy(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.C:
                    // 선택 항목 복사
                    if (e.Control == true)
                    {
                        if (sender == free_listView)
                        {
                            this.CopySelectedValuesToClipboard("free");
                        }
                        else if (sender == proxy_listView)
                        {
                            // Ctrl+C on the paid list is ignored without a message unless
                            // expiry_date is 1.
                            if (this.expiry_date == 1)
                                this.CopySelectedValuesToClipboard("proxy");
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 프록시 목록의 Copy and Paste
        /// </summary>
        /// <param name="proxy_type"></param>
        private void CopySelectedValuesToClipboard(string proxy_type)
        {
            var builder = new StringBuilder();
            // Only "proxy" selects the paid list, and the caller passes "proxy", not "paid". Any
            // other value selects the free list.
            var list_items = (proxy_type.Equals("proxy")) ? this.proxy_listView : this.free_listView;

            // AppendLine ends every line with a newline, including the last one, unlike the saved
            // file.
            foreach (ListViewItem item in list_items.SelectedItems)
                builder.AppendLine(item.SubItems[0].Text + ":" + item.SubItems[1].Text);

            // With no row selected there is nothing to copy, and SetText would throw on "".
            if (builder.Length > 0)
                Clipboard.SetText(builder.ToString());
        }


        /// <summary>
        /// 리스트 컬럼사이즈 고정
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListViewColumsWidthFixed(Object sender, ColumnWidthChangingEventArgs e)
        {
            ListView now_listView = (sender == free_listView) ? this.free_listView : this.proxy_listView;
            e.Cancel = true;
            // Together these two lines keep the column at its current width: the change is
            // cancelled and the reported width is set back to the existing one.
            e.NewWidth = now_listView.Columns[e.ColumnIndex].Width;
        }


        /// <summary>
        /// 하단 (고객센터 등) 버튼 클릭 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseClick_Panel(object sender, MouseEventArgs e)
        {
            // 버튼 연속클릭 방지
            if (functions.isDuplicateExecuteCheck() == true)
                return;

            this.id_label.Focus();

            string tmp_url = config.user_url;
            if (sender == panel_Buy)
            {
                tmp_url += "mypage/payment/";
            }
            else if (sender == panel_QnA)
            {
                tmp_url += "board/qna_list/";
            }
            else if (sender == panel_Help)
            {
                tmp_url += "proxy/manual/";
            }
            // Process.Start with a URL opens it in the default browser.
            Process.Start(tmp_url);
        }


        /// <summary>
        /// 하단 (고객센터 등) 버튼 마우스 엔터
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseHover_Panel(object sender, EventArgs e)
        {
            // All hover handlers share Info_label_tmp. Only one control is hovered at a time, so
            // each leave restores what its own hover saved.
            Info_label_tmp = Info_label.Text;

            if (sender == panel_Home)
            {
                panel_Home.BackgroundImage = Properties.Resources.menu01_on;
                Info_label.Text = "syrodex 홈페이지로 이동합니다.";
            }
            else if (sender == panel_Buy)
            {
                panel_Buy.BackgroundImage = Properties.Resources.menu02_on;
                Info_label.Text = "syrodex 결제페이지로 이동합니다.";
            }
            else if (sender == panel_QnA)
            {
                panel_QnA.BackgroundImage = Properties.Resources.menu03_on;
                Info_label.Text = "syrodex 1:1문의로 이동합니다.";
            }
            else if (sender == panel_Help)
            {
                panel_Help.BackgroundImage = ZalreNex.Properties.Resources.menu04_on;
                Info_label.Text = "syrodex 도움말로 이동합니다.";
            }
        }


        /// <summary>
        /// 하단 (고객센터 등) 버튼 마우스 아웃
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseLeave_Panel(object sender, EventArgs e)
        {
            if (sender == panel_Home)
            {
                panel_Home.BackgroundImage = ZalreNex.Properties.Resources.menu01_off;

            }
            else if (sender == panel_Buy)
            {
                panel_Buy.BackgroundImage = ZalreNex.Properties.Resources.menu02_off;
            }
            else if (sender == panel_QnA)
            {
                panel_QnA.BackgroundImage = ZalreNex.Properties.Resources.menu03_off;
            }
            else
            {
                // Any sender other than the first three is treated as panel_Help.
                panel_Help.BackgroundImage = ZalreNex.Properties.Resources.menu04_off;
            }

            Info_label.Text = Info_label_tmp;

        }



        // -- 스레드 처리 --

        /// <summary>
        /// 유료 프록시 만료일 확인 Thread
        /// </summary>
        private void Print_ProxyLimitDate()
        {
            try
            {
                new ThreadPaidProxyLimitDate(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine("만료일 Thread Exception : " + ex.Message);
            }
        }


        /// <summary>
        /// 공지사항 리스트 가져오기 Thread
        /// </summary>
        private void Print_Notice()
        {
            try
            {
                new ThreadNoticeList(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine("공지사항 Thread Exception : " + ex.Message);
            }
        }


        /// <summary>
        /// 아이피 확인 Thread
        /// </summary>
        private void Print_MyIP()
        {
            try
            {
                new ThreadMyIPaddr(this);
            }
            catch (Exception ex)
            {
                Console.WriteLine("내아이피 Thread Exception : " + ex.Message);
            }
        }


        /// <summary>
        /// IP 리스트 가져오기 Thread
        /// </summary>
        /// <param name="type"></param>
        private void Print_IpList(string type)
        {
            try
            {
                // Any type other than "paid" is logged as the free list.
                new ThreadProxyIpList(this, type);
            }
            catch (Exception ex)
            {
                Console.WriteLine((type.Equals("paid") ? "유료" : "무료") + " 아이피 리스트 Thread Exception : " + ex.Message);
            }
        }

    }
}
