/*
 * Footer strip of fixed status labels, whose only live value is the weighing flag exposed by
 * IsPosWeights.
 */
using System;
using System.Windows.Forms;
using BravoVo.App_Code;

namespace BravoVo.UserControls.RetailPos
{
    public partial class footer : UserControl
    {
        public footer()
        {
            InitializeComponent();
        }

        private void timer1_Tick( object sender, EventArgs e )
        {

        }

        private void footer_Load( object sender, EventArgs e )
        {


        }
        #region 属性
        /// <summary>
        /// The label text is the only store read back here. The setter also copies the flag to
        /// BufferList.isPosWeights.
        /// </summary>
        public bool IsPosWeights
        {
            get { return this.labWeights.Text == "连称" ? true : false; }
            set
            {
                this.labWeights.Text = value ? "连称" : "不连称";
                BufferList.isPosWeights = value;
            }
        }




        #endregion
    }
}
