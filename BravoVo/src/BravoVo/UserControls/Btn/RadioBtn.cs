/*
 * A toggle control that shows one of two images on a docked panel and flips its Checked state on
 * each click. Only a click raises ele_CheckedChanged, with the panel as sender; setting Checked in
 * code swaps the image without raising it.
 */
using System;
using System.Windows.Forms;

namespace BravoVo.UserControls.Btn
{
    public partial class RadioBtn : UserControl
    {
        public RadioBtn()
        {
            InitializeComponent();
        }

        private bool CValue;
        public bool Checked
        {
            get { return CValue; }
            set
            {
                CValue = value;
                panel1.BackgroundImage = BravoVo.Properties.Resources.checktrue;
                if (value)
                {
                    panel1.BackgroundImage = BravoVo.Properties.Resources.checktrue;
                }
                else
                {
                    panel1.BackgroundImage = BravoVo.Properties.Resources.checkfalse;
                }
            }
        }

        private void panel1_Click(object sender, EventArgs e)
        {
            Checked = !Checked;
            if (this.ele_CheckedChanged != null)
            { this.ele_CheckedChanged(sender, e); }
        }
     
        public event EventHandler ele_CheckedChanged;

    }
}
