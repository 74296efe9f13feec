/*
 * Form that hosts a UCTextPay, a UCLabelPay and plain labels and text boxes; Load does nothing.
 */
using System;
using System.Windows.Forms;

namespace BravoVo.UserControls.EncryptiControl
{
    public partial class UTestForm : Form
    {
        public UTestForm()
        {
            InitializeComponent();
        }

        private void UTestForm_Load(object sender, EventArgs e)
        {

        }
    }
}
