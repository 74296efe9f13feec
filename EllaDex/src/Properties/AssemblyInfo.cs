using System.Reflection;
using System.Runtime.InteropServices;

// 离线POS按文件说明"EllaDex_<版本>"读取升级工具的版本
[assembly: AssemblyTitle("EllaDex_V10.2022.09.30.01")]
[assembly: AssemblyDescription("离线POS升级工具")]
[assembly: AssemblyProduct("EllaDex")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("10.2022.9.30")]
[assembly: AssemblyFileVersion("10.2022.9.30")]
