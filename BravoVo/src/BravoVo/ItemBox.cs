/*
 * A category-and-item picker that stacks three selectors (major categories, minor categories,
 * items) and reloads each one from the selection above it, passing item clicks out through
 * itemClick. LoadItemBox must run first: it stores the server flag, joint flag and func that every
 * later reload reuses. A click on a major category reloads the minor list and the items, and a
 * click on a minor category reloads only the items. searchItemByCode runs its item search on the
 * next timer1 tick rather than at once.
 */
using Quanerel.Core;
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.UserControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BravoVo
{
    public partial class ItemBox : UserControl
    {

        /// <summary>
        /// 品项默认显示等级价
        /// </summary>
        public bool IsShowGrade
        {
            // Write-only property: it passes the value straight through to itemSelect1 and keeps
            // no copy.
            set
            {
                this.itemSelect1.IsShowGrade = value;
            }
        }

        /// <summary>
        /// Holds the code from searchItemByCode until timer1 fires; the tick clears it after use.
        /// </summary>
        private string codeStr;

        /// <summary>
        /// 用于单据录入（而非收银）时为 true
        /// </summary>
        public bool IsSheet { get; set; }

        /// <summary>
        /// These defaults apply until LoadItemBox overwrites them; every category click passes them
        /// on to itemSelect1.
        /// </summary>
        private bool _IsServerFlag = true;
        private bool _IsJointOperation = true;
        private string _func = "";

        public ItemBox()
        {
            InitializeComponent();


        }
       
        private void ItemBox_Load(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Order matters: the minor list is built for the first major id, and items then load for
        /// the first minor id, or for the major id when that is empty. For example, if the first
        /// major category has no minor ids, minCls has length 0 and items load by major id.
        /// </summary>
        public void LoadItemBox(bool isPosSale, bool IsServerFlag = true, bool IsJointOperation = true,string func= "")
        {
            _IsServerFlag = IsServerFlag;
            _IsJointOperation = IsJointOperation;
            maxClsSelect1.LoadMaxCon(func);//加载大类
            maxClsSelect1.loadMaxClsInfo();
            minClsSelect1.LoadMinPageInfo(maxClsSelect1.GetFirstMaxClsId, func);
            minClsSelect1.LoadMinInfo();
            var maxCls = maxClsSelect1.GetFirstMaxClsId;
            var minCls = minClsSelect1.GetFirstMaxClsId;
            itemSelect1.LoadItemPageInfo(minCls.Length > 0 ? minCls : maxCls, "", _IsServerFlag, _IsJointOperation, true, func);
            _func = func;
            itemSelect1.LoaditemInfo();
            // Marks the first major button with the configured selected colours; it is null when
            // no major categories loaded.
            labButton FirstButton = maxClsSelect1.GetFirstMaxClsLblBtn;
            if (FirstButton != null)
            {
                FirstButton.BackColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsSelectColor);
                FirstButton.labForeColor = System.Drawing.ColorTranslator.FromHtml(_SysSetting.RetailStyle.MaxClsSelectForeColor);
            }
        }

        private void maxClsSelect1_eleClick(object sender, EventArgs e)
        {
            // The button's Name is the category id. For "x" the minor panel is hidden, and "x" is
            // still passed as the class id for the item reload.
            string _ClsId = (sender as labButton).Name;
          
            if (_ClsId != "x")
            {
                //更新小类
                if (!minClsSelect1.Visible)
                {
                    minClsSelect1.Show();
                }

                minClsSelect1.LoadMinPageInfo(_ClsId, _func);
                minClsSelect1.LoadMinInfo();
            }
            else
            {
                //隐藏小类
                if (minClsSelect1.Visible)
                {
                    minClsSelect1.Hide();
                }
            }
            //更新品项
            itemSelect1.LoadItemPageInfo(_ClsId, "",_IsServerFlag,_IsJointOperation,true, _func);
            itemSelect1.LoaditemInfo();

        }

        private void minClsSelect1_eleClick(object sender, EventArgs e)
        {
            string _ClsId = (sender as labButton).Name;
            // Minor button names carry a "minCls" prefix, so "minCls0203" yields "0203".
            _ClsId = _ClsId.Replace("minCls", "");
            //更新品项
            itemSelect1.LoadItemPageInfo(_ClsId, "", _IsServerFlag, _IsJointOperation, true, _func);
            itemSelect1.LoaditemInfo();
        }

        /// <summary>
        /// 品项点击事件
        /// </summary>
        [Category("自定义")]
        [Description("点击大类事件")]
        public event EventHandler itemClick;

        private void itemSelect1_eleClick(object sender, EventArgs e)
        {
            if (itemClick != null)
            {
                // The clicked item element is forwarded as the sender, so subscribers read it
                // directly.
                itemClick(sender, e);
            }
        }

        public void searchItemByCode(string _codeStr)
        {
            codeStr = _codeStr;
            // Only the code stored when the tick fires is used, so later calls before then replace
            // earlier ones.
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each Start give one search; this path forces both flags true
            // instead of using the stored ones.
            timer1.Stop();
            itemSelect1.LoadItemPageInfo("", codeStr, true, true, true, _func);
            codeStr = string.Empty;
            itemSelect1.LoaditemInfo();
        }
       
    }
}
