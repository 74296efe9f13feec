using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CybeLix;
using Quanerel.Core;
using VelleVel;
using PelroTor;

namespace BravoVo.VipManage
{
    /// <summary>
    /// 有数会员制卡“绑定”：把选中的一张实体卡绑到已有会员上。按手机号查会员（VipClient.GetVipByInputStr），
    /// 再以会员的用户 ID 发卡（VipClient.BatchOpenCard，发卡类型 1）。
    /// </summary>
    public class FrmOpenOldVipCard : Form
    {
        private readonly string cardNo;
        private readonly TextBox txtMobile = new TextBox();
        private readonly Label labVip = new Label();
        private VipMEntity vip;

        public FrmOpenOldVipCard(List<DataRow> selectVipList)
        {
            this.cardNo = selectVipList == null || selectVipList.Count == 0 ? "" : BaseUtil.VarToStr(selectVipList[0]["Id"]).Trim();
            this.Text = "绑定会员";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 200);
            this.Controls.Add(new Label { Text = "卡号：" + this.cardNo, Location = new Point(20, 20), AutoSize = true });
            this.Controls.Add(new Label { Text = "会员手机号：", Location = new Point(20, 60), AutoSize = true });
            this.txtMobile.Location = new Point(110, 56);
            this.txtMobile.Size = new Size(180, 24);
            this.txtMobile.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) { e.SuppressKeyPress = true; this.QueryVip(); } };
            Button btnQuery = new Button { Text = "查询", Location = new Point(300, 55) };
            btnQuery.Click += (s, e) => this.QueryVip();
            this.labVip.Location = new Point(20, 100);
            this.labVip.Size = new Size(380, 24);
            Button btnOk = new Button { Text = "绑定", Location = new Point(220, 150) };
            btnOk.Click += (s, e) => this.Bind();
            Button btnCancel = new Button { Text = "取消", Location = new Point(320, 150), DialogResult = DialogResult.Cancel };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { this.txtMobile, btnQuery, this.labVip, btnOk, btnCancel });
        }

        private void QueryVip()
        {
            this.vip = null;
            this.labVip.Text = "";
            string mobile = this.txtMobile.Text.Trim();
            if (mobile == "")
            {
                MessageHelper.ShowInfo("请输入会员手机号");
                return;
            }
            try
            {
                List<VipMEntity> list = new VipClient().GetVipByInputStr(mobile, VipQueryEnum.Mobile, User.loginKey);
                this.vip = list == null ? null : list.FirstOrDefault();
                this.labVip.Text = this.vip == null ? "没有找到会员" : "会员：" + this.vip.Name + "（" + this.vip.Mobile + "）";
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("查询会员失败：" + ex.Message);
            }
        }

        private void Bind()
        {
            if (string.IsNullOrEmpty(this.cardNo))
            {
                MessageHelper.ShowInfo("请选择要绑定的卡");
                return;
            }
            long userId;
            if (this.vip == null || !long.TryParse(this.vip.UserID, out userId))
            {
                MessageHelper.ShowInfo("请先查询要绑定的会员");
                return;
            }
            try
            {
                bool ok = new VipClient().BatchOpenCard(new YsBatchCard()
                {
                    cardNos = new List<string>() { this.cardNo },
                    status = 2,
                    cardCategoryId = 2,
                    sendCardType = 1,
                    userId = userId,
                    storeId = User.posBranchId,
                    storeName = User.posBranchName,
                    storeType = 1,
                    loginKey = User.loginKey
                });
                if (!ok)
                {
                    MessageHelper.ShowInfo(string.Format("卡号[{0}]绑定失败", this.cardNo));
                    return;
                }
                Share.Log("会员发卡--卡号" + this.cardNo + "绑定会员" + this.vip.Mobile, true);
                MessageHelper.ShowInfo(string.Format("卡号[{0}]绑定成功", this.cardNo));
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("绑定失败：" + ex.Message);
            }
        }
    }
}
