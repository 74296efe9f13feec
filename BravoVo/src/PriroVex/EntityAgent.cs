/*
 * Base classes for agents that wrap one data entity for sync between a local SQLite database and a
 * remote service. The non-generic EntityAgent holds the entity as an object and derives primary
 * key values from it by reflection. It also exposes database commands that derived agents prepare;
 * this class leaves them null. The generic EntityAgent<T> adds a typed Entity view and takes the
 * table code from the entity's type name. Service methods are found by reflection on the type
 * named by ApiClientTypeAttribute, with Code used to build their names. Most other members are
 * virtual hooks with empty or constant defaults.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using JalnoVo;
using PriroVex.Entity;
using System.Data.SQLite;
using CybeLix;
using System.ServiceModel;
using System.ServiceModel.Description;
using MiraRen;
using DorraVik;
using System.Windows.Forms;

namespace PriroVex
{
    /// <summary>
    /// Default sync flags, read by reflection: upload, sync and start-only sync are off; insert,
    /// update, delete and server flag reset are on; no details; basic info entity.
    /// </summary>
    [NeedUpload(false)]
    [NeedDelete(true)]
    [NeedInsert(true)]
    [NeedUpdate(true)]
    [NeedSync(false)]
    [IsBasicInfoEntity(true)]
    [OnlySyncOnStart(false)]
    [ContainDetails(false)]
    [NeedResetFlagOnServer(true)]
    public abstract class EntityAgent<T> : EntityAgent where T : class//: BaseEntity
    {
        /// <summary>
        /// The entity is stored through InnerEntity, so the typed and untyped views always see the
        /// same object.
        /// </summary>
        protected EntityAgent(T entity)
        {
            Entity = entity;
        }

        public override string Code
        {
            get
            {
                // Uses the entity's runtime type, not T: an entity of type GoodsEntity gives the
                // code Goods. Every occurrence of Entity in the name is removed, and a null entity
                // throws.
                return Entity.GetType().Name.Replace("Entity","");
            }
        }

        public T Entity
        {
            get
            {
                // Casts InnerEntity back to T; if a subclass stores an object of another type
                // there, this throws.
                return (T)InnerEntity;
            }
            protected set { InnerEntity = value; }
        }
    }

    public abstract class EntityAgent
    {
        /// <summary>
        /// Cache for PrimaryKeyUnionedFieldValue; it is filled on first read and not refreshed when
        /// the entity changes.
        /// </summary>
        protected string _primaryKeyUnionedFieldValue;
        protected IDbCommand _tempInsertCommand;
        protected IDbCommand _tempDeleteCommand;
        protected IDbCommand _tempDelDetailCmd;
        protected IDbCommand _tempClearCommand;

        /// <summary>
        /// This class never assigns the command fields below; derived agents set them, and the
        /// virtual properties return them.
        /// </summary>
        protected IDbCommand _deleteAllCmd;
        protected IDbCommand _deleteAllDetailCmd;
        protected IDbCommand _insertCommand;
        protected IDbCommand _updateCommand;
        protected IDbCommand _deleteCommand;
        protected List<IDbCommand> _insertDetailsCommands;
        protected List<IDbCommand> _updateDetailsCommands;
        protected List<IDbCommand> _deleteDetailsCommands;
        protected MethodInfo _wcfRetrieveDataMethodInfo;
        protected MethodInfo _wcfUploadDataMethodInfo;
        protected IDbConnection _posDataConn;

        public abstract string Name { get; }

        /// <summary>
        /// 获取数据库表名表名
        /// </summary>
        public abstract string Code { get;}

        public virtual object InnerEntity
        {
            get;
            protected set;
        }

        public abstract string PrimaryKeyFieldCode { get;}

        public virtual bool IsDelete
        {
            get
            {
                return false;
            }
        }

        public virtual string KeyWordValue
        {
            get
            {
                return "";
            }
        }

        public virtual object[] PrimaryKeyFieldValue 
        { 
            get
            {
                var retVal = new List<object>();
                try
                {
                    // PrimaryKeyFieldCode is a comma-separated list of property names:
                    // "SheetNo,ItemNo" yields two values in that order. Names are not trimmed, so
                    // a space after a comma makes the lookup fail.
                    foreach (string code in PrimaryKeyFieldCode.Split(','))
                    {
                        object val = InnerEntity.GetType().GetProperty(code).GetValue(InnerEntity, null);
                        retVal.Add(val);
                    }
                }
                catch (Exception ex)
                {
                    // A missing property makes GetProperty return null, and the next call then
                    // throws. The error is logged and the values gathered so far are returned, so
                    // the array can be shorter than the key list.
                    LogRecorder.AddExceptionRec(GetType().Name,
                        "PrimaryKeyFieldValue属性.get",
                        PrimaryKeyFieldCode,
                        String.Format("类型{0}中未找到主键{1}的主键属性", InnerEntity.GetType().Name, PrimaryKeyFieldCode),
                        ex
                        );

                }
                return retVal.ToArray();
            }
        }

        public virtual string PrimaryKeyUnionedFieldValue
        {
            get
            {
                // An empty result is computed again on every read. Example: the key values "S01"
                // and 3 become "S01,3" once the trailing comma is trimmed. A null key value throws
                // in ToString.
                if (string.IsNullOrEmpty(_primaryKeyUnionedFieldValue))
                {
                    _primaryKeyUnionedFieldValue = "";
                    PrimaryKeyFieldValue.ToList().ForEach(t => { _primaryKeyUnionedFieldValue += t.ToString() + ","; });
                    _primaryKeyUnionedFieldValue = _primaryKeyUnionedFieldValue.TrimEnd(',');
                }
                return _primaryKeyUnionedFieldValue;
            }
        }

        public abstract string PrimaryKeyDbCode { get;}

        public virtual IDbCommand TempInsertCommand 
        {
            get
            {
                return _tempInsertCommand;
            }
        }

        public virtual IDbCommand TempDeleteCommand
        {
            get
            {
                return _tempDeleteCommand;
            }
        }

        public virtual IDbCommand TempDelDetailCmd
        {
            get
            {
                return _tempDelDetailCmd;
            }
        }

        public virtual IDbCommand TempClearCommand
        {
            get
            {
                // Built on first use against PosDataConn; if that connection is not a
                // SQLiteConnection, the command gets a null connection.
                if (_tempClearCommand == null)
                {
                    _tempClearCommand = new SQLiteCommand(PosDataConn as SQLiteConnection);
                    _tempClearCommand.CommandText = "delete from Temp_Deleted ";
                }
                return _tempClearCommand;
            }
        }

        /// <summary>
        /// 非明细类型的实体可以为null
        /// </summary>
        public virtual IDbCommand DeleteAllCmd
        {
            get
            {
                return _deleteAllCmd;
            }
        }
        
        
        /// <summary>
        /// 非明细类型的实体可以为null
        /// </summary>
        public virtual IDbCommand DeleteAllDetailCmd 
        {
            get
            {
                return _deleteAllDetailCmd;
            }
        }

        /// <summary>
        /// 非批量数据处理实体可能为null
        /// </summary>
        public virtual IDbCommand InsertCommand
        {
            get
            {
                return _insertCommand;
            }
        }

        /// <summary>
        /// 非批量数据处理实体可能为null
        /// </summary>
        public virtual IDbCommand UpdateCommand
        {
            get
            {
                return _updateCommand;
            }
        }

        /// <summary>
        /// 非批量数据处理实体可能为null
        /// </summary>
        public virtual IDbCommand DeleteCommand
        {
            get
            {
                return _deleteCommand;
            }
        }

        public virtual List<IDbCommand> InsertDetailsCommands
        {
            get
            {
                return _insertDetailsCommands;
            }
        }

        public virtual List<IDbCommand> UpdateDetailsCommands
        {
            get
            {
                return _updateDetailsCommands;
            }
        }

        public virtual List<IDbCommand> DeleteDetailsCommands
        {
            get
            {
                return _deleteDetailsCommands;
            }
        }

        public virtual MethodInfo WcfRetrieveDataMethodInfo 
        { 
            get
            {
                if (_wcfRetrieveDataMethodInfo == null)
                {
                    // Tries Get{Code}EntityList first, then Get{Code}Entity: for Code Goods that
                    // is GetGoodsEntityList, then GetGoodsEntity. The method found is returned but
                    // not stored in the field, so the lookup repeats on every read unless a
                    // derived agent sets the field.
                    var apiClientType = this.GetAttr<ApiClientTypeAttribute>().ApiClientType;
                    var getList = apiClientType.GetMethod("Get" + this.Code + "EntityList");
                    if (getList != null)
                        return getList;
                    else
                    {
                        var getEntity = apiClientType.GetMethod("Get" + this.Code + "Entity");
                        if (getEntity!=null)
                            return getEntity;
                        else
                            throw new NotSupportedException(string.Format("IShopWCFService成员中未找到获取类型{0}列表的方法", Code));                    
                    }
                }
                else
                {
                    return _wcfRetrieveDataMethodInfo;
                }
            }
        }

        public virtual MethodInfo WcfUploadDataMethodInfo 
        {
            get
            {
                if (_wcfRetrieveDataMethodInfo == null)
                {
                    var apiClientType = this.GetAttr<ApiClientTypeAttribute>().ApiClientType;
                    // The upload method name follows Insert{Code}Entity, e.g. InsertGoodsEntity
                    // for Code Goods.
                    var getEntity = apiClientType.GetMethod("Insert" + this.Code + "Entity");
                    if (getEntity != null)
                        return getEntity;
                    else
                        throw new NotSupportedException(string.Format("IShopWCFService成员中未找到获取类型{0}列表的方法", Code));
                }
                else
                {
                    return _wcfRetrieveDataMethodInfo;
                }
            }
        }

        /// <summary>
        /// 一般在同步时调用，删除本地过期数据
        /// </summary>
        public virtual void ClearExpiredData()
        {
        }

        public IDbConnection PosDataConn
        {
            get 
            {
                // Taken from ConnectionManager on first use and kept for the life of this agent.
                if (_posDataConn == null)
                    _posDataConn = ConnectionManager.GetConn();
                return _posDataConn;
            }
        }

        public virtual void AddLogRec(string source, string method, string parms, string message, Exception ex)
        {
            // GetProperty receives the whole PrimaryKeyFieldCode string, so a composite key such
            // as "A,B" matches no property, and the method throws instead of logging.
            if (this.InnerEntity.GetType().GetProperty(PrimaryKeyFieldCode) == null)
                throw new NotSupportedException("主键属性未找到", ex);

            LogRecorder.AddExceptionRec(
                source,
                method,
                parms,
                message,
                ex
                );
        }


        /// <summary>
        /// 同步数据后设置已经上传的数据的状态
        /// </summary>
        /// <param name="data"></param>
        public virtual void SyncUploadEntityListFlag(object data)
        {
        }

        /// <summary>
        /// 获取需要上传的实体列表
        /// </summary>
        public virtual IList<EntityAgent> GetToUploadEntityList()
        {
            // The default is an empty list, so ServerDbGetUpLoad finds nothing to upload for
            // agents that do not override this.
            return new List<EntityAgent>();
        }

        public virtual void ResetUploadTransFlag()
        {
        }

        /// <summary>
        /// 执行同步完成数据要执行的额外操作
        /// </summary>
        public virtual void ExecAdditionAction()
        {

        }

        /// <summary>
        /// 在POS端查看会员基本资料时，如果第一位是数字字符串，则查询记录存在与否还要加上注册标志等于1
        /// 会员的上传条件存储在这个属性中
        /// </summary>
        public virtual bool FullfillTransCond
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 需要通用处理结果，分头表和明细表都要设置导出标志和上传标志
        /// </summary>
        public virtual bool NeedMarkTransFlowId
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Hook that receives how a sync finished; it does nothing by default.
        /// </summary>
        public virtual void OnCompleteSync(OperFinishType finishType)
        {
            return;
        }
    }

}
