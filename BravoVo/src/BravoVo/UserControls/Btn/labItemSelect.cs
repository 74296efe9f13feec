/*
 * Item button control built from a table of labels for a title, a price and optional markers, plus
 * a label for plain text that covers the whole control. SetStr fills in the texts, resets the
 * colours to defaultColor and defaultLabColor, and picks which of the two layouts is visible.
 * SetPic and IsShowPic put a picture behind the labels and move the price display from labStr2 to
 * the labStr21 row. Clicks on the child controls are forwarded to the control's own Click event.
 * Background images are disposed when the control is disposed or when IsShowPic is set to false.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Quanerel.Core;
using BravoVo.App_Code;
using TalleNia_Controls;
using BravoVo.Properties;

namespace BravoVo.UserControls.Btn
{
    public partial class labItemSelect : UserControl
    {
        public Color defaultColor;
        public Color defaultLabColor;
        public string BarCode;

        public labItemSelect()
        {
            InitializeComponent();
            FontConverter fc = new FontConverter();
            // Every label takes its font from the ItemLabFont setting string, parsed by
            // FontConverter, and this replaces the fonts set in the designer.
            labGrade.Font = (Font)fc.ConvertFromString(_SysSetting.RetailStyle.ItemLabFont);
            labStr1.Font = (Font)fc.ConvertFromString(_SysSetting.RetailStyle.ItemLabFont);
            labStr2.Font = (Font)fc.ConvertFromString(_SysSetting.RetailStyle.ItemLabFont);
            labStr21.Font = (Font)fc.ConvertFromString(_SysSetting.RetailStyle.ItemLabFont);
            labStr3.Font = (Font)fc.ConvertFromString(_SysSetting.RetailStyle.ItemLabFont);

            // In the key-retail style, column 1, which holds the new, grade and stock markers,
            // gets zero width so they never show; otherwise it sizes to fit whichever markers are
            // visible.
            if (_SysSetting.RetailStyle.IsKeyRetail)
            {
                tableLayoutPanel1.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 100F);
                tableLayoutPanel1.ColumnStyles[1] = new ColumnStyle(SizeType.Absolute, 0F);
            }
            else
            {
                tableLayoutPanel1.ColumnStyles[0] = new ColumnStyle(SizeType.Percent, 100F);
                tableLayoutPanel1.ColumnStyles[1] = new ColumnStyle(SizeType.AutoSize);
            }
            // Each child is wired to ele_Click, so one Click subscription on the control covers
            // clicks anywhere inside it.
            labStr1.Click += new EventHandler(ele_Click);
            labStr2.Click += new EventHandler(ele_Click);
            labStr3.Click += new EventHandler(ele_Click);
            labStr21.Click += new EventHandler(ele_Click);
            pNew.Click += new EventHandler(ele_Click);
            labGrade.Click += new EventHandler(ele_Click);
            flowLayoutPanel1.Click += new EventHandler(ele_Click);
            tableLayoutPanel1.Click += new EventHandler(ele_Click);

            // Row 1 holds labStr21, a second copy of the price; it stays collapsed at zero height
            // until picture mode gives it a default, auto-sized row style.
            tableLayoutPanel1.RowStyles[1] = new RowStyle(SizeType.Absolute, 0F);
            this.Disposed += new EventHandler(labItemSelect_Disposed);
        }

        /// <summary>
        /// 按钮在所在区域中的序号
        /// </summary>
        public int ControlIndex { get; set; }

        /// <summary>
        /// 各文字的颜色
        /// </summary>
        public Color LabForeColor
        {
            // The getter reads labStr2 only; the setter colours all four text labels alike, so
            // they match after a set.
            get { return labStr2.ForeColor; }
            set
            {
                CtrlTool.SetForeColor(labStr1, value);
                CtrlTool.SetForeColor(labStr21, value);
                CtrlTool.SetForeColor(labStr2, value);
                CtrlTool.SetForeColor(labStr3, value);
            }
        }

        private Label labQty;
        private bool isShowQty;
        /// <summary>
        /// 是否在按钮右上角显示库存数量
        /// </summary>
        public bool IsShowQty
        {
            get { return isShowQty; }
            set
            {
                isShowQty = value;
                // The stock label is created on the first assignment, whichever value is set, and
                // appended to the marker column after pNew and labGrade; later sets only toggle
                // its visibility. It copies labStr1's font as it stands at creation.
                if (labQty == null)
                {
                    labQty = new Label();
                    labQty.AutoSize = true;
                    labQty.Margin = new Padding(0);
                    labQty.Font = labStr1.Font;
                    labQty.Text = "库存";
                    labQty.Click += new EventHandler(ele_Click);
                    flowLayoutPanel1.Controls.Add(labQty);
                }
                CtrlTool.SetControlVisible(labQty, value);
            }
        }

        public string labstr
        {
            get { return labStr1.Text; }
        }

        /// <summary>
        /// 是单位条码
        /// </summary>
        public bool IsItemBarcodeUnit { get; set; }

        /// <summary>
        /// 是否显示等级
        /// </summary>
        public bool IsGrade
        {
            get { return labGrade.Visible; }
            set { CtrlTool.SetControlVisible(labGrade, value); }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelect { get; set; }

        /// <summary>
        /// 按钮编辑模式边框颜色
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// 是否显示新品标记
        /// </summary>
        public bool IsNew
        {
            get { return pNew.Visible; }
            set { pNew.Visible = value; }
        }

        /// <summary>
        /// 字体颜色
        /// </summary>
        public Color LabStr1ForeColor
        {
            get
            {
                return labStr1.ForeColor;
            }
            set
            {
                CtrlTool.SetForeColor(labStr1, value);
            }
        }

        /// <summary>
        /// 按钮字体
        /// </summary>
        public Font LabItemFont
        {
            get
            {
                return labStr1.Font;
            }
            set
            {
                CtrlTool.SetFont(labStr21, value);
                CtrlTool.SetFont(labStr1, value);
                CtrlTool.SetFont(labStr2, value);
                CtrlTool.SetFont(labStr3, value);
            }
        }

        /// <summary>
        /// 设置标题和价格
        /// </summary>
        /// <param name="str1">标题</param>
        /// <param name="str2">价格</param>
        /// <param name="str3">其他知道那个</param>
        public void SetStr(string str1, string str2, string str3)
        {
            // str2 goes to both price labels, labStr2 beside the markers and labStr21 in the
            // collapsible row, so either layout shows it.
            CtrlTool.SetLableText(labStr1,str1);
            CtrlTool.SetLableText(labStr21, str2);
            CtrlTool.SetLableText(labStr2, str2);
            CtrlTool.SetLableText(labStr3, str3 == null ? "" : str3);

            //默认值
            CtrlTool.SetBackColor(this, defaultColor);

            CtrlTool.SetForeColor(labGrade,defaultLabColor);
            CtrlTool.SetForeColor( labStr1, defaultLabColor);
            CtrlTool.SetForeColor(labStr21, defaultLabColor);
            CtrlTool.SetForeColor(labStr2, defaultLabColor);
            CtrlTool.SetForeColor(labStr3, defaultLabColor);

            // When all three strings are empty, the background colour and image are cleared,
            // leaving a blank slot.
            if (str1 == "" && str2 == "" && str3 == "")
            {
                CtrlTool.SetBackColor(this, Color.Transparent);
                CtrlTool.SetControlBackgroundImage(this, null);
            }
            // The table shows only when the title and price are both non-empty, and labStr3 only
            // when str3 is non-empty. For example, SetStr("", "", "More") hides the table and
            // shows More across the whole control, while SetStr("Cola", "3.50", null) shows the
            // table and hides labStr3.
            CtrlTool.SetControlVisible(tableLayoutPanel1, str1 != "" && str2 != "");
            CtrlTool.SetControlVisible(labStr3, !string.IsNullOrEmpty(str3));
        }

        private void labItemSelect_Resize(object sender, EventArgs e)
        {
            // The clipping region is rebuilt from the new width and height on every resize, with
            // 10 passed to SetRound.GetRound, so the shape follows the size.
            this.Region = new Region(SetRound.GetRound(this.Width, this.Height, 10));
        }

        private void ele_Click(object sender, EventArgs e)
        {
            // Raises this control's Click with the child's event args, so subscribers cannot tell
            // which child was clicked.
            OnClick(e);
        }

        public string str1 
        {            
            get
            {
                return labStr1.Text;
            }
            set
            {
                CtrlTool.SetLableText(labStr1, value);
            }
        }
         public string  str2
         {           
             get 
             {
                 return labStr2.Text;
             }
             set
             {
                 CtrlTool.SetLableText(labStr2, value);
                 CtrlTool.SetLableText(labStr21, value);
             }
         }

        /// <summary>
        /// 绘制边框
        /// </summary>
         private void labItemSelect_Paint(object sender, PaintEventArgs e)
         {
             // When called from a thread other than the control's, the redraw is marshalled onto
             // the control's thread.
             if (this.InvokeRequired)
             {
                 this.Invoke(new Action(() =>
                 { ReDrawBorder(); }));
             }
             else
             {
                 ReDrawBorder();
             }
         }

         private void ReDrawBorder()
         {
             // The border is drawn only while IsSelect is true. Setting IsSelect does not repaint,
             // so the border appears at the next Paint; when IsSelect is false nothing is drawn
             // and the padding is left as it was.
             if (IsSelect)
             {
                 // A 2-pixel padding insets the docked table so it does not cover the border line.
                 this.Padding = new Padding(2);
                 Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                 //创建一个Graphics
                 Graphics g = this.CreateGraphics();
                 // 输出边框
                 ControlPaint.DrawBorder(g, rect, BorderColor, 1, ButtonBorderStyle.Solid,
                   BorderColor, 1, ButtonBorderStyle.Solid,
                   BorderColor, 1, ButtonBorderStyle.Solid,
                   BorderColor, 2, ButtonBorderStyle.Solid);
                 // ControlPaint drew the bottom edge 2 px thick and the others 1 px; the border
                 // goes straight onto the control through CreateGraphics rather than e.Graphics.
                 g.Dispose();

             }  
         }

        public Color LabStr1BackColor
        {
            set
            {
                // Write-only; it covers the title label and the price row used in picture mode.
                CtrlTool.SetBackColor(labStr21, value);
                CtrlTool.SetBackColor(labStr1, value);
            }
        }

        public Color LabStr2BackColor
        {
            set
            {
                // Write-only; it covers the price label and the marker column beside it.
                CtrlTool.SetBackColor(flowLayoutPanel1, value);
                CtrlTool.SetBackColor(labStr2, value);
            }
        }



        /// <summary>
        /// 是否显示图片
        /// </summary>
        public bool IsShowPic
        {
            get 
            {
                // Always reads false, whatever value was last set.
                return false;
            }
            set
            {
                if (value)
                {
                    // Picture mode uses the captureArea resource: the labStr21 row opens, labStr2
                    // is hidden, and the lower labels get a white backing at alpha 180 of 255 so
                    // the picture shows through.
                    CtrlTool.SetControlBackgroundImage(this,Resources.captureArea);
                    CtrlTool.SetTableLayoutRowStyle(tableLayoutPanel1,1,new RowStyle());
                    CtrlTool.SetControlVisible(labStr2,false);

                    LabStr1BackColor = Color.FromArgb(180, Color.White);
                }
                else
                {
                    //结束前释放资源，关闭文件流
                    if (this.BackgroundImage != null)
                    {
                        this.BackgroundImage.Dispose();
                        CtrlTool.SetControlBackgroundImage(this, null);
                    }

                    // Turning picture mode off leaves the labStr21 row open and labStr2 hidden;
                    // only the no-file branch of SetPic restores them.
                    LabStr1BackColor = Color.Transparent;
                    LabStr2BackColor = Color.Transparent;
                }
            }
        }

        /// <summary>
        /// 为商品按钮显示图片
        /// </summary>
        /// <param name="itemId">商品Id</param>
        public void SetPic(String itemId)
        {
            // The picture path is StartupPath\ItemPicture\<id>_Thumbnail.jpg, e.g. item 1024 gives
            // ...\ItemPicture\1024_Thumbnail.jpg.
            string path = Path.Combine(Application.StartupPath, @"ItemPicture", BaseUtil.VarToStr(itemId) + "_Thumbnail.jpg"); ;

            FileInfo fi = new FileInfo(path);
            //查找目录下有没有对应的图片，有的话显示对应图片，反之则显示按钮默认背景色
            if (fi.Exists)
            {
                // Image.FromFile keeps the file open for as long as the image lives, so the image
                // is disposed on Disposed and when IsShowPic is set to false.
                CtrlTool.SetControlBackgroundImage(this, Image.FromFile(path));
                CtrlTool.SetTableLayoutRowStyle(tableLayoutPanel1, 1, new RowStyle());
                CtrlTool.SetControlVisible(labStr2, false);
                LabStr2BackColor = Color.Transparent;
            }
            else
            {
                // With no picture, row 1 collapses back to zero height and labStr2 is shown
                // centred on an RGB 244,242,253 backing.
                CtrlTool.SetTableLayoutRowStyle(tableLayoutPanel1, 1, new RowStyle(SizeType.Absolute, 0F));
                CtrlTool.SetControlVisible(labStr2, true);
                CtrlTool.SetTextAlign(labStr2, ContentAlignment.MiddleCenter);

                LabStr2BackColor = Color.FromArgb(244, 242, 253);
            }
        }

        private void labItemSelect_Disposed(object sender, EventArgs e)
        {
            //结束前释放资源，关闭文件流
            if (this.BackgroundImage != null)
            {
                this.BackgroundImage.Dispose();
                CtrlTool.SetControlBackgroundImage(this, null);
            }
        }
    }
}
