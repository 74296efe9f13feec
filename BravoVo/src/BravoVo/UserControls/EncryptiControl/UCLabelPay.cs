/*
 * Shows an amount in one of five labels laid side by side in a one-row table, with the label
 * picked at random for each instance, while the other four columns are squeezed to zero width and
 * filled with random numbers. Init picks the label, sizes the columns and ends with SetText, so
 * the starting text is already in place. GetText and SetText then find the chosen label through
 * the name built from _showLableEx. The appearance properties copy each value to all five labels,
 * so whichever label is chosen looks the same.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalleNia_Controls;
using BravoVo.App_Code;

namespace BravoVo.UserControls.EncryptiControl
{
    public partial class UCLabelPay : UserControl
    {
        /// <summary>
        /// 控件字体
        /// </summary>
        public Font UFont
        {
            // All five labels are set, so the random choice made in Init does not matter; the
            // getter reads lableEx1, which matches the rest only while the font is changed through
            // this property.
            set
            {
                lableEx1.Font = value;
                lableEx2.Font = value;
                lableEx3.Font = value;
                lableEx4.Font = value;
                lableEx5.Font = value;
            }
            get { return lableEx1.Font; }
        }

        /// <summary>
        ///  控件显示文本颜色。
        /// </summary>
        [Description("控件显示文本颜色。")]
        public Color UForeColor
        {
            set
            {
                lableEx1.ForeColor = value;
                lableEx2.ForeColor = value;
                lableEx3.ForeColor = value;
                lableEx4.ForeColor = value;
                lableEx5.ForeColor = value;
            }
            get { return lableEx1.ForeColor; }
        }

        /// <summary>
        ///  编辑控件文本对齐方式。
        /// </summary>
        [Description("编辑控件文本对齐方式。")]
        public ContentAlignment UTextAlign
        {
            set
            {
                lableEx1.TextAlign = value;
                lableEx2.TextAlign = value;
                lableEx3.TextAlign = value;
                lableEx4.TextAlign = value;
                lableEx5.TextAlign = value;
            }
            get { return lableEx1.TextAlign; }
        }

        /// <summary>
        /// 1-based number (1 to 5) of the label that carries the real text; it equals that label's
        /// Tag and the digit in its Name.
        /// </summary>
        private int _showLableEx = 1;

        public UCLabelPay()
        {
            InitializeComponent();

            Init();
        }

        public void Init()
        {
            //随机
            Random rd = new Random();
            // Next(1, 6) excludes 6, so the result is 1 to 5, one value per label.
            _showLableEx = rd.Next(1, 6);

            // i tracks the column and relies on Controls enumerating the labels in the order the
            // designer added them, lableEx1 in column 0 through lableEx5 in column 4; the foreach
            // casts every child to LableEx, so any other control type in tlpMain would throw
            // InvalidCastException.
            int i = 1;
            foreach (LableEx sub in tlpMain.Controls)
            {
                if (sub.Tag.ToString() == _showLableEx.ToString())
                {
                    // Example: _showLableEx = 3 puts column 2 at 100% and columns 0, 1, 3 and 4 at
                    // 0%, so the third label fills the row.
                    CtrlTool.SetTableLayoutCoumnStyle(tlpMain, i - 1, new ColumnStyle(SizeType.Percent, 100));
                    CtrlTool.SetMargin(sub, new Padding(1));
                }
                else
                {
                    CtrlTool.SetTableLayoutCoumnStyle(tlpMain, i - 1, new ColumnStyle(SizeType.Percent, 0));
                }
                i++;
            }

            // Only when this setting is 1 does the chosen label get ZBPaint; the designer leaves
            // it false on all five.
            if (BufferList.ErpSwitchTdo.amoutDI == 1)
            {
                foreach (LableEx sub in tlpMain.Controls)
                {
                    if (sub.Tag.ToString() == _showLableEx.ToString())
                    {
                        sub.ZBPaint = true;
                    }
                   
                }
            }

            SetText("0.00");
        }

        public string GetText()
        {
            // Stays empty if no child's name matches.
            string strText = "";
            foreach (Control sub in tlpMain.Controls)
            {
                // Matches by Name rather than Tag, e.g. _showLableEx = 4 looks for "lableEx4".
                if (sub.Name == String.Format("lableEx{0}", _showLableEx.ToString()))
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
                if (sub.Name == String.Format("lableEx{0}", _showLableEx.ToString()))
                {
                    CtrlTool.SetText(sub, sText);
                }
                else if (sub is LableEx)
                {
                    // Next(900) yields 0 to 899; a new Random is built on each call.
                    CtrlTool.SetText(sub, rd.Next(900).ToString());
                }
            }
        }
    }
}
