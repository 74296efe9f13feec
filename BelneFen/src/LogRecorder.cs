/*
 * Appends formatted exception and event entries to one text file per day in a Log folder under the
 * application base directory. Both writers share a single static lock, create the folder on demand
 * and open the day's file for writing, seeking to its end. Any failure inside them is swallowed,
 * so logging never throws to the caller.
 */
using System;
using System.IO;

using Quanerel.Core;

using TellaVan.Model;


namespace BelneFen {
	/// <summary>
	/// 将数据与日志写入系统本地文件
	/// </summary>
	public class LogRecorder {
		/// <summary>
		/// The private constructor leaves only the static members usable.
		/// </summary>
		private LogRecorder() {}

		/// <summary>数据存储目录</summary>
		private static string LogDir=Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

		/// <summary>锁定标识</summary>
		public static object _lock=new object();


		/// <summary>
		/// 记录系统备忘录
		/// </summary>
		/// <param name="source">源</param>
		/// <param name="method">方法</param>
		/// <param name="parms">参数</param>
		/// <param name="message">消息</param>
		public static void AddExceptionRec(string source,string method,string parms,string message,Exception ex) {
			// The whole write sits inside a try with an empty catch, so a locked file, a missing
			// permission or a null ex drops the entry silently.
			try {
				lock(_lock) {
					EnsureLogDirExist();
					string logFileUri=RetrieveTodaysLogFileName();
					// OpenOrCreate does not truncate, and the seek to End then makes each write an
					// append.
					using(FileStream f=new FileStream(logFileUri,FileMode.OpenOrCreate,FileAccess.Write)) {
						f.Seek(0,SeekOrigin.End);
						using(StreamWriter writer=new StreamWriter(f)) {
							// Timestamps here have second precision, while AddEventRec also writes
							// milliseconds.
							writer.WriteLine(string.Format("************************{0}************************",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
							writer.WriteLine(string.Format("错误描述: {0}",message));
							writer.WriteLine(string.Format("错 误 源: {0}",source));
							writer.WriteLine(string.Format("错误方法: {0}",method));
							writer.WriteLine(string.Format("参    数: {0}",parms));
							// Only the first inner exception's message is added, joined to the
							// outer message with no separator.
							writer.WriteLine(string.Format("错误消息: {0}",ex.Message+(ex.InnerException==null ? "" : ex.InnerException.Message)));
							writer.WriteLine(string.Format("调用堆栈: {0}",ex.StackTrace));
							writer.WriteLine(string.Format("************************{0}************************",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
							writer.WriteLine(string.Empty);
							writer.Flush();
							f.Flush();
						}
					}
				}
			} catch {}
		}


		/// <summary>
		/// 记录库数据操作日志
		/// </summary>
		/// <param name="source"></param>
		/// <param name="message"></param>
		public static void AddEventRec(string source,string message) {
			try {
				lock(_lock) {
					EnsureLogDirExist();
					string logFileUri=RetrieveTodaysLogFileName();
					using(FileStream f=new FileStream(logFileUri,FileMode.OpenOrCreate,FileAccess.Write)) {
						f.Seek(0,SeekOrigin.End);
						using(StreamWriter writer=new StreamWriter(f)) {
							writer.WriteLine(string.Format("************************{0}************************",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
							writer.WriteLine(string.Format("消息描述: {0}",message));
							writer.WriteLine(string.Format("消 息 源: {0}",source));
							writer.WriteLine(string.Format("************************{0}************************",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff")));
							writer.WriteLine(string.Empty);
							writer.Flush();
							f.Flush();
						}
					}
				}
			} catch {}
		}


		#region - 提升库、重用组件库所需的工具方法 -

		/// <summary>
		/// 获取今日日志文件的名称
		/// </summary>
		/// <returns></returns>
		public static string RetrieveTodaysLogFileName() {
			// The date is read on each call, so writes after midnight go to a new file, for
			// example log20240102.txt.
			return Path.Combine(LogDir,"log"+DateTime.Now.ToString("yyyyMMdd")+".txt");
		}

		/// <summary>
		/// 确保日志目录存在 如果不存在则创建一个日志文件目录
		/// </summary>
		private static void EnsureLogDirExist() {
			if(!Directory.Exists(LogDir))
				Directory.CreateDirectory(LogDir);
		}
		
		#endregion

	}
}
