/*
 * Links one EntityAgent to a ServerDbService and turns the service's download, upload and
 * sync-finished callbacks into .NET events that carry EntityEventArgs. StartSync drives a sync.
 * When ServerHasRecordsToDownload is set, it uploads local records, then downloads, then runs the
 * entity's extra action. Otherwise it clears the skip by setting the flag back to true and reports
 * that the data is already up to date. Any failure is reported through SyncFinished as PART_FINISH
 * and then rethrown. NotUploadRecs is loaded on first read and cached, and the upload-finished
 * message takes its counts from that list.
 */
using System;
using System.Collections.Generic;
namespace PriroVex
{
    public class BatchEntityService
    {
        EntityAgent _entityAgent;
        public EntityAgent EntityAgent
        {
            get { return _entityAgent; }
            set { _entityAgent = value; }
        }
        /// <summary>
        /// EntityAgent is assigned before the callbacks are wired. The callbacks read
        /// EntityAgent.Name and NotUploadRecs only when they fire, so if EntityAgent is replaced
        /// later, the new name shows up in events.
        /// </summary>
        public BatchEntityService(EntityAgent entityAgent)
        {
            this.EntityAgent = entityAgent;
            InitServiceAgent();
        }

        void InitServiceAgent()
        {
            ServerDbServiceAgent = new ServerDbService(this);
            
            ServerDbServiceAgent.SetDownloadAction((name, operType, operPrgType, operFinishType, message) => 
            {
                OnDownload(name, operType, operPrgType, operFinishType, message);
            });
           
                // The finished message counts successes against the cached NotUploadRecs list. For
                // example, 10 records with failCount 2 give "(成功:8/10)". With 0 records the suffix
                // is empty. The finish type comes from Translator.GetFinishType with the same two
                // numbers.
                ServerDbServiceAgent.SetUploadAction(msg =>
                {
                    OnUploadStartRunning(EntityAgent.Name, OperType.UPLOAD_TO_SERVER, OperProgressType.IN_PROGRESS, OperFinishType.IS_RUNNING, msg);
                },
                              failCount =>
                              {
                                  OnUploadRunningFinished(EntityAgent.Name, OperType.UPLOAD_TO_SERVER, OperProgressType.FINISHED,
                                        Translator.GetFinishType(failCount, NotUploadRecs.Count),
                                      string.Format("【上传】本地新增的记录行{0}", NotUploadRecs.Count == 0 ? "" : string.Format("(成功:{0}/{1})", NotUploadRecs.Count - failCount, NotUploadRecs.Count)));
                              });
            
            // Each finish type gets its own summary text. Only ALREADY_LATEST also fills
            // detailMessage. Any other finish type leaves both strings empty. The event always
            // goes out with OperType.ALL_FINISH.
            ServerDbServiceAgent.SetSyncFinishedAction((operFinishType, totalCount) => 
            {
                    string message = "";
                    string detailMessage = "";
                    if (operFinishType == OperFinishType.ALREADY_LATEST)
                        message = detailMessage = "同步成功，没有需要更新的记录";
                    else if(operFinishType == OperFinishType.ALL_FINISH)
                        message = string.Format("同步成功，更新记录数:{0}", totalCount);
                    else if(operFinishType == OperFinishType.PART_FINISH)
                        message = "同步出现异常";
                    OnSyncFinished(EntityAgent.Name, OperType.ALL_FINISH, OperProgressType.FINISHED, operFinishType, message, detailMessage);
            });
        }

        public event EventHandler<EntityEventArgs> Download;
        public event EventHandler<EntityEventArgs> UploadStartRunning;
        public event EventHandler<EntityEventArgs> UploadRunningFinished;
        public event EventHandler<EntityEventArgs> SyncFinished;
        public event AbortedHandler Aborted;

        protected void OnDownload(string entityName,
                                  OperType operType,
                                  OperProgressType progressType,
                                  OperFinishType finishType,
                                  string message = "")
        {
            // Raises the event only when a handler is subscribed. The sender is this service. The
            // three On* methods below follow the same pattern.
            if (Download != null)
                Download(this, new EntityEventArgs(entityName, operType, progressType, finishType, message));
        }

        protected void OnUploadStartRunning(string entityName,
                                   OperType operType,
                                   OperProgressType progressType,
                                   OperFinishType finishType,
                                   string message = "")
        {
            if (UploadStartRunning != null)
                UploadStartRunning(this, new EntityEventArgs(entityName, operType, progressType, finishType, message));
        }

