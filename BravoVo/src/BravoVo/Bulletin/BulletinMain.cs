/*
 * Message-center form. On load it fetches every bulletin through the business layer and binds them
 * to the list box, showing each one by its title. Selecting a row shows the bulletin's title in
 * the label and its HTML content in the embedded browser. An unread bulletin is then marked read,
 * both on the bound object and through the business layer. Escape, from the key hook or the exit
 * button, closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BravoVo;

using JalnoVo;
namespace BravoVo.Bulletin
{
    public partial class BulletinMain : BravoVo.FuctionForm.Pageborder
    {
        public BulletinMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 消息集合
        /// </summary>
        List<BulletinContent> BulletinContentList;

        private void BulletinMain_Load(object sender, EventArgs e)
        {
            DorraVik.BulletinContentBLL bulletinContent = new DorraVik.BulletinContentBLL();
            BulletinContentList = bulletinContent.LoadAll();
            // DisplayMember and ValueMember are set before DataSource, so the list uses the title
            // and FlowId from the first binding onward.
            OrderListBox.DisplayMember = "Ttitle";
            OrderListBox.ValueMember = "FlowId";
            OrderListBox.DataSource = BulletinContentList;
        }

        private void OrderListBox_DrawItem(object sender, DrawItemEventArgs e)
        {

        }

        /// <summary>
        /// 消息行切换发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is the bound BulletinContent object itself. It is null when nothing is
            // selected, and the check below skips that case.
            BulletinContent item = (BulletinContent)this.OrderListBox.SelectedItem;
            if (item != null)
            {
                label1.Text = item.Ttitle;
                // DocumentText renders Content as HTML in the browser rather than as plain text.
                txtFilter.DocumentText = item.Content;
                if (item.ReadFlag == "0")
                {
                    // The in-memory flag is flipped first, so reselecting the same bulletin in
                    // this session does not call the business layer again. Only the value "0"
                    // triggers the update.
                    item.ReadFlag = "1";
                    new DorraVik.BulletinContentBLL().SetBulletinContentRead(item.FlowId);
                }
            }
        }
        /// <summary>
        /// 取消退出事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void enterEsc_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 列表控件内部处理按键事件
        /// </summary>
        /// <param name="k"></param>
        /// <returns></returns>
        public bool keyOnOrder(Keys k)
        {
            switch (k)
            {
                case Keys.Escape:
                    enterEsc_Click(null, null);
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 处理表单按键事件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int WM_KEYDOWN = 256;
            int WM_SYSKEYDOWN = 260;
            // 256 and 260 are the Windows key-down and system-key-down messages. Other messages,
            // such as key-up, pass straight to the base handler.
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        enterEsc_Click(null, null);
                        break;
                    default:
                        // keyOnOrder returns true only for Escape, after closing the form. A true
                        // result tells WinForms the key was handled and stops further processing.
                        if (keyOnOrder(keyData))
                        {
                            return true;
                        }
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
