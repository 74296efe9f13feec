using System;
using System.Windows.Forms;

namespace km_unionpay_c
{
    static class Program
    {
        /// <summary>
        /// 远帆银联接口服务: starts the hidden form, which writes its handle to kmjxc.ini
        /// (union_handleC) and waits for the till's messages 1026 (pay), 1028 (weigh), 1027 (exit).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Km_UnionOpenForm());
        }
    }
}
