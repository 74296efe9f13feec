/*
 * Gets a face-recognition person ID for a member by running a chain of checks and then, only when
 * the FaceType setting is "1", opening the FaceCapture dialog with cloud credentials decrypted
 * from system settings. Each failed check shows a message and returns an empty string. A cancelled
 * dialog, or any FaceType other than "1", also returns an empty string. FaceVipInfo carries the
 * member fields the dialog receives.
 */
using BravoVo.App_Code;
using BravoVo.MenuSetting;
using BravoVo.VipManage;
using System;
using System.Windows.Forms;

namespace BravoVo
{
    /// <summary>
    /// 人脸识别
    /// </summary>
    public static class FaceFactory
    {
        /// <summary>
        /// 返回人脸ID
        /// </summary>
        /// <param name="vip"></param>
        /// <returns></returns>
        public static string GetPersonId(FaceVipInfo vip = null)
        {
            if (!MainMenuForm.isInternet)
            {
                MessageHelper.ShowInfo("断网不能使用人脸识别。");
                return "";
            }
            var face = BufferList.GetSysSettingById("FaceType");
            if (string.IsNullOrEmpty(face.Value))
            {
                MessageHelper.ShowInfo("请先在后台设置人脸识别信息。");
                return "";
            }
            //检查开通日期是否超过2个月
            JalnoVo.SysSetting ss = BufferList.GetSysSettingById("FaceOpenDate");

            // The open date is stored encrypted. Because the comparison is <=, the check fails
            // from the moment two months after that date is reached.
            DateTime Value1 = Quanerel.Core.BaseUtil.VarToDate(StreamUtil.Decrypt(ss.Value, "YOUR_KEY"));
            if (Value1.AddMonths(2) <= DateTime.Now)
            {
                MessageHelper.ShowInfo("试用期已过。");
                return "";
            }

            string FaceCloudUserName = StreamUtil.Decrypt(BufferList.GetSysSettingById("FaceCloudUserName").Value, "YOUR_KEY");
            string FaceCloudPassword = StreamUtil.Decrypt(BufferList.GetSysSettingById("FaceCloudPassword").Value, "YOUR_KEY");
            // The caller's object is changed in place: an empty phone first becomes "NA", then
            // Name is overwritten with the phone value.
            if (vip != null)
            {
                if (string.IsNullOrEmpty(vip.Phone))
                {
                    vip.Phone = "NA";
                }
                vip.Name = vip.Phone;
            }
            string personId = "";
            if (face.Value == "1")
            {
                var form = new FaceCapture(vip, FaceCloudUserName, FaceCloudPassword);
                // When isCanOpen is false the dialog is never shown and the empty ID is returned.
                if (form.isCanOpen)
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        personId = form.Person_uuid;
                    }
                }
            }
            return personId;
        }

    }
    /// <summary>
    /// 会员信息(人脸识别用)
    /// </summary>
    public class FaceVipInfo
    {
        /// <summary>
        /// 手机
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 会员类型
        /// </summary>
        public string VipClsId { get; set; }
        /// <summary>
        /// 门店
        /// </summary>
        public string BranchId { get; set; }
        /// <summary>
        /// 会员的人脸ID
        /// </summary>
        public string FaceId { get; set; }
    }
}
