/*
 * Holds the SN record, the client server facts and the list of authorised software together, so
 * they can be passed to DataService as one object; all three are plain settable properties with no
 * checks.
 */
using System.Collections.Generic;

using TellaVan.Model;


namespace BelneFen {
	/// <summary>
	/// 给DataService用的包装类
	/// </summary>
	internal class DbAuthWrapper {

		private SysSN _sysSN;

		/// <summary>
		/// SN信息
		/// </summary>
		public SysSN SN {
			get { return this._sysSN; }
			set { this._sysSN=value; }
		}


		private DbSrvInfo _dbSrvInfo;

		/// <summary>
		/// 客户系统数据库服务器信息
		/// </summary>
		public DbSrvInfo SrvInfo {
			get { return this._dbSrvInfo; }
			set { this._dbSrvInfo=value; }
		}


		private List<SysSoftWareAuth> _sysSoftwareAuthList;

		/// <summary>
		/// 客户系统已授权的软件列表
		/// </summary>
		public List<SysSoftWareAuth> SoftWareAuthList {
			get { return this._sysSoftwareAuthList; }
			set { this._sysSoftwareAuthList=value; }
		}
	}
}
