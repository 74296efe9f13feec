/*
 * Holds display settings for the cashier screen, plus a small payment data carrier.
 * RetailPageStyle keeps layout counts, sizes and colours as public fields with defaults. It stores
 * colours as HTML strings through ColorTranslator and most fonts as invariant strings through
 * FontConverter, so they can be kept as text. Its computed properties derive category heights from
 * row counts, choose dark or light colours from _SysSetting.PosBack together with
 * _SysSetting.IsEnableBackGround, and pick a skin colour from _SysSetting.PosSkin. SystemStyle
 * supplies list fonts sized by the width of the primary screen. The RetailPageServer part declares
 * nothing here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using BravoVo.App_Code;

namespace BravoVo.RetailPos.RetailPosForm
{
    /// <summary>
    /// 收银主公共方法
    /// </summary>
    public partial class RetailPageServer
    {
    }

    /// <summary>
    /// Plain carrier of three auto-properties with no checks, so both strings can be null and
    /// Amount is zero until it is set.
    /// </summary>
    public class WxOnLineSendData
    {
        /// <summary>
        /// 提缔会员的微信号
        /// </summary>
        public string OpenId { set; get; }
        /// <summary>
        /// 支付码
        /// </summary>
        public string VipClsNo { set; get; }
        /// <summary>
        /// 钱
        /// </summary>
        public double Amount { set; get; }
    }
    #region 系统setting
    /// <summary>
    /// 收银样式集合
    /// </summary>
    public class RetailPageStyle
    {
        #region 左侧样式
        /// <summary>
        /// 左侧功能菜单需要显示的按钮
        /// </summary>
        public List<string> FunList;//菜单列表
        /// <summary>
        /// 指定每行能承载的功能按钮
        /// </summary>
        public int KeyNum_X;
        /// <summary>
        /// 指定左侧功能菜单能承载的最大按钮行数
        /// </summary>
        public int KeyNum_Y;

        #endregion


        #region 右侧样式

        /// <summary>
        /// 指示是否显示模拟键盘
        /// </summary>
        public bool IsKeyRetail = false;
        public int ItemsOrder = 0;

        /// <summary>
        /// Has no initializer, so it stays 0 until something assigns it.
        /// </summary>
        public int ItemeleHeight;

        /// <summary>
        /// 设置已保存，关闭设置页面时重启生效
        /// </summary>
        public bool IsUpdateStyle = false;


       
#endregion

        //(1)结账区
        public Color PayLabColor
        {
            // Parsed from the HTML string on every read rather than stored in a field.
            get { return ColorTranslator.FromHtml("#FFFFFF"); }
        }//字体颜色   白色

        public Color PayBjColor
        {
            get { return ColorTranslator.FromHtml("#65A8FF"); }
        }//背景颜色   蓝色

        public Font RetailPayFont
        {
            // Each read builds a new Font, sized 20 pixels rather than points, and keeps no
            // reference to it, so whoever reads it holds the only copy.
            get { return new Font("微软雅黑", 20, FontStyle.Regular, GraphicsUnit.Pixel, 134); }
        }

    


        /// <summary>
        /// 一级分类区宽度
        /// </summary>
        public int RetailLeftWeight = 365;


        #region 最上级
        /// <summary>
        /// Top-level category grid. Together with MaxClsCount_Y, the defaults give 8 × 1 = 8
        /// buttons.
        /// </summary>
        public int MaxClsCount_X = 8;
        public int MaxClsCount_Y = 1;
        /// <summary>
        /// 最大分类高度
        /// </summary>
        public int MaxClsHeight
        {
            get {
                // Computed on each read, so it follows any change to MaxClsCount_Y: 1 row gives 48
                // and 2 rows give 96.
                return this.MaxClsCount_Y * 48;
            }
        }

        /// <summary>
        /// Colours are kept as HTML strings made by ColorTranslator.ToHtml from RGB values, so they
        /// can be stored as text; turning one back into a Color needs ColorTranslator.FromHtml.
        /// </summary>
        public string MaxClsBackGround = ColorTranslator.ToHtml(Color.FromArgb(214, 214, 216));
        /// <summary>
        /// 确定选中的颜色
        /// </summary>
        public string MaxClsSelectColor = ColorTranslator.ToHtml(Color.FromArgb(100, 170, 255));

        /// <summary>
        /// 确定选中的字体颜色
        /// </summary>
        public string MaxClsSelectForeColor = "#ffffff";


        /// <summary>
        /// 大分类区按钮字体的样式+
        /// </summary>
        public string MaxClsLabFont = new FontConverter().ConvertToInvariantString(new Font("微软雅黑", 16, FontStyle.Regular, GraphicsUnit.Pixel, 134));

        /// <summary>
        /// 大分类区按钮文字的颜色
        /// </summary>
        public string MaxClsLabColor = ColorTranslator.ToHtml(Color.FromArgb(75, 73, 80));

        /// <summary>
        /// Holds 16, the same number used as the pixel size in MaxClsLabFont, but nothing here ties
        /// the two, so changing one leaves the other as it was.
        /// </summary>
        public float MaxClsSize = 16;

        #endregion

        #region 下级


        /// <summary>
        /// 大分类区的列数量
        /// </summary>
        public int MinClsCount_X = 8;

        /// <summary>
        /// 大分类区的行数量
        /// </summary>
        public int MinClsCount_Y = 2;

        public int MinClsHeight
        {
            // Uses the same 48-per-row rule as MaxClsHeight; the default of 2 rows gives 96.
            get { return this.MinClsCount_Y * 48; }
        }

        /// <summary>
        /// 选中项的背景色
        /// </summary>
        public string selectBackColor
        {
            // Built on every read and returns the same colour as the default of MinClsSelectColor,
            // but unlike that field it cannot be assigned.
            get { return ColorTranslator.ToHtml(Color.FromArgb(100, 170, 255)); }
        }

        /// <summary>
        /// 大分类区按钮字体的样式+
        /// </summary>
        public string MinClsLabFont = new FontConverter().ConvertToInvariantString(new Font("微软雅黑", 16, FontStyle.Regular, GraphicsUnit.Pixel, 134));

        /// <summary>
        /// Like MaxClsSize, this is a separate number from the 16 in MinClsLabFont; the two do not
        /// update each other.
        /// </summary>
        public float MinClsSize = 16;

        /// <summary>
        ///文本框的背景颜色
        /// </summary>
        public string MinClsBackGround = ColorTranslator.ToHtml(Color.FromArgb(214, 214, 216));

        /// <summary>
        /// 小分类区选中的颜色
        /// </summary>
        public string MinClsSelectColor = ColorTranslator.ToHtml(Color.FromArgb(100, 170, 255));


        /// <summary>
        /// 确定选中的字体颜色
        /// </summary>
        public string MinClsSelectForeColor = "#ffffff";

        /// <summary>
        /// 大分类区按钮文字的颜色
        /// </summary>
        public string MinClsLabColor = ColorTranslator.ToHtml(Color.FromArgb(75, 73, 80));
        #endregion



        /// <summary>
        /// 小分类区的列数量
        /// </summary>
        public int ItemCount_X = 8;

        /// <summary>
        /// 小分类区的行数量 
        /// </summary>
        public int ItemCount_Y = 7;



        /// <summary>
        /// 小分类区按钮背景色
        /// </summary>
        public string ItemBackGround = ColorTranslator.ToHtml(Color.FromArgb(252, 252, 252));

        /// <summary>
        /// 小分类区按钮文字样式
        /// </summary>
        public string ItemLabFont = new FontConverter().ConvertToInvariantString(new Font("微软雅黑", 16, FontStyle.Regular, GraphicsUnit.Pixel, 134));

        /// <summary>
        /// 小分类区按钮文字颜色
        /// </summary>
        public string ItemLabColor = ColorTranslator.ToHtml(Color.FromArgb(92, 92, 95));

        /// <summary>
        /// 小分类区按钮价格颜色
        /// </summary>
        public string ItemPriceColor = "#FE2E2A";

        public string selectBorderColor = "#64A8FF";


        public int ItemShowType = 2;

        /// <summary>
        ///键盘按钮的底色
        /// </summary>
        public string KeyItemBackGround = "#D2D2D4";
        /// <summary>
        /// Kept apart from the 16-pixel size inside ItemLabFont; neither value is derived from the
        /// other here.
        /// </summary>
        public float ItemSize = 16;

        /// <summary>
        ///新品按钮的底色
        /// </summary>
        public string NewItemBackGround = ColorTranslator.ToHtml(Color.FromArgb(9, 146, 253));
        /// <summary>
        ///键盘按钮文字样式
        /// </summary>
        public string NewItemLabFont = new FontConverter().ConvertToInvariantString(new Font("微软雅黑", 16, FontStyle.Regular, GraphicsUnit.Pixel, 134));

        /// <summary>
        ///键盘按钮文字颜色
        /// </summary>
        public string NewItemLabColor = ColorTranslator.ToHtml(Color.FromArgb(246, 248, 249));

        #region 收银设置页（NewRetailSetInfo）设置的样式
        /// <summary>
        /// 商品排序为按销量时的销量统计范围（cb_SaleQtyQuery 的序号）
        /// </summary>
        public int SaleQtyQueryType = 0;

        /// <summary>
        /// 品牌区的列数、行数
        /// </summary>
        public int BrandCount_X = 8;
        /// <summary>
        /// Together with BrandCount_X, the default brand strip holds 8 × 1 = 8 buttons.
        /// </summary>
        public int BrandCount_Y = 1;

        /// <summary>
        /// 品牌、大类、小类、商品按钮的背景色和字色；空串表示未自定义（跟随黑白背景）
        /// </summary>
        public string BrandBGColor = "";
        public string BrandFontColor = "";
        public string MaxClsBGColor = "";
        public string MaxClsFontColor = "";
        public string MinClsBGColor = "";
        public string MinClsFontColor = "";
        public string ItemBGColor = "";
        public string ItemFontColor = "";

        /// <summary>
        /// 品牌按钮、左侧商品列表的字号（磅）
        /// </summary>
        public float BrandSize = 9.75f;
        /// <summary>
        /// These two sizes are in points, matching the GraphicsUnit.Point fonts below, while the 16
        /// values for categories and items go with fonts built in pixels, so equal numbers in the
        /// two groups draw at different sizes.
        /// </summary>
        public float LeftItemSize = 8.75f;

        /// <summary>
        /// 各区文字是否加粗："1" 加粗
        /// </summary>
        public string BrandFontBold = "0";
        public string MaxClsFontBold = "0";
        public string MinClsFontBold = "0";
        public string ItemFontBold = "0";
        public string LeftItemFontBold = "0";

        /// <summary>
        /// 品牌按钮、左侧商品列表的字体（由字号和加粗生成）
        /// </summary>
        public string BrandLabFont = new FontConverter().ConvertToInvariantString(new Font("微软雅黑", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 134));
        /// <summary>
        /// Built once, when the object is created, from 8.75 points; later changes to LeftItemSize
        /// or LeftItemFontBold do not rebuild it here.
        /// </summary>
        public string LeftItemLabFont = new FontConverter().ConvertToInvariantString(new Font("微软雅黑", 8.75f, FontStyle.Regular, GraphicsUnit.Point, 134));
        #endregion


        /// <summary>
        /// 收银界面的背景
        /// </summary>
        public string PosBackColor
        {
            get
            {
                // Dark only when both parts hold: PosBack equals "1" and IsEnableBackGround is
                // true. PosBack "1" with the background disabled still gives the light
                // (244,245,246).
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(19,20,23));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(244, 245, 246));
                }
            }
        }

        /// <summary>
        /// Uses the same test as PosBackColor; the two differ only in the light case, where this
        /// one returns pure white instead of (244,245,246).
        /// </summary>
        public string PosBackColorBlackOrWhite
        {
            get
            {
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(19, 20, 23));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(255, 255, 255));
                }
            }
        }

        /// <summary>
        /// 按钮背景色
        /// </summary>
        public string PosButtonBackColor
        {
            get
            {
                // Each theme property repeats the same two-part test and reads _SysSetting on
                // every access, so a changed setting shows on the next read without recreating
                // this object.
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(31, 34, 41));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(255, 255, 255));
                }
            }
        }

        /// <summary>
        /// 支付方式按钮的背景色
        /// </summary>
        public string PosPayButtonBackColor
        {
            get
            {
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(43, 45, 55));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(244, 245, 246));
                }
            }
        }


        /// <summary>
        /// 背景按钮字色
        /// </summary>
        public string PosButtonLabColor
        {
            get
            {
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(255, 255, 255));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(0, 0, 0));
                }
            }
        }

        /// <summary>
        /// 背景金额按钮字色
        /// </summary>
        public string PosButtonLabAmtColor
        {
            get
            {
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    // Amount text gets its own colour on each background, separate from the
                    // ordinary button text colour above.
                    return ColorTranslator.ToHtml(Color.FromArgb(255, 221, 64));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(254, 66, 26));
                }
            }
        }

        /// <summary>
        /// 按钮线条的的颜色
        /// </summary>
        public string PosFuncMoreLineColor
        {
            get
            {
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(45, 49, 59));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(233, 234, 234));
                }
            }
        }
        /// <summary>
        /// Input box colour, switched by the same two-part test as the other theme properties.
        /// </summary>
        public string PosInputTxtColor
        {
            get
            {
                if (_SysSetting.PosBack == "1" && _SysSetting.IsEnableBackGround)
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(25, 25, 31));
                }
                else
                {
                    return ColorTranslator.ToHtml(Color.FromArgb(248, 249, 250));
                }
            }
        }


       

        public string PosSkinColor
        {
            get {
                // Compares PosSkin as text: "1", "2" and "3" each pick their own colour, while
                // "0", any other string and null all fall through to the default (3,147,255).
                switch (BravoVo.App_Code._SysSetting.PosSkin)
                {
                    case "3":
                        return ColorTranslator.ToHtml(Color.FromArgb(77, 208, 157));
                    case "2":
                        return ColorTranslator.ToHtml(Color.FromArgb(36, 196, 45));
                    case "1":
                        return ColorTranslator.ToHtml(Color.FromArgb(255, 153, 51));
                    case "0":
                    default:
                        return ColorTranslator.ToHtml(Color.FromArgb(3, 147, 255));
                }
            }
        }





    }



    /// <summary>
    /// Both screen sizes are read from the primary screen once, when an instance is created, so an
    /// existing instance does not see a later resolution change.
    /// </summary>
    public class SystemStyle
    {
        /// <summary>
        /// 数据来自于产品类的时候的提示信息
        /// </summary>
        public Color KeyItemListTitleFontColor
        {
            get { return ColorTranslator.FromHtml("#949494"); }
        }

        /// <summary>
        /// 数据来自于产品类的时候的提示信息
        /// </summary>
        public Font ItemListTitleChinaFont
        {
            get
            {
                Font _font = new Font("微软雅黑", 14, FontStyle.Regular, GraphicsUnit.Pixel, 134);
                // Width threshold: an 800-pixel-wide screen keeps 14 pixels, and a screen 1024 or
                // wider gets 17. The 14-pixel Font is built first and is replaced when the test
                // passes.
                if (WindowFormWidth >= 1024)
                {
                    _font = new Font("微软雅黑", 17, FontStyle.Regular, GraphicsUnit.Pixel, 134);
                }
                return _font;
            }
        }

        /// <summary>
        /// 数据来自于产品类的时候的提示信息
        /// </summary>
        public Font ItemListNumFont
        {
            get
            {
                Font _font = new Font("微软雅黑", 14, FontStyle.Regular, GraphicsUnit.Pixel, 134);
                // Uses the same rule as ItemListTitleChinaFont, so both return equal sizes for any
                // width, and each read builds new Font objects.
                if (WindowFormWidth >= 1024)
                {
                    _font = new Font("微软雅黑", 17, FontStyle.Regular, GraphicsUnit.Pixel, 134);
                }
                return _font;
            }
        }

        /// <summary>
        /// 获取当前设备屏幕宽度
        /// </summary>
        public Int32 WindowFormWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        /// <summary>
        /// 获取当前设备屏幕高度
        /// </summary>
        public Int32 WindowFormHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
    }
    #endregion
}
