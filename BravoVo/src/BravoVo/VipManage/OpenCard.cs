using Quanerel.Core;
using DorraVik;
using VelleVel;
using VelleVel.Vip;
using JalnoVo;
using BravoVo.App_Code;
using BravoVo.UserControls.Btn;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PelroTor;

namespace BravoVo.VipManage
{
    /// <summary>
    /// 会员管理“开卡”页：按卡号（手输或读 IC 卡）取服务器上的会员档案，选会员类别、填姓名手机，
    /// 开通后以服务器返回的档案写入本地会员表。
    /// </summary>
    public class OpenCard : UserControl, IVipManageRegisterHotKey, IVipManageChildControlFirstToDo, IVipManageChildControlChooseToDo, IVipManageChildControlConfirmToDo, IVipManageChildControlLeaveToDo, IVipManageChildControlAutoToDo
    {
        private readonly TextBox txtCardNo = new TextBox();
        private readonly ComboBox cbVipCls = new ComboBox();
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtMobile = new TextBox();
        private readonly Label labMsg = new Label();

        public OpenCard()
        {
            this.Size = new Size(800, 430);
            this.BackColor = Color.White;
            Font font = new Font("微软雅黑", 12F);
            string[] titles = { "卡号：", "会员类别：", "姓名：", "手机号：" };
            Control[] inputs = { txtCardNo, cbVipCls, txtName, txtMobile };
            for (int i = 0; i < titles.Length; i++)
            {
                Label lab = new Label { Text = titles[i], Font = font, AutoSize = false, TextAlign = ContentAlignment.MiddleRight, Location = new Point(150, 40 + i * 50), Size = new Size(120, 30) };
                inputs[i].Font = font;
                inputs[i].Location = new Point(280, 40 + i * 50);
                inputs[i].Size = new Size(300, 30);
                this.Controls.Add(lab);
                this.Controls.Add(inputs[i]);
            }
            cbVipCls.DropDownStyle = ComboBoxStyle.DropDownList;
            labMsg.Font = new Font("微软雅黑", 10.5F);
            labMsg.ForeColor = Color.FromArgb(243, 114, 95);
            labMsg.Location = new Point(280, 240);
            labMsg.Size = new Size(400, 60);
            labMsg.Text = "输入卡号回车或按 F2 读IC卡，F1 开卡。";
            this.Controls.Add(labMsg);

            txtCardNo.KeyDown += (s, e) => { if (e.KeyCode == Keys.Return) LoadCard(txtCardNo.Text.Trim()); };
            this.Load += OpenCard_Load;
        }

        private void OpenCard_Load(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = new VipClsBLL().VipClsList(User.posBranchId, "");
                cbVipCls.DisplayMember = "Name";
                cbVipCls.ValueMember = "Id";
                cbVipCls.DataSource = dt;
            }
            catch (Exception ex)
            {
                Share.Log("开卡--读取会员类别失败" + ex.Message, false);
            }
            txtCardNo.Focus();
        }

        private CybeLix.VipMEntity cardVip;

        /// <summary>取服务器上的卡档案；已开通的卡不能再开。</summary>
        private bool LoadCard(string cardNo)
        {
            cardVip = null;
            if (string.IsNullOrEmpty(cardNo))
            {
                MessageHelper.ShowInfo("请输入卡号。");
                txtCardNo.Focus();
                return false;
            }
            try
            {
                CybeLix.VipMEntity vip = new CybeLix.VipClient().GetVipBaseInfo(cardNo, User.loginKey);
                if (vip == null || string.IsNullOrEmpty(vip.Id))
                {
                    MessageHelper.ShowInfo(string.Format("卡号[{0}]不存在。", cardNo));
                    return false;
                }
                if (vip.Status == ((int)VipCardStatus.Normal).ToString())
                {
                    MessageHelper.ShowInfo(string.Format("卡号[{0}]已开卡。", cardNo));
                    return false;
                }
                cardVip = vip;
                txtName.Text = vip.Name;
                txtMobile.Text = vip.Mobile;
                if (!string.IsNullOrEmpty(vip.VipClsId))
                {
                    cbVipCls.SelectedValue = vip.VipClsId;
                }
                labMsg.Text = string.Format("卡号[{0}]可以开卡。", vip.Id);
                txtName.Focus();
                return true;
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("查询卡信息失败：" + ex.Message);
                Share.Log("开卡--查询卡号" + cardNo + "失败" + ex.Message, false);
                return false;
            }
        }

