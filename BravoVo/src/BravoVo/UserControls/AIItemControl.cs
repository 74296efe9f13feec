/*
 * Shows one product as a clickable tile with two prebuilt layouts, a stacked one and a
 * side-by-side one, of which the constructor leaves only one visible. Setting ItemName, ItemCode
 * and Price writes formatted text into the matching labels of both layouts at once. Setting ItemId
 * swaps the green name block for a PNG from the AIImg folder when one exists. Every inner label
 * and image panel forwards its clicks to itemClick.
 */
using BravoVo.App_Code;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BravoVo.UserControls
{
    public partial class AIItemControl : UserControl
    {
        /// <summary>
        /// Vertical docks and shows the stacked table; any other mode shows the side-by-side one.
        /// Both tables stay in Controls, so the setters keep filling both.
        /// </summary>
        public AIItemControl(AIItemShowMode itemShowMode)
        {
            InitializeComponent();

            //根据屏幕模式，设置显示效果
            if (itemShowMode == AIItemShowMode.Vertical)//竖屏
            {
                this.tableLayoutPanelVertical.Visible = true;
                this.tableLayoutPanelVertical.Dock = DockStyle.Fill;
                this.tableLayoutPanelHorizontal.Visible = false;
            }
            else
            {
                this.tableLayoutPanelHorizontal.Visible = true;
                this.tableLayoutPanelHorizontal.Dock = DockStyle.Fill;
                this.tableLayoutPanelVertical.Visible = false;
            }
        }

        private string itemId;
        /// <summary>
        /// 商品id
        /// 用id定义该商品图片名称
        /// </summary>
        public string ItemId
        {
            get { return itemId; }
            set
            {
                itemId = value;

                // Looks for AIImg\<id>.png under the application base folder, and GetFiles throws
                // if that folder is absent. When no file matches, the big-name labels stay visible
                // and show the item name instead of a picture.
                DirectoryInfo aiImgFolders = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIImg"));
                var imgFolders = aiImgFolders.GetFiles(value + ".png");//注意图片大小要严格统一
                if (imgFolders.Count() > 0)
                {
                    // One Image instance is shared by both panels and zoomed to fit while keeping
                    // its aspect ratio.
                    Image bigImg = Image.FromFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AIImg", value + ".png"));
                    this.verticalBigName.Visible = false;
                    this.horizontalBigName.Visible = false;
                    verticalImg.BackgroundImage = bigImg;
                    verticalImg.BackgroundImageLayout = ImageLayout.Zoom;
                    horizontalimg.BackgroundImage = bigImg;
                    horizontalimg.BackgroundImageLayout = ImageLayout.Zoom;
                }
            }
        }

        private string itemCode = "";
        /// <summary>
        /// 商品条码
        /// </summary>
        public string ItemCode
        {
            get { return itemCode; }
            set
            {
                itemCode = value;
                verticalItemCode.Text = horizontalItemCode.Text = "条码：" + value;
            }
        }

        private string itemName = "";
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            set
            {
                // The name also fills both big-name labels, which are what the tile shows when
                // ItemId finds no picture.
                verticalItemname.Text = horizontalItemName.Text = itemName = verticalBigName.Text = horizontalBigName.Text = value;
                
            }
        }

        private double price;
        /// <summary>
        /// 商品价格
        /// </summary>
        public double Price
        {
            get { return price; }
            set
            {
                price = value;
                // UnitName is read only here, so it must be set before Price, or the unit is left
                // out until Price is set again. For example, UnitName "kg" followed by Price 12.5
                // gives "价格：12.5/kg".
                if (!string.IsNullOrEmpty(UnitName))
                {
                    verticalItemPrice.Text = horizontalItemPrice.Text = "价格：" + value.ToString() + "/" + UnitName;
                }
                else
                {
                    verticalItemPrice.Text = horizontalItemPrice.Text = "价格：" + value.ToString();
                }
            }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public string UnitName { get; set; }



        [Category("自定义")]
        [Description("商品点击事件")]
        public event EventHandler itemClick;
        /// <summary>
        /// Wired in InitializeComponent to every label and image panel of both layouts. It raises
        /// itemClick with this control as sender, so handlers never see which inner control was
        /// hit.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            if (this.itemClick != null)
            {
                this.itemClick(this, e);
            }
        }
    }
}
