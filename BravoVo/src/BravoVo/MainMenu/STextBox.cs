/*
 * A TextBox that filters keystrokes according to ControlFomatType. In Number and Integer mode it
 * rejects any key except digits and Backspace. Number mode also accepts one decimal point after
 * the first character. Other modes pass every key through unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
namespace BravoVo.MainMenu
{
    public class STextBox : TextBox
    {
        [DefaultValue(FomatType.Custom), Description("文本框类型")]
        public FomatType ControlFomatType
        {
            get { return _controlFomatType; }
            set { _controlFomatType = value; }
        }
        private FomatType _controlFomatType;
        [DefaultValue("默认"), Description("控件验证描述")]
        public string ControlFomatText
        {
            get { return _controlFomatText; }
            set { _controlFomatText = value; }
        }
        private string _controlFomatText = "默认";
        public STextBox()
        {
            InitializeComponent();
        }
        public STextBox(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (this.ControlFomatType == FomatType.Number || this.ControlFomatType == FomatType.Integer)
            {
                // Each key starts rejected and is then re-allowed: digits and Backspace always,
                // '.' only in Number mode.
                e.Handled = true;
                e.Handled = true;
                if (e.KeyChar >= '0' && e.KeyChar <= '9')
                    e.Handled = false;
                if (e.KeyChar == (char)(int)Keys.Back)
                    e.Handled = false;
                if (this.ControlFomatType == FomatType.Number)
                {
                    // A '.' is accepted only when the text is non-empty and has no dot yet, e.g.
                    // "" rejects it, "12" accepts it and "1.2" rejects it; the whole Text is
                    // checked, not the caret position or selection.
                    if (!string.IsNullOrEmpty(this.Text) && !this.Text.Contains("."))
                    {
                        if (e.KeyChar == '.')
                            e.Handled = false;
                    }
                }
            }
            // Base handling runs for every key, so KeyPress subscribers still see keys that were
            // rejected.
            base.OnKeyPress(e);
        }
        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