        /// <summary>开卡：有效期按 Vip_VipCard_ValidDate/ValidDay 设置（与制卡相同）。</summary>
        public void Open()
        {
            string cardNo = txtCardNo.Text.Trim();
            if ((cardVip == null || cardVip.Id != cardNo) && !LoadCard(cardNo))
            {
                return;
            }
            string vipClsId = BaseUtil.VarToStr(cbVipCls.SelectedValue);
            if (string.IsNullOrEmpty(vipClsId))
            {
                MessageHelper.ShowInfo("请选择会员类别。");
                return;
            }
            try
            {
                CybeLix.VipMEntity vip = cardVip;
                vip.Name = txtName.Text.Trim();
                vip.Mobile = txtMobile.Text.Trim();
                vip.DutyTime = BaseUtil.VarToDate(_SysSetting.DutyTime);
                vip.VipClsId = vipClsId;
                vip.Status = ((int)VipCardStatus.Normal).ToString();
                vip.OperDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                vip.BeginDate = DateTime.Now.ToString("yyyy-MM-dd");
                vip.BranchId = User.posBranchId;
                string validDateFlag = BufferList.GetSysSettingById("Vip_VipCard_ValidDate").Value;
                string validDay = BufferList.GetSysSettingById("Vip_VipCard_ValidDay").Value;
                vip.EndDate = validDateFlag.Equals("1") ? DateTime.Now.AddDays(BaseUtil.VarToInt(validDay)).ToString("yyyy-MM-dd") : "";

                CybeLix.VipClient client = new CybeLix.VipClient();
                CybeLix.OpenVipCardRequest request = new CybeLix.OpenVipCardRequest();
                request.Vip = vip;
                request.OperId = User.userId;
                request.PosId = User.posId;
                request.loginKey = User.loginKey;
                if (!client.OpenVipCard(request))
                {
                    MessageHelper.ShowInfo(string.Format("卡号[{0}]开卡失败。", vip.Id));
                    Share.Log("开卡--卡号" + vip.Id + "更新服务器数据失败", true);
                    return;
                }
                SaveVipToLocal(client.GetVipBaseInfo(vip.Id, User.loginKey));
                Share.Log("开卡--卡号" + vip.Id + "开卡成功", true);
                MessageHelper.ShowInfo(string.Format("卡号[{0}]开卡成功。", vip.Id));
                ClearData();
            }
            catch (Exception ex)
            {
                MessageHelper.ShowInfo("开卡失败：" + ex.Message);
                Share.Log("开卡失败" + ex.Message, false);
            }
        }

        private void SaveVipToLocal(CybeLix.VipMEntity vip)
        {
            VipBLL bll = new VipBLL();
            Vip m = bll.Load(vip.Id.Trim());
            if (string.IsNullOrEmpty(m.Id))
            {
                m.Id = vip.Id.Trim();
                m.VipClsId = vip.VipClsId;
                m.CardFlag = vip.CardFlag;
                m.Status = vip.Status;
                m.BeginDate = vip.BeginDate;
                m.CardType = vip.CardType;
                m.EndDate = vip.EndDate;
                m.BranchId = vip.BranchId;
                m.VipName = vip.Name;
                m.Mobile = vip.Mobile;
                m.Sex = vip.Sex;
                m.Password = vip.Password;
                m.Deposit = vip.Deposit.ToString();
                m.Birthday = vip.Birthday;
                m.Memo = vip.Memo;
                bll.InsertVip(m);
            }
            else
            {
                bll.UpdateStatus(vip.Id.Trim(), vip.Status);
            }
        }

        private void ClearData()
        {
            cardVip = null;
            txtCardNo.Text = txtName.Text = txtMobile.Text = "";
            labMsg.Text = "";
            txtCardNo.Focus();
        }

        public void ReadICCard()
        {
            try
            {
                ReturnICCard returnCard = ICCardService.ReaderCard(true);
                if (returnCard != null && !string.IsNullOrEmpty(returnCard.Id))
                {
                    txtCardNo.Text = returnCard.Id;
                    LoadCard(returnCard.Id);
                }
            }
            catch (Exception ex)
            {
                if (!ICCardService.IsAuto)
                {
                    MessageHelper.ShowInfo("读取IC卡信息失败:" + ex.Message);
                }
            }
        }

        public bool RegisterHotKey(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.F1:
                    Open();
                    return true;
                case Keys.F2:
                    ReadICCard();
                    return true;
            }
            return false;
        }

        public void FirstToDo()
        {
            txtCardNo.Focus();
        }

        public void HoldButton(BtnTwo btnChoose, BtnTwo btnConfirm, BtnTwo btnCancel)
        {
            btnChoose.Visible = true;
            btnChoose.BtnText = "读卡(F2)";
            btnConfirm.Visible = true;
            btnConfirm.BtnText = "开卡(F1)";
        }

        public void ChooseToDo()
        {
            ReadICCard();
        }

        public void ConfirmToDo()
        {
            Open();
        }

        public void LeaveToDo()
        {
            ClearData();
        }

        public void AutoToDo()
        {
            if (txtCardNo.Text != "")
            {
                return;
            }
            ReadICCard();
        }
    }
}
