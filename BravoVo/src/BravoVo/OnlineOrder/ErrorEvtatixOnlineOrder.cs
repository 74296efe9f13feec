/*
 * Lists order text files from an "evtatix_transferdata" folder under the startup path and its
 * "invented" subfolder, lets the user filter them by file name, and tries to reprocess the file
 * they select. Load builds the shared Files list. The search handler binds the list box to a
 * filtered copy of Files and leaves Files itself unchanged. Selecting an entry parses the file as
 * an EVTATIXRetail and looks up its id through EvtatixRetailBLL. It then either saves and uploads
 * the record or deletes the file, and writes the outcome to txtMsg. Keys reach the control through
 * keyOnOrder, and in touch mode the fullBoardNum1 keypad edits the filter box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Quanerel.Core;

using System.IO;
using MiraRen;
using JalnoVo;
using DorraVik;

using BravoVo.RetailPos;
using VelleVel;
using PelroTor;
using TalleNia_Controls;
using CybeLix;
using BravoVo.UserControls.UserControlPay;
using BravoVo.App_Code;
using BravoVo.UserControls;



namespace BravoVo.OnlineOrder
{
    public partial class ErrorEvtatixOnlineOrder : UserControl,keyToOrder
    {
        private List<Assistant> AssistantList = new List<Assistant>();



        /// <summary>
        /// Set in Load to true only when the "Pos_ISEnabledTouch" setting equals "0". Only then are
        /// the focus handlers attached that show and hide the keypad.
        /// </summary>
        public bool isTouch;
        /// <summary>
        /// Closed by the exit button and by Esc. While it is null, both do nothing.
        /// </summary>
        public OrderMain CurrentParent;
        /// <summary>
        /// The unfiltered file list is kept so every search starts from the full set. It stays null
        /// if the parent folder does not exist, and then search does nothing.
        /// </summary>
        private IList<FileInfo> Files;




        public ErrorEvtatixOnlineOrder()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// Rebuilds the placeholder files on every load. Each local record returned by
        /// GetEvtatixRetailList("'0'", "") becomes one file in the invented folder. The file is named
        /// by the record id and holds only a thirdDaySeq of -1, which the selection handler treats
        /// as "no order data".
        /// </summary>
        private void ErrorEvtatixOnlineOrder_Load(object sender, EventArgs e)
        {
            EvtatixRetailBLL evtatixRetailBLL = new EvtatixRetailBLL();
            List<EVTATIXRetail> evtatixList = evtatixRetailBLL.GetEvtatixRetailList("'0'", "");

            // Creating the folder first means the later Exists check on its parent folder is true,
            // so Files is always built on a normal load.
            string path = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "evtatix_transferdata", "invented");
            if (!System.IO.Directory.Exists(path))
            {
                DirectoryInfo folder = new DirectoryInfo(path);
                folder.Create();
            }
            DirectoryInfo dInfo = new DirectoryInfo(path);
            // Every .txt file in the subfolder is deleted before rewriting, so no file from an
            // earlier load survives.
            foreach (FileInfo file in dInfo.GetFiles("*.txt"))
            {
                file.Delete();
            }
            foreach (var evtatixRetail in evtatixList)
            {
                StreamWriter sw = new StreamWriter(new FileStream(System.IO.Path.Combine(path, evtatixRetail.id.ToString() + ".txt"), FileMode.OpenOrCreate));
                sw.WriteLine("{\"thirdDaySeq\":-1}");
                sw.Close();
            }
            DirectoryInfo folderPath = new DirectoryInfo(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "evtatix_transferdata"));
            DirectoryInfo InventedFolderPath = new DirectoryInfo(path);

           
            if (folderPath.Exists)
            {
                // GetFiles is not recursive, so the subfolder's files are appended separately. The
                // extension is lowercased, so ".TXT" files are listed too.
                Files = folderPath.GetFiles().Where(f => f.Extension.ToLower() == ".txt").ToList();
                foreach (FileInfo f in InventedFolderPath.GetFiles().Where(f => f.Extension.ToLower() == ".txt").ToList())
                {
                    Files.Add(f);
                }
                OrderListBox.DataSource = Files;
            }

            txtFilter.Focus();
            this.fullBoardNum1.Visible = false;
            // Places the keypad 40 px below the filter box. With the designer position (109, 16)
            // it lands at (109, 56).
            fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
            this.txtFilter.ForeColor = System.Drawing.Color.Black;
            this.isTouch = (BufferList.GetSysSettingById("Pos_ISEnabledTouch").Value == "0");
            if (this.isTouch)
            {
                this.fullBoardNum1.Visible = true;
                txtFilter.Enter += new EventHandler(txtFilter_Enter);
                txtFilter.Leave += new EventHandler(txtFilter_Leave);

            }
            this.fullBoardNum1.eleClearClick += new System.EventHandler(this.fullBoardNum1_eleClearClick);
            this.fullBoardNum1.elecloseClick += new System.EventHandler(this.fullBoardNum1_elecloseClick);
            this.fullBoardNum1.eleenterClick += new System.EventHandler(this.fullBoardNum1_eleenterClick);
            this.fullBoardNum1.eleEnClick += new System.EventHandler(this.fullBoardNum1_eleEnClick);
            this.fullBoardNum1.eleNumClick += new System.EventHandler(this.fullBoardNum1_eleNumClick);
        }



        private void enterEsc_Click(object sender, EventArgs e)
        {
            if (this.CurrentParent != null) this.CurrentParent.Close();
        }

        /// <summary>
        /// Needed because the designer sets DrawMode to OwnerDrawFixed. Each row shows the FileInfo
        /// name with ".txt" removed, so "1024.txt" shows as "1024". Selected rows get a light blue
        /// fill and other rows a white one.
        /// </summary>
        private void OrderListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            int index = e.Index;
            // The index is -1 when there is nothing to draw, for example when the list is empty.
            if (index < 0) return;
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            string s = "";
            s = ((FileInfo)OrderListBox.Items[index]).Name.Replace(".txt", "");
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 219, 238, 255)), r);
            }
            else
            {
                g.FillRectangle(new SolidBrush(Color.White), r);
            }
            TextRenderer.DrawText(g, s, e.Font, r, Color.Black, TextFormatFlags.VerticalCenter);
        }

        private void OrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem can be null after rebinding to an empty list. OpenRead inside the try
            // then throws, and the catch shows the exception message.
            FileInfo jsonInfo = ((FileInfo)OrderListBox.SelectedItem);
            string msg = "";
            try
            {
                string data = "";
                using (FileStream fileStreamRead = jsonInfo.OpenRead())
                {
                    // The file is read as GB2312, not UTF-8.
                    using (StreamReader sr = new StreamReader(fileStreamRead, Encoding.GetEncoding("gb2312")))
                    {
                        data = sr.ReadToEnd();
                    }
                }
                if (data == "")
                {
                    // Processing continues after this, so the message is kept only if nothing
                    // later overwrites it or throws.
                    msg = "数据为空。";
                }
                EVTATIXRetail evtatixRetail = new EVTATIXRetail();

                evtatixRetail = RetailPages.JsonToObject<EVTATIXRetail>(data);

                //判断是否存在商品
                if (evtatixRetail.thirdDaySeq == "-1")
                {
                    // The value is set directly and the method returns, which skips the final
                    // txtMsg assignment. The file is left in place.
                    txtMsg.Text = "该商品不存在";
                    return;
                }
                // Looks up the parsed id. No match means the record is processed again; a match
                // means the file is deleted as already handled.
                List<EVTATIXRetail> retailList = (new EvtatixRetailBLL()).GetEvtatixRetailList("", evtatixRetail.id.ToString());
                if(retailList==null||retailList.Count==0){
                    // The file is deleted only if the local save succeeds; a failed save throws
                    // to the catch below, so the upload runs only after a save.
                    if (RetailPages.SaveXDDretail(evtatixRetail))
                    {
                        jsonInfo.Delete();
                        msg = "单据已经重新处理。";
                    }
                    // Runs whether SaveXDDretail returned true or false. On false the file is kept
                    // and msg stays empty.
                    RetailPages.SaveAndUploadRetail(RetailPages.EVTATIXToRetail(evtatixRetail));
                }
                else
                {
                    jsonInfo.Delete();
                    msg = "该单据已经存在。";
                }
            }
            catch (Exception ex)
            {
                // The message of any exception from reading, parsing, lookup, saving or deleting
                // replaces the status text.
                msg = ex.Message;
            }

            txtMsg.Text = msg;
        }

        #region 键盘事件
        /// <summary>
        /// Returns true when the key was handled so the caller can stop processing it. Enter runs
        /// the search, not the selection.
        /// </summary>
        public bool keyOnOrder(Keys k)
        {
            switch (k)
            {
                case Keys.Down:
                    ListRowChange(1);
                    return true;
                case Keys.Up:
                    ListRowChange(-1);
                    return true;
                case Keys.Escape:
                    this.enterEsc_Click(null, null);
                    return true;
                case Keys.Enter:
                    btn_search_Click(null, null);
                    return true;
                default:
                    return false;
            }
        }
        public void ListRowChange(int i)
        {
            // With 5 items and index 4, Down gives 5 >= 5 and nothing changes. With no selection
            // (-1), Down selects row 0 and Up gives -2 and returns.
            if (OrderListBox.SelectedIndex + i < 0) return;
            if (OrderListBox.SelectedIndex + i >= OrderListBox.Items.Count) return;
            OrderListBox.SelectedIndex = OrderListBox.SelectedIndex + i;

        }
        #endregion


        private void btn_search_Click(object sender, EventArgs e)
        {
            if (this.Files != null && this.Files.Count > 0)
            {
                if (string.IsNullOrEmpty(this.txtFilter.Text))
                {
                    // Even with no filter, a new list is bound, so the DataSource reference
                    // changes and the list box reloads every file.
                    OrderListBox.DataSource = Files.Where(p => true).ToList<FileInfo>();
                    return;
                }
                else
                {
                    // Matches the trimmed filter as a case-sensitive substring of the name without
                    // ".txt". For example "02" matches "1024.txt".
                    OrderListBox.DataSource = Files.Where(p => BaseUtil.VarToStr(p.Name.Replace(".txt","")).Contains(BaseUtil.VarToStr(txtFilter.Text.Trim()))).ToList<FileInfo>();
                    return;
                }
            }
        }

        private void fullBoardNum1_eleClearClick(object sender, EventArgs e)
        {
            this.txtFilter.Text = "";
        }

        private void fullBoardNum1_elecloseClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = false;
        }
        /// <summary>
        /// The keypad's enter key hides the keypad and runs the same search as the search button.
        /// </summary>
        private void fullBoardNum1_eleenterClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Visible = false;
            btn_search_Click(null, null);
        }

        private void fullBoardNum1_eleEnClick(object sender, EventArgs e)
        {
            // Re-anchors the keypad 40 px below the filter box after it switches layout.
            this.fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
        }

        private void fullBoardNum1_eleNumClick(object sender, EventArgs e)
        {
            this.fullBoardNum1.Location = new Point(txtFilter.Location.X, txtFilter.Location.Y + 40);
        }

        private void txtFilter_Enter(object sender, EventArgs e)
        {
            // Attached only in touch mode. It shows the keypad under the filter box whenever the
            // box gains focus.
            this.fullBoardNum1.Visible = true;
            this.fullBoardNum1.Location = new System.Drawing.Point(this.txtFilter.Location.X, this.txtFilter.Location.Y + 40);
            this.txtFilter.ForeColor = System.Drawing.Color.Black;
        }

        private void txtFilter_Leave(object sender, EventArgs e)
        {
            // When the box is left empty, its text turns grey. Entering the box sets it back to
            // black.
            if (txtFilter.Text == "")
            {
                txtFilter.ForeColor = System.Drawing.Color.Gray;
            }
            this.fullBoardNum1.Visible = false;
        }

    }

    /// <summary>
    /// Holds a display string and an arbitrary value, both set by the constructor and both writable
    /// through the properties.
    /// </summary>
    class ListItem
    {
        private string _Text;
        private object _Value;
        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }
        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        public ListItem(string text, object value)
        {
            _Text = text;
            _Value = value;
        }
    }
}
