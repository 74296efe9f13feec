/*
 * Holds static state for continuous scale weighing, where goods are added one after another: each
 * new total reading is turned into the weight added since the previous reading.
 * SuccessionWeightNewKey switches the Pos_Scale_SuccessionWeight setting on or off, but only when
 * the scale type setting is not "0".
 */
using JalnoVo;
using DorraVik;
using BravoVo.App_Code;

namespace BravoVo.RetailPos
{
    /// <summary>
    /// 连续电子秤称重
    /// </summary>
    public class SuccessionWeight
    {
        /// <summary>
        /// 判断称的类型是否是称连续的，是的话  就初始化一个称子系统设置成称连续
        /// </summary>
        public static bool WeighScale_Type = BufferList.GetSysSettingById("Retail_WeighScale_Type").Value == "0" ? false : true;
        /// <summary>
        /// 连续电子秤称重值累加的变量
        /// </summary>
        public static double SuccessionScaleWeight = 0;
        /// <summary>
        /// 子系统操作设置：连续电子秤称重
        /// </summary>
        public static void SuccessionWeightNewKey(string Key)
        {
            // Only the IsOpenPosWeights key acts. "1" becomes "0", and any other value becomes
            // "1".
            if (Key == "IsOpenPosWeights" && WeighScale_Type)//烟酒市场：子系统 开启卖场电子秤汇总称重
            {
                if (Quanerel.Core.BaseUtil.VarToStr(BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value) != "1")
                {
                    BufferList.UpdateSessting("Pos_Scale_SuccessionWeight", "1", true);
                }
                else
                {
                    BufferList.UpdateSessting("Pos_Scale_SuccessionWeight", "0", true);
                }
            }
        }

        /// <summary>
        /// Stores the latest accepted total reading. It is copied into SuccessionScaleWeight on
        /// each successful call.
        /// </summary>
        public static double SumWeight = 0;

        /// <summary>
        /// 获取当前的称重值
        /// </summary>
        public static double SuccessionWeightGetWeight(double Weight)
        {
            // A reading not greater than the previous total, both rounded to 3 decimals, throws
            // ExceptionInfo. Otherwise the method returns the difference and stores the reading as
            // the new total. For example, a previous total of 1.200 and a reading of 1.850 return
            // about 0.65 and store 1.85, while a reading of 1.200 throws. Nothing in this class
            // resets the total to 0.
            if (Quanerel.Core.BaseUtil.VarToFloat(SuccessionScaleWeight.ToString("f3")) >= Weight)
            {
                throw new ExceptionInfo("请放入商品。");
            }
            SumWeight = Weight;
            Weight = Weight - Quanerel.Core.BaseUtil.VarToFloat(SuccessionScaleWeight.ToString("f3"));
            SuccessionScaleWeight = SumWeight;
            return Weight;
        }
    }
}
