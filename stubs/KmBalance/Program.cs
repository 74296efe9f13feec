// Stand-in for km_balance.exe, the vendor's tool that sends the fresh items to the store's scales (a
// device's program, not in the tree). 生鲜传称 (SendScaleForm) writes balance.txt beside it and starts it
// with "BLD:POS": it reads that file and sends nothing, as no scale is reached here.
using System;
using System.IO;
using System.Text;

namespace km_balance
{
    static class Program
    {
        static int Main(string[] args)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "balance.txt");
            if (!File.Exists(file))
            {
                Console.Error.WriteLine("km_balance: no balance.txt");
                return 1;
            }
            string[] rows = File.ReadAllLines(file, Encoding.GetEncoding("gb2312"));
            Console.WriteLine("km_balance {0}: {1} items read from balance.txt, sent to no scale", string.Join(" ", args), rows.Length);
            return 0;
        }
    }
}
