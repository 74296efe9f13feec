using System.Data;
using MiraRen;
using JalnoVo;

namespace DorraVik
{
    /// <summary>
    /// 非营业收支逻辑。
    /// </summary>
    public class NonBusinessBLL
    {
        /// <summary>
        /// 字典表中某一类型的选项（OptionId, OptionName），如收支项目 "NonBusinessItem"。
        /// </summary>
        public DataTable GetListByType(string dictType)
        {
            return new ItemDAO().GetDictTableList(dictType);
        }

        /// <summary>
        /// 保存一笔非营业收支流水。
        /// </summary>
        public bool InsertNonBusiness(NonBusinessFlow model)
        {
            return new NonBusinessDao().InsertNonBusiness(model);
        }
    }
}
