/*
 * Holds the callbacks and transaction slots for the insert, delete, update and sync-finished
 * stages of local database work for one BatchEntityService. Callers register start and finish
 * callbacks through the Set*Action methods. SysFinished invokes the sync-finished callback, and
 * ExcuteAddtionAction hands off to the owning service's entity.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace PriroVex
{
    public class LocalDbService
    {
        #region 构造函数


        /// <summary>
        /// Service can only be set here, so each instance stays bound to the service it was created
        /// with.
        /// </summary>
        public LocalDbService(BatchEntityService batchEntityService)
        {
            Service = batchEntityService;          
        }

        #endregion

        #region 属性

        public System.Action OnInsertRunningAction { get; set; }

        public System.Action<int> OnInsertFinishedAction { get; set; }

        public System.Action OnDeleteRunningAction { get; set; }

        public System.Action<int> OnDeleteFinishedAction { get; set; }

        public System.Action OnUpdateRunningAction { get; set; }

        public System.Action<int> OnUpdateFinishedAction { get; set; }

        public System.Action OnSyncFinishedAction { get; set; }

        public BatchEntityService Service { get; private set; }

        public System.Data.IDbTransaction InsertDbTransaction { get; set; }

        public System.Data.IDbTransaction DeleteDbTransaction { get; set; }

        public System.Data.IDbTransaction UpdateDbTransaction { get; set; }

        #endregion

        #region 委托回调

        /// <summary>
        /// Each Set*Action call replaces both stored callbacks of that stage together. Passing null
        /// clears them. A start callback takes no arguments and a finish callback receives an int.
        /// </summary>
        public void SetInsertAction(System.Action onStartAction, System.Action<int> onFinishedAction)
        {
            OnInsertRunningAction = onStartAction;
            OnInsertFinishedAction = onFinishedAction;
        }

        public void SetDeleteAction(System.Action onStartAction, System.Action<int> onFinishedAction)
        {
            OnDeleteRunningAction = onStartAction;
            OnDeleteFinishedAction = onFinishedAction;
        }

        public void SetUpdateAction(System.Action onStartAction,  System.Action<int> onFinishedAction)
        {
            OnUpdateRunningAction = onStartAction;
            OnUpdateFinishedAction = onFinishedAction;
        }

        public void SetSyncFinishedAction(System.Action onFinishedAction)
        {
            OnSyncFinishedAction = onFinishedAction;

        }
        #endregion

        #region Public Methods

        public IList<EntityAgent> InsertListToLocalDB()
        {
            return new List<EntityAgent>();
        }

        public IList<EntityAgent> DeleteListToLocalDB()
        {
            return new List<EntityAgent>();
        }

        public IList<EntityAgent> UpdateListToLocalDB()
        {
            return new List<EntityAgent>();
        }

        public void UpdateLocalDbTransInfo()
        {

        }

       
        /// <summary>
        /// Reads Service.EntityAgent at call time, so whichever entity the service holds at that
        /// moment gets its ExecAdditionAction run.
        /// </summary>
        public void ExcuteAddtionAction()
        {
           Service.EntityAgent.ExecAdditionAction();
        }

        /// <summary>
        /// Does nothing when no sync-finished callback has been registered.
        /// </summary>
        public void SysFinished()
        {
            if (OnSyncFinishedAction != null)
                OnSyncFinishedAction();
        }
        #endregion
    }
}
