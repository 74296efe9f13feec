/*
 * Runs one synchronization pass between the local point-of-sale data and the server. The caller
 * constructs the engine with a mode key and calls StartSync or StartSyncPos. The key is 1 for
 * login, 2 for manual, 3 for automatic and 4 for one named content. SetupResource checks
 * NetworkTool's code, and SetServiceReady then builds the BatchEntityService list, seeds each
 * service's load flow id from TransTypeCache and runs the services in list order. CompleteSync
 * then runs the upload step, resets and reloads buffers and tells the UI. UI callbacks either
 * check MessageNotify for null or are wired only in UI-thread mode, where the constructor assigns
 * MessageNotify.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BravoVo;
using BravoVo.App_Code;
using MiraRen;
using PriroVex.Entity;
using PriroVex.Util;
using PelroTor;

namespace PriroVex.Service
{
    public class SyncEngine
    {
        /// <summary>
        /// 前台主控件
        /// </summary>
        public IMessageNotify MessageNotify { get; set; }
        /// <summary>
        /// 登录同步窗体
        /// </summary>
        public LoginSync loginSync;

        /// <summary>
        /// 是否需要传输基础信息
        /// [1]--登录时
        /// [2]--手动同步时
        /// [3]--自动同步时
        /// </summary>
        public bool NeedTransBasicInfo { get; protected set; }

        /// <summary>
        /// 是否UI线程
        /// </summary>
        private bool _isUIThread;

        /// <summary>
        /// 同步引擎标志
        /// [1]-登录同步 [2]-手动同步 [3]-自动同步 [4]-指定同步
        /// </summary>
        private int SyncEngineKey;

        /// <summary>
        /// 同步传输的内容
        /// </summary>
        private string SyncContent = "";

        /// <summary>
        /// 批同步实体列表
        /// </summary>
        public List<BatchEntityService> BatchServiceList { get; set; }

        #region 构造方法
        /// <summary>
        /// UI调用的构造方法
        /// </summary>
        /// <param name="messageNotify">ui Form</param>
        /// <param name="needTransBasicInfo">决定是否传输基础信息</param>
        /// <param name="isUIThread">是否UI线程</param>
        /// <param name="syncEngineKey">同步引擎标志</param>
        /// <param name="syncContent">同步内容</param>
        public SyncEngine(IMessageNotify messageNotify, bool needTransBasicInfo, bool isUIThread, int syncEngineKey, string syncContent = "")
        {
            // MessageNotify is assigned here only in UI-thread mode, so in other modes it stays
            // unset unless a caller sets the property. SetupSyncThread and AddBatchServiceEvent
            // both dereference it, and both run only when _isUIThread is true.
            this._isUIThread = isUIThread;
            if (isUIThread)
            {
                this.MessageNotify = messageNotify;
                // Must come after MessageNotify is assigned on the line above, because
                // SetupSyncThread subscribes to MessageNotify.OnDisposed.
                SetupSyncThread();
            }
            this.NeedTransBasicInfo = needTransBasicInfo;
            this.SyncEngineKey = syncEngineKey;
            this.SyncContent = syncContent;
        }

        /// <summary>
        /// Attaches a handler that logs a program-exit line with this engine's type name when the
        /// UI notifier is disposed.
        /// </summary>
        private void SetupSyncThread()
        {
            // The lambda captures this, so the notifier keeps a reference to the engine for as
            // long as the subscription lasts.
            MessageNotify.OnDisposed += (o, args) =>
            {
                Share.Log("退出程序" + this.GetType().Name, true);
            };
        }
        #endregion

        #region 从服务器批量下载实体

        /// <summary>
        /// 执行批量同步操作
        /// </summary>
        /// <returns></returns>
        public void StartSync()
        {
            // The begin and end banners depend only on SyncEngineKey. Any key outside 1 to 4, such
            // as 0, leaves both as empty strings, and those empty strings are what gets logged.
            string beginStr = "";
            string endStr = "";
            if (SyncEngineKey == 1)
            {
                beginStr = "-------------------------【登录同步开始】-------------------------";
                endStr = "-------------------------【登录同步结束】-------------------------";
            }
            else if (SyncEngineKey == 2)
            {
                beginStr = "-------------------------【手动同步开始】-------------------------";
                endStr = "-------------------------【手动同步结束】-------------------------";
            }
            else if (SyncEngineKey == 3)
            {
                beginStr = "-------------------------【自动同步开始】-------------------------";
                endStr = "-------------------------【自动同步结束】-------------------------";
            }
            else if (SyncEngineKey == 4)
            {
                beginStr = "-------------------------【指定同步开始】-------------------------";
                endStr = "-------------------------【指定同步结束】-------------------------";
            }
            Share.Log(beginStr, true);
            // The finally block clears GlobalAsset.IsRunningSync and logs the end banner in every
            // case. That covers SetupResource returning early on a network failure, finishing
            // normally, or throwing, which the catch passes on to the caller.
            try
            {
                SetupResource();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                GlobalAsset.IsRunningSync = false;
                Share.Log(endStr, true);

                // Logs the current BufferList.PriceJiaoRound setting after every run, whatever its
                // outcome.
                Share.Log("商品单价四舍五入到角:" + BufferList.PriceJiaoRound, true);
            }
        }
        /// <summary>
        /// 执行批量同步操作
        /// </summary>
        /// <returns></returns>
        public void StartSyncPos(bool autoErpToPos)
        {
            // Uses the same banner choice as StartSync. The only difference is that autoErpToPos
            // is passed through. When it is true, StartSyncEngine skips CompleteSync, so the
            // caller must run CompleteSync itself.
            string beginStr = "";
            string endStr = "";
            if (SyncEngineKey == 1)
            {
                beginStr = "-------------------------【登录同步开始】-------------------------";
                endStr = "-------------------------【登录同步结束】-------------------------";
            }
            else if (SyncEngineKey == 2)
            {
                beginStr = "-------------------------【手动同步开始】-------------------------";
                endStr = "-------------------------【手动同步结束】-------------------------";
            }
            else if (SyncEngineKey == 3)
            {
                beginStr = "-------------------------【自动同步开始】-------------------------";
                endStr = "-------------------------【自动同步结束】-------------------------";
            }
            else if (SyncEngineKey == 4)
            {
                beginStr = "-------------------------【指定同步开始】-------------------------";
                endStr = "-------------------------【指定同步结束】-------------------------";
            }
            Share.Log(beginStr,true);
            try
            {
                // With no argument, SetupResource defaults autoErpToPos to false, which is what
                // StartSync relies on.
                SetupResource(autoErpToPos);
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                GlobalAsset.IsRunningSync = false;
                Share.Log(endStr,true);
                Share.Log("商品单价四舍五入到角:" + BufferList.PriceJiaoRound, true);
            }
        }

        /// <summary>
        /// Runs one pass in a fixed order: connectivity check, batch entity sync, the EVTATIX item
        /// push, the AI authorization refresh, the AI item cache reload, and then the mode-specific
        /// extras. Returning early on a network failure skips every later step, including
        /// CompleteSync.
        /// </summary>
        private void SetupResource(bool autoErpToPos = false)
        {
            WriteLogMessage("开始检查网络连接");
            //连接监测
            if (NetworkTool.Instance().InternetCode == "-1")
            {
                // According to the log messages below, code "-1" is treated as the backend service
                // being unreachable and "0" as the database being unreachable. Any other code lets
                // the sync go on.
                if (MessageNotify != null) MessageNotify.OnWcfUnAvaliable();
                WriteLogMessage("不能访问后台服务器，请检查WCF配置");
                return;
            }
            else if (NetworkTool.Instance().InternetCode == "0")
            {
                if (MessageNotify != null) MessageNotify.OnSqlUnAvaliable();
                WriteLogMessage("不能连访问数据库，请检查数据库配置");
                return;
            }
            // OnStartSync fires only after both connectivity checks pass, so the UI never sees a
            // start without the batch sync following it.
            if (MessageNotify != null) MessageNotify.OnStartSync();
            //组织数据服务对象
            WriteLogMessage("网络连接正常并开始同步数据");
            // Any exception inside SetServiceReady is caught and logged there, so the steps below
            // still run after a failed batch sync.
            SetServiceReady(autoErpToPos);
            // ItemToEVTATIX is skipped only for key 0. Every key from 1 to 4 runs it.
            if (this.SyncEngineKey != 0)
            {
                this.ItemToEVTATIX();
            }
            this.UpdateAiAuth();
            //更新缓存
            BufferList.LoadAIItemData();
            // This is a substring test on "2,3", so key 2 or 3 passes and keys 1 and 4 do not. The
            // card properties are fetched only when User.Retail_OpenYs is also true.
            if ("2,3".Contains(SyncEngineKey.ToString())&&User.Retail_OpenYs)
            {
                Share.Log("获取有数卡权益", true);
                BravoVo.YSOrderYsApiHelper.YsApiHelper.GetCardProperties();
                Share.Log("获取有数卡权益完成", true);
            }
            // Same substring test, so only keys 1 and 2 pass. The YouYou AI item and picture steps
            // also need a non-empty YouYouSetting.IP.
            if ("1,2".Contains(SyncEngineKey.ToString()))
            {
                if (!string.IsNullOrEmpty(YouYouSetting.IP))
                {
                    YouYouAIUtil.ItemToYouYouAi();
                    YouYouAIUtil.SaveAIPic();
                }
            }
        }

        /// <summary>
        /// Clears the transaction-type cache, rebuilds and arms the service list, shows the running
        /// items and runs them. Exceptions are logged. In UI mode the message is also shown and
        /// CompleteSync still runs. In non-UI mode the exception is only logged, so StartSync's
        /// catch never sees it.
        /// </summary>
        public void SetServiceReady(bool autoErpToPos = false)
        {
            try
            {
                //清除缓存【事务类型】
                if (TransTypeCache.Cache != null)
                {
                    // The cache is cleared before EnsureBatchServiceList, and
                    // SetBatchServiceTransDate then reads TransTypeCache.Cache for each entity's
                    // stored max flow id.
                    TransTypeCache.Cache.Clear();
                }
                // Setting the list to null makes EnsureBatchServiceList build new service objects
                // and attach fresh event handlers on every run, rather than reusing the previous
                // run's services.
                BatchServiceList = null;
                EnsureBatchServiceList();
                if (MessageNotify != null)
                {
                    MessageNotify.OnInitRunningItems();//显示所有运行实体
                }
                StartSyncEngine(autoErpToPos);
            }
            catch (Exception e)
            {
                LogRecorder.AddExceptionRec(
                    this.GetType().Name,
                    "StartSyncEngine",
                    "",
                    "同步过程出现异常",
                    e,
                    ""
                );
                if (_isUIThread)
                {
                    MessageHelper.ShowInfo(e.Message);
                    // In UI mode the post-sync reloads and the OnSyncCompleted notification still
                    // happen after a failure.
                    CompleteSync();
                }
            }
        }

        #endregion

        #region 批量服务相关方法

        /// <summary>
        /// 如果为null则包装批同步服务代理，同时记录其最大流水
        /// </summary>
        private void EnsureBatchServiceList()
        {
            // Builds the list when it is null, then marks for each service whether the server has
            // anything newer than its LoadFlowId. For example, LoadFlowId 120 against a server
            // maximum of 150 gives true, and 120 against 120 gives false. A LoadFlowId of 0 or -1,
            // or a code missing from the dictionary, leaves the flag true.
            if (BatchServiceList == null)
            {
                SetupBatchServiceList();
                AddBatchServiceEvent();

            }
            var client = new CybeLix.SysClient();
            // A new Guid is sent with each request for the per-entity maximum flow ids.
            string readId = Guid.NewGuid().ToString();
            Dictionary<string, int> dictEntityMaxFlowIds = new Dictionary<string, int>();
            //网络不好，造成连接不上，同样要执行同步过程，只是此时没有服务器上数据需要下载和上传
            if (BravoVo.MenuSetting.MainMenuForm.isInternet)
            {
                // Offline, the dictionary stays empty, so every service keeps
                // ServerHasRecordsToDownload true and still runs.
                dictEntityMaxFlowIds = client.GetEntityListMaxFlowIds(readId, User.posBranchId);
            }
            BatchServiceList.ForEach(t =>
            {
                t.ServerHasRecordsToDownload = true;
                if (t.LoadFlowId > 0 && dictEntityMaxFlowIds.ContainsKey(t.EntityAgent.Code))
                {
                    t.ServerHasRecordsToDownload = dictEntityMaxFlowIds[t.EntityAgent.Code] > t.LoadFlowId;
                }
            });
        }

        /// <summary>
        /// Forwards a service's progress event unchanged to the UI. It is subscribed only in
        /// UI-thread mode.
        /// </summary>
        private void batchService_EventNotify(object sender, EntityEventArgs e)
        {
            MessageNotify.OnEntityEventNotify(sender, e);
        }

        /// <summary>
        /// 设置批同步实体列表
        /// </summary>
        /// <returns></returns>
        private void SetupBatchServiceList()
        {
            #region 获取批量实体
            // The order in which services are added here is the order StartSyncEngine runs them.
            // For key 4, each SyncContent value adds its own agents. A value that matches nothing
            // leaves the list empty, and then StartSyncEngine does nothing and CompleteSync is not
            // called.
            BatchServiceList = new List<BatchEntityService>();
            
            if (SyncEngineKey == 4)
            {
                if (SyncContent == "GetItem")
                {
                    BatchEntityService entity = new BatchEntityService(new ItemEntityAgent(new CybeLix.ItemEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "InsertRetailEntity")
                {
                    BatchEntityService entity = new BatchEntityService(new RetailEntityAgent(new CybeLix.RetailEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "GetBranchItem")
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBranchEntityAgent(new CybeLix.ItemBranchEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "InsertEvtatixRetailEntity")
                {
                    BatchEntityService entity = new BatchEntityService(new EvtatixRetailEntityAgent(new CybeLix.EvtatixRetailEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "InsertNonBusinessFlowEntity")
                {
                    BatchEntityService entity = new BatchEntityService(new NonBusinessFlowEntityAgent(new NonBusinessFlowEntity()));
                    SetBatchServiceTransDate(entity);
                }
                // The two order entities for the Retail_OpenYs mode are added only when
                // User.Retail_OpenYs is true.
                if (User.Retail_OpenYs)
                {
                    if (SyncContent == "YSUploadOrderEntity")
                    {
                        BatchEntityService entity = new BatchEntityService(new BravoVo.Trans.Entity.YSUploadOrderEntityAgent(new CybeLix.YSUploadOrderRequst()));
                        SetBatchServiceTransDate(entity);
                    }
                    if (SyncContent == "InsertYSReturnOrderEntity")
                    {
                        BatchEntityService entity = new BatchEntityService(new YSReturnOrderEntityAgent(new CybeLix.YSUploadRefundOrderRequst()));
                        SetBatchServiceTransDate(entity);
                    }
                }
                //应对服务器上传条码流水不变的情况
                if (SyncContent == "GetItemBarcodeUnit" || SyncContent == "GetItem")
                {
                    // "GetItem" matches here and in the next block too. For example, SyncContent
                    // "GetItem" yields three services in this order: ItemEntity,
                    // ItemBarcodeUnitEntity and ItemBarcodeUnitBranchEntity.
                    BatchEntityService entity = new BatchEntityService(new ItemBarcodeUnitEntityAgent(new CybeLix.ItemBarcodeUnitEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "GetItemBarcodeUnitBranch" || SyncContent == "GetItem")
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBarcodeUnitBranchEntityAgent(new CybeLix.ItemBarcodeUnitBranchEntity()));
                    SetBatchServiceTransDate(entity);
                }
                // VipEntity is included only when Retail_OpenYs is false, the opposite condition
                // to the order entities above.
                if (SyncContent == "GetVip"&&!PelroTor.User.Retail_OpenYs)
                {
                    BatchEntityService entity = new BatchEntityService(new VipEntityAgent(new CybeLix.VipEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "GetOverAlllimit")
                {
                    BatchEntityService entity = new BatchEntityService(new OverAlllimitEntityAgent(new CybeLix.OverAlllimitEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncContent == "GetPromotion")
                {
                    BatchEntityService entity = new BatchEntityService(new PromotionEntityAgent(new CybeLix.PromotionEntity()));
                    SetBatchServiceTransDate(entity);
                }
            }
            else
            {
                #region 将常用实体信息先加载到缓存
                {
                    // For every key except 4, the common entities are added first. Vip, VipCls and
                    // VipCashFlow are skipped when Retail_OpenYs is true. DictTable is added only
                    // when NeedTransBasicInfo is true. The two order entities are added only for
                    // key 2 with Retail_OpenYs.
                    BatchEntityService entity = new BatchEntityService(new KitchenPrintItemEntityAgent(new CybeLix.KitchenPrintItemEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ServiceItemsEntityAgent(new CybeLix.ServiceItemsEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new RetailEntityAgent(new CybeLix.RetailEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBrandEntityAgent(new CybeLix.ItemBrandEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemClsEntityAgent(new CybeLix.ItemClsEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new UnitEntityAgent(new CybeLix.UnitEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBranchEntityAgent(new CybeLix.ItemBranchEntity()));
                    SetBatchServiceTransDate(entity);//商品门店权限
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemEntityAgent(new CybeLix.ItemEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBarcodeEntityAgent(new CybeLix.ItemBarcodeEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBarcodeUnitEntityAgent(new CybeLix.ItemBarcodeUnitEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ItemBarcodeUnitBranchEntityAgent(new CybeLix.ItemBarcodeUnitBranchEntity()));
                    SetBatchServiceTransDate(entity);
                }
                
                if (!PelroTor.User.Retail_OpenYs)
                {
                    BatchEntityService entity = new BatchEntityService(new VipEntityAgent(new CybeLix.VipEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (NeedTransBasicInfo)
                {
                    BatchEntityService entity = new BatchEntityService(new DictTableEntityAgent(new CybeLix.DictTableEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new SysSettingEntityAgent(new CybeLix.SysSettingEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new LogoPicEntityAgent(new CybeLix.LogoPicEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (!PelroTor.User.Retail_OpenYs)
                {
                    BatchEntityService entity = new BatchEntityService(new VipClsEntityAgent(new CybeLix.VipClsEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new VipRechargeEntityAgent(new CybeLix.VipRechargeEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new ConvenienceServicesEntityAgent(new CybeLix.ConvenienceServicesEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new NonBusinessFlowEntityAgent(new NonBusinessFlowEntity()));
                    SetBatchServiceTransDate(entity);
                }
                
                if (!PelroTor.User.Retail_OpenYs)
                {
                    BatchEntityService entity = new BatchEntityService(new VipCashFlowEntityAgent(new CybeLix.VipCashFlowEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new EvtatixRetailEntityAgent(new CybeLix.EvtatixRetailEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new PromotionEntityAgent(new CybeLix.PromotionEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new PrizeItemEntityAgent(new CybeLix.PrizeItemEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new BulkItemEntryEntityAgent(new CybeLix.BulkItemEntryEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new FreshDiscountCodeEntityAgent(new CybeLix.FreshDiscountCodeEntity()));
                    SetBatchServiceTransDate(entity);
                }
                {
                    BatchEntityService entity = new BatchEntityService(new CommonDiscountCodeEntityAgent(new CybeLix.CommonDiscountCodeEntity()));
                    SetBatchServiceTransDate(entity);
                }
                if (SyncEngineKey==2&&User.Retail_OpenYs)
                {
                    BatchEntityService entity = new BatchEntityService(new BravoVo.Trans.Entity.YSUploadOrderEntityAgent(new CybeLix.YSUploadOrderRequst()));
                    SetBatchServiceTransDate(entity);
                    BatchEntityService entity2 = new BatchEntityService(new YSReturnOrderEntityAgent(new CybeLix.YSUploadRefundOrderRequst()));
                    SetBatchServiceTransDate(entity2);
                }
                #endregion


                #region 标准实体批量下载上传【核心服务构架】
                // Key 3, automatic sync, skips this whole block. Keys 1 and 2 include the branch,
                // payment, operator, VIP-setting, template and item-box entities.
                if (this.SyncEngineKey != 3)
                {
                    {
                        BatchEntityService entity = new BatchEntityService(new BranchEntityAgent(new CybeLix.BranchEntity()));
                        SetBatchServiceTransDate(entity);//先上传店铺信息，再上传员工普通信息
                    }

                    {
                        BatchEntityService entity = new BatchEntityService(new PaymentEntityAgent(new CybeLix.PaymentEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new CurrencyEntityAgent(new CybeLix.CurrencyEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new OperatorEntityAgent(new CybeLix.OperatorEntity()));
                        SetBatchServiceTransDate(entity);//要在BranchEntity[BGI_ControlId]设置了之后，才调用此实体服务
                    }

                    {
                        BatchEntityService entity = new BatchEntityService(new BranchManageScopeEntityAgent(new CybeLix.BranchManageScopeEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new BranchManageScopeEntryEntityAgent(new CybeLix.BranchManageScopeEntryEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new VipBaseIntegralEntityAgent(new CybeLix.VipBaseIntegralEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new RechargeSchemeManageEntityAgent(new CybeLix.RechargeSchemeManageEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new VipClsBranchGrantEntityAgent(new CybeLix.VipClsBranchGrantEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new VipCreditBranchGrantEntityAgent(new CybeLix.VipCreditBranchGrantEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new VipMultipleIntegralEntityAgent(new CybeLix.VipMultipleIntegralEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new VipReferComSettingEntityAgent(new CybeLix.VipReferComSettingEntity()));
                        SetBatchServiceTransDate(entity);
                    }

                    {
                        BatchEntityService entity = new BatchEntityService(new GiftTicketClsEntityAgent(new CybeLix.GiftTicketClsEntity()));
                        SetBatchServiceTransDate(entity);
                    }

                    {
                        BatchEntityService entity = new BatchEntityService(new SysMacAddrEntityAgent(new CybeLix.SysMacAddrEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new POSTemplateEntityAgent(new CybeLix.POSTemplateEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new InvoicePrintTemplateEntityAgent(new CybeLix.InvoicePrintTemplateEntity()));
                        SetBatchServiceTransDate(entity);
                    }

                    {
                        BatchEntityService entity = new BatchEntityService(new POSTemplatePicEntityAgent(new CybeLix.POSTemplatePicEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new OverAlllimitEntityAgent(new CybeLix.OverAlllimitEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new EnquiryTemplateEntityAgent(new CybeLix.EnquiryTemplateEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        // The hot-key agent is built first and added only when its
                        // FullfillTransCond is true. Otherwise no service is created for it.
                        PriroVex.Entity.SysHotKeyConfigEntityAgent entity = new PriroVex.Entity.SysHotKeyConfigEntityAgent(new CybeLix.SysHotKeyConfigEntity());
                        if (entity.FullfillTransCond)
                        {
                            BatchEntityService batchEntityService = new BatchEntityService(entity);
                            SetBatchServiceTransDate(batchEntityService);
                        }
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new ItemBoxEntityAgent(new CybeLix.ItemBoxEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                    {
                        BatchEntityService entity = new BatchEntityService(new BranchItemBoxEntityAgent(new CybeLix.BranchItemBoxEntity()));
                        SetBatchServiceTransDate(entity);
                    }
                }
                {

                    // The price-adjust upload runs immediately while the list is being built, for
                    // every key except 4, instead of being queued as a batch service.
                    new BravoVo.Trans.Entity.PriceAdjustEntityAgent().UploadingPriceAdjust();
                }

                #region 同步到ODS
                // The double-screen file entity is added only on login sync.
                if (SyncEngineKey == 1)
                {
                    BatchEntityService entity = new BatchEntityService(new DoubleScreenFileEntityAgent(new CybeLix.DoubleScreenFileEntity()));
                    SetBatchServiceTransDate(entity);
                }
                #endregion 

                #endregion 标准实体批量下载上传【核心服务构架】

            }
            #endregion

        }
        /// <summary>
        /// 查询出计时表里的转换日期，赋到对应的批服务实体里
        /// </summary>
        /// <param name="batchEntityService"></param>
        private void SetBatchServiceTransDate(BatchEntityService batchEntityService)
        {
            // Matching trims and upper-cases FunName, removes "ENTITY", and compares the result
            // with the upper-cased agent Code. For example, FunName " ItemEntity " becomes "ITEM"
            // and matches Code "Item". FirstOrDefault takes the first matching row if several
            // match.
            TransTypeInfo transTypeInfo =
                TransTypeCache.Cache.FirstOrDefault(t => t.FunName.Trim().ToUpper().Replace("ENTITY", "") == batchEntityService.EntityAgent.Code.ToUpper());
            // When the agent needs flow-id marking and no row matches, the error is logged and the
            // service is never added, so that entity is left out of this run.
            if (batchEntityService.EntityAgent.NeedMarkTransFlowId && transTypeInfo == null)
            {
                LogRecorder.AddExceptionRec(
                this.GetType().Name,
                "SetBatchServiceTransDate",
                "",
                string.Format("传输记录表[ts_t_transtype_info]中未找到[FunName]={0}的记录行", batchEntityService.EntityAgent.Code),
                new Exception(),
                ""
                );
                return;
            }
            // Without a matching row, an agent that does not need marking gets a load flow id of
            // -1. EnsureBatchServiceList treats that as always having records to download.
            int maxFlowId = transTypeInfo == null ? (-1) : transTypeInfo.MaxFlowId;
            batchEntityService.SetLoadFlowId(maxFlowId);
            // Contains stops the same service from being added to the list twice.
            if (!this.BatchServiceList.Contains(batchEntityService))
            {
                this.BatchServiceList.Add(batchEntityService);
            }
        }

        /// <summary>
        /// 添加批量同步实体事件
        /// </summary>
        private void AddBatchServiceEvent()
        {
            // Event wiring applies only in UI mode, because every handler here calls
            // MessageNotify.
            if (!_isUIThread)
            {
                return;
            }
            // Stores the number of services in the static LoginSync.updateNum. It uses the list as
            // it stands once SetupBatchServiceList has finished.
            LoginSync.updateNum = BatchServiceList.Count();
            for (int i = 0; i < BatchServiceList.Count; i++)
            {
                var batchService = BatchServiceList[i];
                // Download, upload start, upload finish and sync finish all go to the same
                // forwarding handler. Aborted gets a separate handler that notifies the UI, logs
                // and then raises an alert.
                batchService.Download += new EventHandler<EntityEventArgs>(batchService_EventNotify);
                batchService.UploadRunningFinished += new EventHandler<EntityEventArgs>(batchService_EventNotify);
                batchService.UploadStartRunning += new EventHandler<EntityEventArgs>(batchService_EventNotify);
                batchService.SyncFinished += new EventHandler<EntityEventArgs>(batchService_EventNotify);
                batchService.Aborted += delegate(string message)
                {
                    MessageNotify.NotifyUI(message);
                    WriteLogMessage("【同步出现异常】" + message);
                    MessageNotify.AlertUI(message);
                };
            }
        }

        #endregion 批量服务相关方法

        #region 同步具体实现方法
        /// <summary>
        /// 启动同步引擎
        /// </summary>
        /// <returns></returns>
        private void StartSyncEngine(bool autoErpToPos = false)
        {
            // Runs the services in list order. Each service's exception is caught, so one failure
            // does not stop the rest. The exception is that in non-UI mode, when
            // ExceptionAnalyst.Simplify returns 1, the loop ends there. After the loop, login sync
            // vacuums the database, and CompleteSync runs unless autoErpToPos is set.
            if (BatchServiceList.Count > 0)
            {
                for (int i = 0; i < BatchServiceList.Count; i++)
                {
                    try
                    {
                        bool isLonigSyn = false;
                        // isLonigSyn is true only when MessageNotify is a WinForms Form whose Name
                        // is "LoginSync". A null or non-form notifier gives false.
                        if (this.MessageNotify is System.Windows.Forms.Form)
                        {
                            isLonigSyn = (this.MessageNotify as System.Windows.Forms.Form).Name == "LoginSync";
                        }
                        BatchServiceList[i].StartSync(isLonigSyn);
                        //登录时，服务器端已经删除过期数据,则客户端清理相应过期数据
                        if (SyncEngineKey == 1)
                        {
                            // For login sync, each service's agent clears its expired data right
                            // after that service finishes its own sync.
                            BatchServiceList[i].EntityAgent.ClearExpiredData();
                        }
                    }
                    catch (Exception e)
                    {
                        if (_isUIThread)
                        {
                            // Both branches log the same text, but only the non-UI branch can end
                            // the loop early.
                            WriteLogMessage(string.Format("异常对象{0}；异常信息{1}；异常堆栈信息{2}", BatchServiceList[i].EntityAgent.Name, e.Message, e.StackTrace));
                        }
                        else
                        {
                            WriteLogMessage(string.Format("异常对象{0}；异常信息{1}；异常堆栈信息{2}", BatchServiceList[i].EntityAgent.Name, e.Message, e.StackTrace));
                            if (ExceptionAnalyst.Simplify(e) == 1)
                            {
                                break;//数据库超时
                            }
                        }
                    }
                }
                // The vacuum runs on login even if the loop ended early.
                if (SyncEngineKey == 1)
                {
                    SQLiteHelper.VacuumBaseDB();
                }
                // An empty list skips this whole block, so no CompleteSync is called on that path.
                if (!autoErpToPos)
                {
                    CompleteSync();
                }
            }
        }

        /// <summary>
        /// 同步完成之后处理
        /// </summary>
        public void CompleteSync()
        {
            //执行上传过程
            new BravoVo.DataUpload.UploadManage().Exec();
            // This runs after the upload call above. Key 4 keeps the existing buffers and skips
            // the bulletin download, while every other key resets BufferList first. Reserve items,
            // class sort items, the completion notice and the promotion list are then loaded for
            // every key.
            PromotionDao.PromotionWayDt = null;
            if (SyncEngineKey != 4)
            {
                BufferList.ResetBufferList();
                this.DownloadBulletinContent();
            }
            WriteLogMessage("同步完成");
            BufferList.LoadReserveItem();//加载物资
            BufferList.LoadClsSortItem();
            if (MessageNotify != null) MessageNotify.OnSyncCompleted();
            // Login sync skips reloading the cached item list and ordering. Every other key
            // reloads it for the current branch.
            if (SyncEngineKey != 1)
            {
                //加载本地缓存的商品排序和商品列表
                CacheInfo.LoadCacheItemList(User.posBranchId, _SysSetting.RetailStyle.ItemsOrder, _SysSetting.Managescope);
            }
            //缓存促销数据到缓存
            BravoVo.PromotionCommon.LoadPromotionList();
        }

        /// <summary>
        /// 显示前台消息
        /// </summary>
        /// <param name="message"></param>
        private void WriteLogMessage(string message)
        {
            // Every progress message is written to the log. It goes to the UI as well only when a
            // notifier is present.
            Share.Log(message, true);
            if (MessageNotify != null)
                MessageNotify.NotifyUI(message);
        }
        #endregion


        /// <summary>
        /// Asks the server whether AI is authorized and stores "1" or "0" as IsAiAuthorization. It
        /// stops there if Pos_Scale_SuccessionWeight is "1" or Km_AIScale_V20 already has an Id.
        /// Otherwise, with authorization and a video device it sets Km_AIScale_V20 to "1" and
        /// starts ZHJScaleAI20; if either is missing it sets "0" and stops it. Exceptions are
        /// caught and nothing further happens.
        /// </summary>
        private void UpdateAiAuth()
        {
            try
            {
                bool isAiAuth = new CybeLix.UtilClient().IsAiAuthorization(User.posBranchId, User.posId);
                BravoVo.App_Code.BufferList.UpdateSessting("IsAiAuthorization", isAiAuth ? "1" : "0", true);

                // Because of this early return, the authorization flag is always written first,
                // but the scale setting can be left unchanged.
                if (BufferList.GetSysSettingById("Pos_Scale_SuccessionWeight").Value == "1")
                    return;
                if (!string.IsNullOrEmpty(BufferList.GetSysSettingById("Km_AIScale_V20").Id))
                    return;
                
                //判断AI电子秤20  当验证通过的时候就绑定服务
                if (isAiAuth && BravoVo.CameraAI.ZHJScaleAI20.Instance().IsVideoDevices())
                {
                    BravoVo.App_Code.BufferList.UpdateSessting("Km_AIScale_V20", "1", true);
                    BravoVo.CameraAI.ZHJScaleAI20.Instance().InitAI(User.posId);
                }
                else
                {
                    BravoVo.App_Code.BufferList.UpdateSessting("Km_AIScale_V20", "0", true);
                    BravoVo.CameraAI.ZHJScaleAI20.Instance().Stop();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// 下载总部发给本门店的公告（本地最大流水之后的），写入 BulletinContent 并记下最大流水。
        /// </summary>
        private void DownloadBulletinContent()
        {
            try
            {
                // The start time is taken before the server query and is later stored together
                // with the row count and the new maximum flow id.
                DateTime start = DateTime.Now;
                DorraVik.BulletinContentBLL bll = new DorraVik.BulletinContentBLL();
                // Only bulletins after the locally stored maximum flow id are requested.
                int maxFlowId = bll.GetBulletinContentMaxFlowId();
                System.Data.DataTable dt = new CybeLix.SysClient().GetBulletinContent(User.posBranchId, maxFlowId);
                // A null or empty result returns before the stored maximum is updated, so the next
                // call asks from the same point again.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return;
                }
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    int flowId = Quanerel.Core.BaseUtil.VarToInt(dr["FlowId"]);
                    bll.InsertBulletinContent(flowId, Quanerel.Core.BaseUtil.VarToStr(dr["Ttitle"]), Quanerel.Core.BaseUtil.VarToStr(dr["Content"]),
                        Quanerel.Core.BaseUtil.VarToStr(dr["Oper"]), Quanerel.Core.BaseUtil.VarToStr(dr["OperDate"]), Quanerel.Core.BaseUtil.VarToStr(dr["ExpiryDate"]));
                    // The running maximum does not depend on row order. For example, a local value
                    // of 40 with rows 41, 45 and 43 ends at 45.
                    maxFlowId = Math.Max(maxFlowId, flowId);
                }
                bll.UpdateBulletinContentMaxFlowId(maxFlowId, start, dt.Rows.Count);
                WriteLogMessage("下载公告" + dt.Rows.Count + "条");
            }
            catch (Exception e)
            {
                // A failure is only logged. Because of this catch, CompleteSync goes on to its
                // later steps.
                LogRecorder.AddExceptionRec(GetType().Name, "DownloadBulletinContent", "", "下载公告出现异常", e, "");
            }
        }

        /// <summary>
        /// Only when EvtatixTakeOut is set, pending items are pushed in batches of 10. For example,
        /// 25 items go out as 10, 10 and 5. If a full batch fails, the list has already been
        /// cleared, so the loop stops and the remainder check finds nothing, which means items 21
        /// to 25 are not sent in that run.
        /// </summary>
        public void ItemToEVTATIX()
        {
            if(BravoVo.MenuSetting.MainMenuForm.EvtatixTakeOut)
            {
                bool success = true;
                List<JalnoVo.EVTATIXItemNewEntry> EVTATIXItemEntrys = new DorraVik.ItemBLL().SelectEVTATIXItem();
                if (EVTATIXItemEntrys != null && EVTATIXItemEntrys.Count > 0)
                {
                    List<JalnoVo.EVTATIXItemNewEntry> list = new List<JalnoVo.EVTATIXItemNewEntry>();
                    foreach (JalnoVo.EVTATIXItemNewEntry item in EVTATIXItemEntrys)
                    {
                        list.Add(item);
                        if (list.Count >= 10)
                        {
                            success = ABatchItemToEVTATIX(list);
                            list.Clear();
                            if (!success)
                                break;
                        }
                    }
                    if (list.Count > 0)
                    {
                        // The result of the final partial batch is not checked.
                        ABatchItemToEVTATIX(list);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the batch to JSON and passes it to SynFoodUpload with the argument 30. A
        /// status of 30000 or 30015 counts as success, and then the returned string is freed. Any
        /// other status returns false and leaves the local rows in place.
        /// </summary>
        public static bool ABatchItemToEVTATIX(List<JalnoVo.EVTATIXItemNewEntry> EVTATIXItemEntrys)
        {
            string datajson = Newtonsoft.Json.JsonConvert.SerializeObject(EVTATIXItemEntrys);
            if (!string.IsNullOrWhiteSpace(datajson))
            {
                IntPtr reStr;
                int status = DorraVik.EvtatixPayBLL.SynFoodUpload(datajson, 30, out reStr);
                if (status == 30000 || status == 30015)
                    DorraVik.EvtatixPayBLL.FreeString(reStr);
                else
                {
                    return false;
                }
                // Builds a quoted, comma-separated list of distinct app_food_code values with
                // single quotes doubled. For example, codes A1 and O'K become 'A1','O''K'. A null
                // code becomes an empty quoted entry.
                string codes = string.Join("','", EVTATIXItemEntrys.Select(t => t.app_food_code == null ? null : t.app_food_code.Replace("'", "''")).Distinct().ToArray());
                codes = "'" + codes + "'";
                // Only the rows of a successfully uploaded batch are deleted locally.
                new DorraVik.ItemBLL().DeleteEVTATIXItem(codes);
            }
            return true;
        }
    }
}
