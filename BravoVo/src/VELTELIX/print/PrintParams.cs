/*
 * Holds the layout and cut settings that OtherPrint fills and NecPrint reads. BarcodePath empties
 * and recreates a "barcode" folder under the startup directory and returns its path with a
 * trailing backslash.
 */
namespace VELTELIX.print
{
    public class PrintParams
    {
        /// <summary>
        /// 小票打印纸宽度
        /// </summary>
        public int PanelWidth { get; set; }

        /// <summary>
        /// 一个字符所占的宽度
        /// </summary>
        public int CharWidth { get; set; }

        /// <summary>
        /// 要启动的xml文件名
        /// </summary>
        public string PrintXmlName { get; set; }

        /// <summary>
        /// 是否需要切纸
        /// </summary>
        public bool PrintCut { get; set; }

        /// <summary>
        /// 运行路径下的 barcode 文件夹是否存在,存在先删除后创建
        /// </summary>
        public string BarcodePath()
        {
            var barcodePath = System.Windows.Forms.Application.StartupPath + "\\barcode\\";
            if (System.IO.Directory.Exists(barcodePath))
            {
                // Recursive delete, so all earlier contents are lost before the folder is made
                // again.
                System.IO.Directory.Delete(barcodePath, true);
            }
            System.IO.Directory.CreateDirectory(barcodePath);
            return barcodePath;
        }
    }
}
