/*
 * Rounded tile that shows a payment name and reports clicks. The label fills the whole tile, so
 * its MouseClick is forwarded through KeyClick with the tile as sender, which lets the handler
 * read Id, PayId and PayName from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace BravoVo.UserControls.UserControlPay
{
    public partial class PayMentTitle : UserControl
    {
        public Action<object, EventArgs> KeyClick;

        public PayMentTitle()
        {
            InitializeComponent();
            lblName.MouseClick += KeyButton_MouseClick;
        }

        /// <summary>
        /// 名称
        /// </summary>
        [CategoryAttribute("公共属性"), DescriptionAttribute("按钮名称")]
        public string ShowName
        {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 付款方式Id
        /// </summary>
        public string PayId { get; set; }

        /// <summary>
        /// 付款方式名称
        /// </summary>
        public string PayName { get; set; }

        /// <summary>
        /// 键盘按下
        /// </summary>
        public virtual void KeyButton_MouseClick(object sender, EventArgs e)
        {
            // With no handler attached, a click does nothing.
            if (KeyClick != null)
            {
                KeyClick(this, e);
            }
        }

        /// <summary>
        /// 大小改变
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Each resize rebuilds the Region from SetRound.GetRound with the new size and 10, so
            // the clipped outline follows the tile.
            this.Region = new Region(App_Code.SetRound.GetRound(this.Width, this.Height, 10));
        }

        private void label1_MouseHover(object sender, EventArgs e)
        {
        }

        private void label1_MouseLeave(object sender, EventArgs e)
        {
        }
    }
}
