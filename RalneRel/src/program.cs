/*
 * Takes the service base address from the first argument and runs the backup, unless another
 * process with the same name is running, in which case it only logs that.
 */
using DorraVik;
using RalneRel.BackFromServer;
using RalneRel.Log;
using JalnoVo;
using System;
using System.Diagnostics;
using System.Linq;

namespace RalneRel
{
    class Program
    {
        static void Main(string[] args)
        {
            CybeLix.ClientGlobal.BaseAddress = args[0];
            string LogPath = System.IO.Path.Combine("Log", "后台数据备份");
            bool IsExistance = false;
            Process[] processArr = Process.GetProcessesByName("RalneRel");
            // The array includes this process, so a count of two means one other instance is
            // already running.
            if (processArr.Count() > 1) //存在已经在运行的实例，不允许运行新的实例 
                IsExistance = true;

            if (!IsExistance)
            {
                BackFromServer.BackFromServer.BackFromServerData(LogPath);
            }
            else
            {
                LogRecorder.AddEventRec("已存在进程RalneRel.exe，继续执行之前的exe", LogPath);
            }
           
        }
    }
}