        protected void OnUploadRunningFinished(string entityName,
                                  OperType operType,
                                  OperProgressType progressType,
                                  OperFinishType finishType,
                                  string message = "")
        {
            if (UploadRunningFinished != null)
                UploadRunningFinished(this, new EntityEventArgs(entityName, operType, progressType, finishType, message));
        }

        protected void OnSyncFinished(string entityName,
                                  OperType operType,
                                  OperProgressType progressType,
                                  OperFinishType finishType,
                                  string message = "", 
                                  string detailMessage="")
        {
            if (SyncFinished != null)
                SyncFinished(this, new EntityEventArgs(entityName, operType, progressType, finishType, message, detailMessage));
        }

        protected void OnAborted(string message)
        {
            if (Aborted != null)
                Aborted(message);
        }

        /// <summary>
        /// IsLoginSync only matters in the skip branch, where it suppresses the already-up-to-date
        /// event.
        /// </summary>
        public void StartSync(bool IsLoginSync=false)
        {
            try
            {
            if (ServerHasRecordsToDownload)
            {
               
                    // When UploadData returns false, the sync stops before the download. The error
                    // is reported through SyncFinished and then propagates to the caller.
                    if (!ServerDbServiceAgent.UploadData())
                    {
                        try
                        {
                            throw new NotImplementedException("存在重复产生的流水单号");
                        }
                        catch (Exception ex)
                        {
                            DetectWcfException(ex);
                            throw ex;
                        }
                    }
                        // The download runs only after a successful upload, and the entity's extra
                        // action runs after the download.
                        ServerDbServiceAgent.DownLoadData();
                         ExcuteAddtionAction();
            }
            else
            {
                // Setting the flag back to true means that a false value skips exactly one sync
                // cycle, and the next call does a full upload and download.
                ServerHasRecordsToDownload = true;
                if(!IsLoginSync)
                     OnSyncFinished(EntityAgent.Name, OperType.ALL_FINISH, OperProgressType.FINISHED,
                              OperFinishType.ALREADY_LATEST, "同步成功，没有需要更新的记录", "同步成功，没有需要更新的记录");
            }
            }
            catch (Exception ex)
            {
                DetectWcfException(ex);
                throw ex;
            }
        }

        protected void ExcuteAddtionAction()
        {
            ServerDbServiceAgent.ExcuteAddtionAction();
        }

        /// <summary>
        /// This is the public way to set LoadFlowId, since its setter is protected.
        /// </summary>
        public void SetLoadFlowId(int flowId)
        {
            LoadFlowId = flowId;
        }


        /// <summary>
        /// A message containing the thread-abort text is dropped without raising an event. Any
        /// other error is reduced by ExceptionAnalyst.Simplify into the detail message of a
        /// PART_FINISH event.
        /// </summary>
        public void DetectWcfException(Exception ex)
        {
            string  message = Util.ExceptionAnalyst.RetrieveWrapperErrMsg(ex);
            if (message.Contains("正在中止线程"))
            {
                return;
            }
            string detailMessage = Util.ExceptionAnalyst.Simplify(message);
            OnSyncFinished(EntityAgent.Name, OperType.ALL_FINISH, OperProgressType.FINISHED,
                                 OperFinishType.PART_FINISH, "同步出现异常", detailMessage);
        }

        public override string ToString()
        {
            return string.Format("Code:{0}; LoadFlowId:{1}; ServerHasRecordsToDownload:{2}", EntityAgent.Code, LoadFlowId, ServerHasRecordsToDownload);
        }

        public bool ServerHasRecordsToDownload { get;set; }

        /// <summary>
        /// On first read the list starts empty and is filled from GetToUploadEntityList only when
        /// the entity's NeedUploadAttribute has NeedUpload set. Later reads return the same cached
        /// list. Setting it to null makes the next read load it again.
        /// </summary>
        public IList<EntityAgent> NotUploadRecs
        {
            get
            {
                if (_notUploadRecs == null)
                {
                    _notUploadRecs = new List<EntityAgent>();

                    if(EntityAgent.GetAttr<NeedUploadAttribute>().NeedUpload)
                        _notUploadRecs = EntityAgent.GetToUploadEntityList();
                }
                return _notUploadRecs;
            }
            set
            {
                _notUploadRecs = value;
            }
        }

        IList<EntityAgent> _notUploadRecs;

        public int LoadFlowId { get; protected set; }

        public static int ThreadSleepTimeSpan { get { return 100; } }

        public delegate void AbortedHandler(string message);

        public int MaxFlowIdFromServer { get; set; }

        public ServerDbService ServerDbServiceAgent { get; set; }
    }
}
