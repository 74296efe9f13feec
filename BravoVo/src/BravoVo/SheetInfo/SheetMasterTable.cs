/*
 * Pairs a control name with its value as plain strings, set through the constructor or the public
 * setters.
 */
namespace BravoVo.SheetInfo
{
    public class SheetMasterTable
    {
        //构建函数
        public SheetMasterTable( string name,string value)
        {
            this.ControlName = name;
            this.ControlValue = value;
        }

        public string ControlName { get; set; }
        public string ControlValue { get; set; }
    }
}
