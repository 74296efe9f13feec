/*
 * Takes input in one of five text boxes laid out in a one-row table, with the box chosen at random
 * in the constructor; the other four get zero-width columns, are disabled and lose their border.
 * TextChanged and KeyPress from every box go to one shared handler each, which raises
 * UTextBoxChanged or UKeyPress only when the sender's Tag equals _showTextBoxEx. GetText, SetText,
 * SelectAll and SetFocus act on the chosen box, while the appearance properties copy their value
 * to all five. Clicks on the table or on any box are raised as UClick.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalleNia_Controls;
using BravoVo.App_Code;

namespace BravoVo.UserControls.EncryptiControl
{
    public partial class UCTextPay : UserControl
    {
        /// <summary>
        /// Kept separately because the getter returns this field instead of reading a box.
        /// </summary>
        private BorderStyle _uBorderStyle;

        /// <summary>
        ///  编辑控件是否有边框。
        /// </summary>
        [Description("编辑控件是否有边框。")]
        public BorderStyle UBorderStyle
        {
            // Applies to all five boxes, including the hidden ones whose border the constructor
            // cleared, so a border set here also reaches them inside their zero-width columns.
            set
            {
                _uBorderStyle = value;
                textBoxEx1.BorderStyle = _uBorderStyle;
                textBoxEx2.BorderStyle = _uBorderStyle;
                textBoxEx3.BorderStyle = _uBorderStyle;
                textBoxEx4.BorderStyle = _uBorderStyle;
                textBoxEx5.BorderStyle = _uBorderStyle;
            }
            get { return _uBorderStyle; }
        }

        private bool _readOnly;

        /// <summary>
        ///  编辑控件是否可以编辑。
        /// </summary>
        [Description("编辑控件是否可以编辑。")]
        public bool ReadOnly
        {
            // Hidden boxes stay disabled from the constructor whatever this value is, so setting
            // false makes only the chosen box editable.
            set
            {
                _readOnly = value;
                textBoxEx1.ReadOnly = _readOnly;
                textBoxEx2.ReadOnly = _readOnly;
                textBoxEx3.ReadOnly = _readOnly;
                textBoxEx4.ReadOnly = _readOnly;
                textBoxEx5.ReadOnly = _readOnly;
            }
            get { return _readOnly; }
        }


        /// <summary>
        /// 编辑控件显示文本字体。
        /// </summary>
        [Description("编辑控件显示文本字体。")]
        public Font UFont
        {
            set
            {
                textBoxEx1.Font = value;
                textBoxEx2.Font = value;
                textBoxEx3.Font = value;
                textBoxEx4.Font = value;
                textBoxEx5.Font = value;
            }
            // Reads textBoxEx1, which matches the other boxes only while the font is changed
            // through this property.
            get { return textBoxEx1.Font; }
        }

        /// <summary>
        /// 编辑控件显示文本颜色。
        /// </summary>
        [Description("编辑控件显示文本颜色。")]
        public Color UForeColor
        {
            set
            {
                textBoxEx1.ForeColor = value;
                textBoxEx2.ForeColor = value;
                textBoxEx3.ForeColor = value;
                textBoxEx4.ForeColor = value;
                textBoxEx5.ForeColor = value;
            }
            get { return textBoxEx1.ForeColor; }
        }

        /// <summary>
        /// 编辑控件背景色。
        /// </summary>
        [Description("编辑控件背景色。")]
        public Color UBackColor
        {
            set
            {
                // Transparent is replaced by White on the boxes, but the control's own BackColor
                // takes the value unchanged; since the getter reads textBoxEx1, it returns White
                // after Transparent was set.
                if (value == Color.Transparent)
                {
                    textBoxEx1.BackColor = Color.White;
                    textBoxEx2.BackColor = Color.White;
                    textBoxEx3.BackColor = Color.White;
                    textBoxEx4.BackColor = Color.White;
                    textBoxEx5.BackColor = Color.White;
                }
                else
                {
                    textBoxEx1.BackColor = value;
                    textBoxEx2.BackColor = value;
                    textBoxEx3.BackColor = value;
                    textBoxEx4.BackColor = value;
                    textBoxEx5.BackColor = value;
                }
                BackColor = value;
            }
            get { return textBoxEx1.BackColor; }
        }

        /// <summary>
        ///  编辑控件文本对齐方式。
        /// </summary>
        [Description("编辑控件文本对齐方式。")]
        public HorizontalAlignment UTextAlign
        {
            set
            {
                textBoxEx1.TextAlign = value;
                textBoxEx2.TextAlign = value;
                textBoxEx3.TextAlign = value;
                textBoxEx4.TextAlign = value;
                textBoxEx5.TextAlign = value;
            }
            get { return textBoxEx1.TextAlign; }
        }

        /// <summary>
        /// These three events are raised from the chosen box only, with that box as sender.
        /// </summary>
        public event EventHandler UTextBoxChanged;
        public event KeyPressEventHandler UKeyPress;
        /// <summary>
        /// Raised for clicks on the table itself and on any of the five boxes, with the clicked
        /// control as sender.
        /// </summary>
        public event EventHandler UClick;

        private void textBoxEx_TextChanged(object sender, EventArgs e)
        {
            TextBoxEx txt = sender as TextBoxEx;
            if (txt != null)
            {
                // The Tag check keeps hidden boxes silent; SetText writes random numbers into
                // them, which would otherwise raise UTextBoxChanged.
                if (txt.Tag.ToString() == _showTextBoxEx.ToString())
                {
                    if (UTextBoxChanged != null)
                    {
                        UTextBoxChanged(sender, e);
                    }
                }
            }
        }

        private void textBoxEx_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBoxEx txt = sender as TextBoxEx;
            if (txt != null)
            {
                // Key presses reach UKeyPress only from the chosen box, matched by Tag as in the
                // TextChanged handler.
                if (txt.Tag.ToString() == _showTextBoxEx.ToString())
                {
                    if (UKeyPress != null)
                    {
                        UKeyPress(sender, e);
                    }
                }
            }
        }

        /// <summary>
        /// 1-based number (1 to 5) of the chosen box, matching its Tag and the digit in its Name.
        /// </summary>
        private int _showTextBoxEx = 1;

        public UCTextPay()
        {
            InitializeComponent();

            //随机
            Random rd = new Random();
            // Next(1, 6) excludes 6, giving 1 to 5.
            _showTextBoxEx = rd.Next(1, 6);

            int i = 1;
            // i tracks the column and relies on Controls enumerating the boxes in the order the
            // designer added them; any child that is not a TextBoxEx would throw
            // InvalidCastException in this cast.
            foreach (TextBoxEx sub in tlpMain.Controls)
            {
                if (sub.Tag.ToString() == _showTextBoxEx.ToString())
                {
                    // Example: _showTextBoxEx = 5 puts column 4 at 100% and columns 0 to 3 at 0%,
                    // and textBoxEx5 gets a 1-pixel margin.
                    tlpMain.ColumnStyles[i - 1] = new ColumnStyle(SizeType.Percent, 100);
                    sub.Margin = new Padding(1);
                }
                else
                {
                    tlpMain.ColumnStyles[i - 1] = new ColumnStyle(SizeType.Percent, 0);
                    sub.Enabled = false;
                    sub.BorderStyle = BorderStyle.None;
                }
                i++;
            }

            // Only when this setting is 1 does the chosen box get ZBPaint; the designer leaves it
            // false on all five.
            if (BufferList.ErpSwitchTdo.amoutDI == 1)
            {
                foreach (TextBoxEx sub in tlpMain.Controls)
                {
                    if (sub.Tag.ToString() == _showTextBoxEx.ToString())
                    {
                        sub.ZBPaint = true;
                    }

                }
            }
        }

        public string GetText()
        {
            // Stays empty if no child's name matches.
            string strText = "";
            foreach (Control sub in tlpMain.Controls)
            {
                if (sub.Name == String.Format("textBoxEx{0}", _showTextBoxEx.ToString()))
                {
                    strText = sub.Text;
                    break;
                }
            }
            return strText;
        }

        public void SetText(string sText)
        {
            //随机
            Random rd = new Random();
            foreach (Control sub in tlpMain.Controls)
            {
                // Returns as soon as the chosen box is set, so only boxes enumerated before it get
                // a random number; e.g. with _showTextBoxEx = 2 only textBoxEx1 changes besides
                // the chosen box.
                if (sub.Name == String.Format("textBoxEx{0}", _showTextBoxEx.ToString()))
                {
                    sub.Text = sText;
                    return;
                }
                else if (sub is TextBoxEx)
                {
                    // Next(900) yields 0 to 899.
                    sub.Text = rd.Next(900).ToString();
                }
            }
        }

        public void SelectAll()
        {
            // The final else covers 5; _showTextBoxEx is always 1 to 5 after the constructor.
            if (_showTextBoxEx == 1)
            {
                textBoxEx1.SelectAll();
            }
            else if (_showTextBoxEx == 2)
            {
                textBoxEx2.SelectAll();
            }
            else if (_showTextBoxEx == 3)
            {
                textBoxEx3.SelectAll();
            }
            else if (_showTextBoxEx == 4)
            {
                textBoxEx4.SelectAll();
            }
            else
            {
                textBoxEx5.SelectAll();
            }
        }

        public void SetFocus()
        {
            if (_showTextBoxEx == 1)
            {
                textBoxEx1.Focus();
            }
            else if (_showTextBoxEx == 2)
            {
                textBoxEx2.Focus();
            }
            else if (_showTextBoxEx == 3)
            {
                textBoxEx3.Focus();
            }
            else if (_showTextBoxEx == 4)
            {
                textBoxEx4.Focus();
            }
            else
            {
                textBoxEx5.Focus();
            }
        }
        /// <summary>
        /// Shared by tlpMain and all five boxes through the designer.
        /// </summary>
        private void tlpMain_Click(object sender, EventArgs e)
        {
            if (UClick != null)
            {
                UClick(sender, e);
            }
        }
    }
}
