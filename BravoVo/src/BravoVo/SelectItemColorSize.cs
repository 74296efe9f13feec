/*
 * Lets the user pick colour and size combinations of an item in a borderless dialog. The
 * constructor adds a StockQty column to the given table and fills it from a remote stock query
 * when online. It then hosts one of three picker controls in peBody, chosen by edit mode and row
 * count. OK (button or Enter) copies the hosted picker's selection into Result and closes with
 * DialogResult.OK; Esc or the exit button closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using MireLio.Contract.IShopService;
using BravoVo.FuctionForm.Deposit;
using BravoVo.Properties;
using BravoVo.WCF.Common;
using PelroTor;

namespace BravoVo
{
    public partial class SelectItemColorSize : Form
    {
        /// <summary>
        /// Set only in btn_ok_Click; its runtime type depends on which picker is hosted.
        /// </summary>
        public Object Result;

        /// <summary>
        /// Holds the caller's own table, so the StockQty column and values written here change that
        /// table too.
        /// </summary>
        private DataTable _dt;
        public SelectItemColorSize()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 选择商品的色码尺寸
        /// </summary>
        /// <param name="dt">色码尺寸列表</param>
        /// <param name="isEdit">是编辑模式的色码尺寸选择，一般指单据修改的色码尺寸</param>
        public SelectItemColorSize(DataTable dt, bool isEdit = false)
        {
            InitializeComponent();
            _dt = dt;
            // Adding a column name that already exists throws, so a table that already has
            // StockQty cannot be passed in.
            _dt.Columns.Add("StockQty",typeof(double));
            List<ElleRio.Stock.CSItemStockEntity> listCSStock = new List<ElleRio.Stock.CSItemStockEntity>();
            if (MenuSetting.MainMenuForm.isInternet)
            {
                try
                {
                    IShopWCFService shopClient = ChannelService.BuilderService<IShopWCFService>(true);
                    // Stock is requested for the first row's ItemId only; an empty table gives
                    // null here.
                    var itemid = dt.AsEnumerable().Select(a => a.Field<string>("ItemId")).FirstOrDefault();
                    listCSStock = shopClient.GetCSItemStock(User.userId, itemid, string.Empty, string.Empty, User.posStorageId, User.posStorageId, string.Empty);
                }
                catch (Exception)
                {
                    // Any failure of the service call shows the offline notice and leaves
                    // listCSStock empty, so no stock values are written.
                    lbNotice.Visible = true;
                }
            }
            else
                lbNotice.Visible = true;

            // With no stock data, StockQty stays DBNull in every row; with data, unmatched rows
            // get 0.
            if (listCSStock != null && listCSStock.Count > 0)
            {
                for (int i = 0; i < _dt.Rows.Count; i++)
                {
                    double stockqty = 0;
                    string colorId = _dt.Rows[i]["CsColorId"].ToString(), sizeId = _dt.Rows[i]["CsSizeId"].ToString(), itemId = _dt.Rows[i]["ItemId"].ToString();
                    // Only the stock entry's ItemId is trimmed, so row "A1" matches stock "A1  ",
                    // while colour and size must match exactly.
                    Func<ElleRio.Stock.CSItemStockEntity, bool> fun = a => a.ColorId == colorId && a.SizeId == sizeId && a.ItemId.Trim() == itemId;
                    if (listCSStock.Any(fun))
                    {
                        stockqty = listCSStock.First(fun).StockQty;
                    }
                    _dt.Rows[i]["StockQty"] = stockqty;
                }
            }

            Control control = null;
            if (isEdit)
            {
                ItemEditColSize editSize = new ItemEditColSize(_dt); ;
                control = editSize;
            }
            else
            {
                // Eight rows or fewer use the simple picker; nine or more use the complex one.
                if (_dt.Rows.Count > 8)
                {
                    ItemComplexColSize selectSize = new ItemComplexColSize(_dt);
                    control = selectSize;
                }
                else
                {
                    ItemSimpleColSize selectSize = new ItemSimpleColSize(_dt);
                    control = selectSize;
                }
            }
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                peBody.Controls.Add(control);
            }
            


        }

        private void btn_ok_Click(object sender, EventArgs e)
        {
            // With no hosted picker, OK does nothing and the dialog stays open.
            if (peBody.Controls.Count > 0)
            {
                if (peBody.Controls[0] is ItemSimpleColSize)
                    Result = (peBody.Controls[0] as ItemSimpleColSize).SelectItemColSize;
                else if (peBody.Controls[0] is ItemComplexColSize)
                    Result = (peBody.Controls[0] as ItemComplexColSize).SelectItemColSize;
                else if (peBody.Controls[0] is ItemEditColSize)
                    Result = (peBody.Controls[0] as ItemEditColSize).SelectRowChecked();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btn_close_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Esc and Enter are caught here before the focused child handles them, so Enter inside a
        /// picker confirms the dialog; the key is still passed on to base processing afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 0x100;
            const int WM_SYSKEYDOWN = 0x104;

            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN))
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        btn_close_Click(null, null);
                        break;
                    case Keys.Enter:
                        btn_ok_Click(null, null);
                        break;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Focus goes to the picker so the keyboard works in it at once.
        /// </summary>
        private void SelectItemColorSize_Shown(object sender, EventArgs e)
        {
            if (peBody.Controls.Count > 0)
                peBody.Controls[0].Focus();
        }
    }
}
