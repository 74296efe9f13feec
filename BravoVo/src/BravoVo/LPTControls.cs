/*
 * Sends text or raw bytes to the first parallel port through Win32 calls. Open gets a handle from
 * CreateFile and keeps it in iHandle, Write and WriteByByte pass it to WriteFile, and Close or
 * Dispose release it with CloseHandle, so Open has to run first.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BravoVo
{
	/// <summary>
	/// LPTControls 
	/// </summary>
	public class LPTControls : IDisposable
	{
#region 私有变量
		/// <summary>
		/// Handle from CreateFile: 0 until Open runs, -1 after a failed open.
		/// </summary>
		private int iHandle; //打开端口的句柄
#endregion 

#region 结构体
		/// <summary>
		/// Matches the 32-bit Win32 OVERLAPPED layout so WriteFile has a struct to fill; nothing
		/// reads it back.
		/// </summary>
		private struct OVERLAPPED
		{
			private int Internal;
			private int InternalHigh;
			private int Offset;
			private int OffSetHigh;
			private int hEvent;
		}
#endregion

#region 声明DLL函数
		[DllImport("kernel32.dll", EntryPoint="CreateFile")]
		private static extern int CreateFile(
										string lpFileName, 
										uint dwDesiredAccess,
										int dwShareMode,
										int lpSecurityAttributes,
										int dwCreationDisposition,
										int dwFlagsAndAttributes,
										int hTemplateFile
										);

		[DllImport("kernel32.dll", EntryPoint="WriteFile")]
		private static extern bool WriteFile(
										int hFile,
										byte[] lpBuffer,
										int nNumberOfBytesToWriter,
										out int lpNumberOfBytesWriten,
										out OVERLAPPED lpOverLapped
										);

		[DllImport("kernel32.dll", EntryPoint="CloseHandle")]
		private static extern bool CloseHandle(
										int hObject
										);
#endregion

#region 自定义函数
		/// <summary>
		/// 打开PLT1端口
		/// </summary>
		/// <returns></returns>
		public bool Open()
		{
			// GENERIC_WRITE access, share mode 0 for exclusive use, and OPEN_EXISTING (3), so the
			// existing device is opened and no file is created.
			iHandle = CreateFile("lpt1", 0x40000000, 0, 0, 3, 0, 0);
			if (iHandle != -1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// 向日印打印机或串口打印
		/// </summary>
		/// <param name="MyString"></param>
		/// <returns></returns>
		public bool Write(string MyString)
		{
			if (iHandle != 1)
			{
				int retval;
				OVERLAPPED lpOverLapped;
				// Encoding.Default uses the machine's ANSI code page, so the bytes sent depend on
				// its locale.
				byte[] arrayByte=Encoding.Default.GetBytes(MyString);
				return WriteFile(iHandle, arrayByte, arrayByte.Length, out retval, out lpOverLapped);
			}
			else
			{
				throw new System.Exception("端口未打开~。");
			}
		}

		public bool WriteByByte(byte[] mybyte)
		{
			try
			{
				if(iHandle!=1)
				{
					int retval;
					OVERLAPPED lpOverLapped;
					
					return WriteFile(iHandle,mybyte,mybyte.Length,out retval,out lpOverLapped);
				}
				throw new System.Exception("端口未打开~。");
			}
			catch(Exception er)
			{
				// Every failure is rethrown as a plain Exception whose message is "..." followed
				// by the original message.
				throw new Exception("..."+er.Message);
			}
		}
		/// <summary>
		/// 关闭端口
		/// </summary>
		/// <returns></returns>
		public bool Close()
		{
			// iHandle still holds the closed handle afterwards.
			return CloseHandle(iHandle);
		}
#endregion

		#region IDisposable 成员
		/// <summary>
		/// 释放资源
		/// </summary>
		public void Dispose()
		{
			Close();
		}

		#endregion
	}
}
