-- Base database template: the core tables of the POS's local SQLite store (master data and sales).
-- Tables and columns that a BelleLin upgrade step creates or adds are left to that step.
CREATE TABLE [Branch](
    [Id] varchar(100),
    [Name] varchar(100),
    [ParentId] varchar(100),
    [Property] varchar(100),
    [SavingCardFlag] varchar(100),
    [POSFlag] varchar(100),
    [DefaultPOSStorage] varchar(100),
    [UseFlag] varchar(100),
    [ReceiptPrintFlag] varchar(100),
    [SystemId] varchar(100),
    [ManageScope] varchar(100),
    [DeliveryBranchId] varchar(100),
    [Other2] varchar(100)
);
CREATE TABLE [BranchManageScope](
    [Id] varchar(100),
    [Name] varchar(100),
    [OperId] varchar(100),
    [OperDate] varchar(100),
    [OperBranchId] varchar(100),
    [Memo] varchar(200)
);
CREATE TABLE [BranchManageScopeEntry](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ScopeId] varchar(100),
    [ItemId] varchar(100)
);
CREATE TABLE [ComboItem](
    [ItemId] varchar(100)
);
CREATE TABLE [ComboItemEntry](
    [ComboItemId] varchar(100),
    [Sequence] numeric(18,4),
    [ItemId] varchar(100),
    [ActualQty] numeric(18,4),
    [ActualPrice] numeric(18,4),
    [SubAmt] numeric(18,4)
);
CREATE TABLE [ComboItemEntryReplace](
    [ComboItemId] varchar(100),
    [Sequence] numeric(18,4),
    [ItemId] varchar(100),
    [ActualPrice] numeric(18,4),
    [ReplaceItemId] varchar(100),
    [ReplacePrice] numeric(18,4)
);
CREATE TABLE [Currency](
    [Id] varchar(100),
    [Name] varchar(100),
    [ExchangeRate] numeric(18,4),
    [MaxMoney] numeric(18,4)
);
CREATE TABLE [Customer](
    [Id] varchar(100),
    [CustomerRegionId] varchar(100),
    [Status] varchar(100),
    [Name] varchar(100),
    [MnemonicCode] varchar(100),
    [Addr] varchar(100),
    [SalesMan] varchar(100),
    [Linkman] varchar(100),
    [Tel] varchar(100),
    [Fax] varchar(100),
    [Zip] varchar(100),
    [Mobile] varchar(100),
    [Email] varchar(100),
    [LeagueFlag] varchar(100),
    [SettleFlag] varchar(100),
    [AcceptMessageFlag] varchar(100),
    [SettleDays] varchar(100),
    [SettlePeriod] varchar(100),
    [CreditLine] varchar(100),
    [Bank] varchar(100),
    [AccountNo] varchar(100),
    [TaxNo] varchar(100),
    [BusinessLicenseNo] varchar(100),
    [CashBank] varchar(100),
    [CashBankHolder] varchar(100),
    [CashBankAcctNo] varchar(100),
    [BranchId] varchar(100),
    [OperId] varchar(100),
    [OperDate] varchar(100),
    [ModifyOper] varchar(100),
    [ModifyDate] varchar(100),
    [Other1] varchar(100),
    [Other2] varchar(100),
    [Other3] varchar(100),
    [Num1] varchar(100),
    [Num2] varchar(100),
    [Num3] varchar(100),
    [Addr1] varchar(100),
    [Tel1] varchar(100),
    [CustomerTradeId] varchar(100),
    [GradeId] varchar(100),
    [Memo] varchar(200)
);
CREATE TABLE [DictTable](
    [DictType] varchar(100),
    [OptionId] varchar(100),
    [OptionName] varchar(100),
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL
);
CREATE TABLE [Item](
    [Id] varchar(100),
    [Barcode] varchar(100),
    [Name] varchar(100),
    [MnemonicCode] varchar(100),
    [SubName] varchar(100),
    [StockFlag] varchar(100),
    [ItemStatus] varchar(100),
    [RetailPrice] numeric(18,4),
    [MinRetailPrice] numeric(18,4),
    [VipPrice] numeric(18,4),
    [VipPrice2] varchar(100),
    [VipPrice3] varchar(100),
    [VipPrice4] varchar(100),
    [VipPrice5] varchar(100),
    [POSDiscountFlag] varchar(100),
    [POSBargainingFlag] varchar(100),
    [POSPresentFlag] varchar(100),
    [POSSwapFlag] varchar(100),
    [ItemClsId] varchar(100),
    [ItemBrandId] varchar(100),
    [Size] varchar(100),
    [UnitId] varchar(100),
    [ValuationFlag] varchar(100),
    [GradeItemFlag] varchar(100),
    [ParentId] varchar(100),
    [PickUpType] varchar(100),
    [ShelfLife] varchar(100),
    [RetailSetPriceFlag] varchar(100),
    [ServesItemFlag] varchar(100),
    [IntegralFlag] varchar(100),
    [IntegralScore] numeric(18,4)
);
CREATE TABLE [ItemBranch](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [BranchId] varchar(100),
    [ItemId] varchar(100),
    [RetailPrice] numeric(18,4),
    [VipPrice] numeric(18,4),
    [VipPrice2] varchar(100),
    [VipPrice3] varchar(100),
    [VipPrice4] varchar(100),
    [VipPrice5] varchar(100)
);
CREATE TABLE [ItemBrand](
    [Id] varchar(100),
    [Name] varchar(100)
);
CREATE TABLE [ItemCls](
    [Id] varchar(100),
    [Name] varchar(100),
    [ParentId] varchar(100),
    [Level] varchar(100),
    [BottomClsFlag] varchar(100),
    [CommissionRate] numeric(18,4),
    [PosSale] varchar(100)
);
CREATE TABLE [ItemColorRn](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ItemId] varchar(100),
    [CSColorId] varchar(100),
    [Priority] varchar(100),
    [ColorName] varchar(100),
    [ColorStatus] varchar(100)
);
CREATE TABLE [ItemColorSizeRn](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ItemId] varchar(100),
    [CsColorId] varchar(100),
    [CsSizeId] varchar(100),
    [ColSize] varchar(100)
);
CREATE TABLE [ItemCombine](
    [Id] varchar(100),
    [Name] varchar(100),
    [CombineSplitFlag] varchar(100),
    [ParentItemId] varchar(100),
    [Memo] varchar(200),
    [OperDate] varchar(100),
    [ModifyDate] varchar(100)
);
CREATE TABLE [ItemCombineEntry](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [CombineId] varchar(100),
    [ItemId] varchar(100),
    [ItemQty] numeric(18,4),
    [Memo] varchar(200)
);
CREATE TABLE [ItemPic](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ItemId] varchar(100),
    [ItemPicture] varchar(100),
    [Memo] varchar(200)
);
CREATE TABLE [ItemSizeRn](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ItemId] varchar(100),
    [CsSizeId] varchar(100),
    [Priority] varchar(100),
    [SizeName] varchar(100),
    [SizeStatus] varchar(100)
);
CREATE TABLE [ItemSup](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ItemId] varchar(100),
    [SupplierId] varchar(100),
    [MasterFlag] varchar(100),
    [PurchasePrice] numeric(18,4),
    [LastPurchasePrice] numeric(18,4),
    [LastPurchaseDate] varchar(100)
);
CREATE TABLE [ItemTare](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [ItemId] varchar(100),
    [Name] varchar(100),
    [Weight] numeric(18,4)
);
CREATE TABLE [NonBusinessFlow](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [BranchId] varchar(100),
    [BusinessItemId] varchar(100),
    [IOFlag] varchar(100),
    [PayWay] varchar(100),
    [CoinId] varchar(100),
    [Amount] numeric(18,4),
    [OperId] varchar(100),
    [OperDate] varchar(100),
    [DutyTime] varchar(100),
    [Memo] varchar(200),
    [TransFlag] varchar(100)
);
CREATE TABLE [NoneMatterCardBranchVip](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [BranchId] varchar(100),
    [VipClsId] varchar(100)
);
CREATE TABLE [Operator](
    [Id] varchar(100),
    [Name] varchar(100),
    [Status] varchar(100),
    [BranchId] varchar(100),
    [Password] varchar(100),
    [SuperGrantFlag] varchar(100),
    [SubordinateGrantFlag] varchar(100),
    [ParticularGrantFlag] varchar(100),
    [CashierGrant] varchar(100),
    [DiscountRate] numeric(18,4),
    [RequireValidateMacAddr] varchar(100),
    [RoleId] varchar(100),
    [DiscountAmt] numeric(18,4),
    [DiscountAmtFlag] varchar(100),
    [CashierFlag] varchar(100),
    [SalesmanFlag] varchar(100)
);
CREATE TABLE [PayAndCheckAccountFlow](
    [BranchId] varchar(100),
    [PayOperId] varchar(100),
    [PayOperDate] varchar(100),
    [PayWay] varchar(100),
    [CoinId] varchar(100),
    [PayAmt] numeric(18,4),
    [CardCount] numeric(18,4),
    [FactAmt] numeric(18,4),
    [CheckAccountFlag] varchar(100),
    [Transflag] varchar(100)
);
CREATE TABLE [Payment](
    [Id] varchar(100),
    [Name] varchar(100),
    [Flag] varchar(100),
    [Memo] varchar(200),
    [IsshowNo] varchar(100),
    [keyName] varchar(100),
    [PosFlag] varchar(100),
    [orderNum] numeric(18,4)
);
CREATE TABLE [POSTemplate](
    [Id] varchar(100),
    [Name] varchar(100),
    [TemplateWidth] varchar(100),
    [XML] varchar(100),
    [SysDefaultFlag] varchar(100),
    [Memo] varchar(200)
);
CREATE TABLE [Promotion](
    [Id] varchar(100),
    [Type] varchar(100),
    [BranchFlag] varchar(100),
    [BranchId] varchar(100),
    [PromotionFlag] varchar(100),
    [VipClsId] varchar(100),
    [ShresholdAmt] numeric(18,4),
    [AffixAmt] numeric(18,4),
    [Discount] numeric(18,4),
    [VipDiscountFlag] varchar(100),
    [ProfitAmt] numeric(18,4),
    [ProfitType] varchar(100),
    [SuitePrice] numeric(18,4),
    [PromotionWay] varchar(100),
    [BeginDate] varchar(100),
    [EndDate] varchar(100),
    [WeekdayFlag] varchar(100),
    [WeekdayStr] varchar(100),
    [OperId] varchar(100),
    [OperDate] varchar(100),
    [OperBranchId] varchar(100),
    [ApproveOper] varchar(100),
    [ApproveDate] varchar(100),
    [ApproveFlag] varchar(100),
    [EffectFlag] varchar(100),
    [WholeFlag] varchar(100),
    [FoldedFlag] varchar(100),
    [PromotionAmtFlag] varchar(100),
    [PresentFlag] varchar(100),
    [MultiplicateFlag] varchar(100),
    [PeriodFlag] varchar(100),
    [BeginTime] varchar(100),
    [EndTime] varchar(100),
    [StageId] varchar(100),
    [Memo] varchar(200),
    [PromotionWayStr] varchar(100),
    [TransFlag] varchar(100),
    [PromotionModel] varchar(100),
    [PromotionFun] varchar(100)
);
CREATE TABLE [PromotionEntry](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SheetId] varchar(100),
    [Sequence] numeric(18,4),
    [ItemId] varchar(100),
    [ItemClsId] varchar(100),
    [BrandId] varchar(100),
    [ReferReatailPrice] numeric(18,4),
    [ReferPurchasePrice] numeric(18,4),
    [ThresholdQty] numeric(18,4),
    [PromotionFlag] varchar(100),
    [PromotionPrice] numeric(18,4),
    [ApportionPrice] numeric(18,4),
    [Discount] numeric(18,4),
    [OverAlllimitQty] numeric(18,4),
    [limitQty] numeric(18,4),
    [Flag] varchar(100),
    [EffectFlag] varchar(100),
    [VipClsId] varchar(100),
    [ItemSeriesId] varchar(100),
    [VipIntegralMultiple] varchar(100)
);
CREATE TABLE [RechargeSchemeManage](
    [BranchId] varchar(100),
    [SchemeId] varchar(100),
    [SchemeName] varchar(100),
    [VipClsId] varchar(100),
    [RechargeAmt] numeric(18,4),
    [Validate] varchar(100),
    [BeginDate] varchar(100),
    [EndDate] varchar(100),
    [ItemId] varchar(100),
    [UseCounter] varchar(100),
    [Memo] varchar(200),
    [EffectFlag] varchar(100),
    [PresentAmt] numeric(18,4)
);
CREATE TABLE [ReserveItemSetting](
    [ItemId] varchar(100),
    [BranchId] varchar(100),
    [Index] varchar(100)
);
CREATE TABLE [Retail](
    [Id] varchar(20) NOT NULL,
    [Type] char(2) NOT NULL,
    [BranchId] char(20) NOT NULL,
    [SellWay] char(1) NOT NULL,
    [VoucherId] varchar(20),
    [Amount] numeric(14,2) NOT NULL,
    [SheetIntegralAmt] numeric(14,2) NOT NULL,
    [EarnedReward] numeric(14,2) NOT NULL,
    [CrmReceiptNo] varchar(50),
    [TicketChangedFlag] char(1),
    [ShiftId] char(1),
    [BusinessDate] char(10) NOT NULL,
    [VipId] char(20),
    [OperId] char(8) NOT NULL,
    [OperDate] varchar(30) NOT NULL,
    [OperBranchId] char(20) NOT NULL,
    [Memo] varchar(100),
    [TransFlag] varchar(1) DEFAULT 0,
    [SheetFlag] char(1),
    [IntegralFlow] numeric(14,2) DEFAULT null,
    PRIMARY KEY([Id])
);
CREATE TABLE [RetailCustomer](
    [Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SheetId] varchar(20) NOT NULL,
    [Consignee] varchar(60),
    [ConMobile] varchar(60),
    [ConAddr] varchar(80),
    [Taker] varchar(60),
    [TakerMobile] varchar(60),
    [SendDate] varchar(60),
    [TakeDate] varchar(60),
    [ConMemo] varchar(200),
    [TakeMemo] varchar(200)
);
CREATE TABLE [RetailEntry](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SheetId] varchar(20) NOT NULL,
    [Sequence] smallint NOT NULL,
    [ItemId] char(20) NOT NULL,
    [ActualQty] numeric(12,3) NOT NULL,
    [OriginalPrice] numeric(12,4) NOT NULL,
    [ActualPrice] numeric(12,4) NOT NULL,
    [SubAmt] numeric(14,2) NOT NULL,
    [AssistantId] char(8),
    [CommissionAmt] numeric(14,2),
    [PromotionFlag] char(1) NOT NULL,
    [PromotionSheet] varchar(84),
    [TaxRate] numeric(5,4),
    [Memo] varchar(20),
    [InvoiceFlag] char(1) NOT NULL DEFAULT '0',
    [CommisionOper] varchar(20),
    [PickUpType] char(1) DEFAULT '0',
    [ParentId] varchar(30),
    [AllPromotionSheet] varchar(100)
);
CREATE TABLE [RetailPay](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SheetId] varchar(20) NOT NULL,
    [Sequence] smallint NOT NULL,
    [SellWay] char(1) NOT NULL,
    [PayWay] char(2) NOT NULL,
    [CardId] varchar(20),
    [CoinId] char(3) NOT NULL,
    [ExchangeRate] numeric(6,4) NOT NULL,
    [PayAmt] numeric(14,2) NOT NULL,
    [CardBalance] numeric(12,4)
);
CREATE TABLE [Supplier](
    [Id] varchar(100),
    [SellWay] varchar(100),
    [SupplierRegionId] varchar(100),
    [Name] varchar(100),
    [MnemonicCode] varchar(100),
    [Addr] varchar(100),
    [SalesMan] varchar(100),
    [PurchasePeriod] varchar(100),
    [DeliverDays] varchar(100),
    [Status] varchar(100),
    [Linkman] varchar(100),
    [Tel] varchar(100),
    [Fax] varchar(100),
    [Zip] varchar(100),
    [Mobile] varchar(100),
    [Email] varchar(100),
    [SettleFlag] varchar(100),
    [SettleDays] varchar(100),
    [SettleDay] varchar(100),
    [SettleBranchId] varchar(100),
    [CreditLine] varchar(100),
    [Bank] varchar(100),
    [AccountNo] varchar(100),
    [TaxNo] varchar(100),
    [BusinessLicenseNo] varchar(100),
    [CashBank] varchar(100),
    [CashBankHolder] varchar(100),
    [CashBankAcctNo] varchar(100),
    [BranchId] varchar(100),
    [OperId] varchar(100),
    [OperDate] varchar(100),
    [ModifyOper] varchar(100),
    [ModifyDate] varchar(100),
    [Other1] varchar(100),
    [Other2] varchar(100),
    [Other3] varchar(100),
    [Num1] varchar(100),
    [Num2] varchar(100),
    [Num3] varchar(100),
    [Addr1] varchar(100),
    [Tel1] varchar(100),
    [DistributionFlag] varchar(100),
    [PoolRate] numeric(18,4)
);
CREATE TABLE [SysHotKeyConfig](
    [FuncId] varchar(100),
    [FuncName] varchar(100),
    [KeyCode] varchar(100),
    [KeyName] varchar(100),
    [FuncDesc] varchar(100)
);
CREATE TABLE [SysLog](
    [BranchId] varchar(100),
    [LogType] varchar(100),
    [OperId] varchar(100),
    [OperName] varchar(100),
    [OperDate] varchar(100),
    [FuncName] varchar(100),
    [Description] varchar(200)
);
CREATE TABLE [SysMacAddr](
    [Id] varchar(100),
    [MacAddr] varchar(100),
    [OperId] varchar(100),
    [OperBranchId] varchar(100),
    [OperDate] varchar(100),
    [ApproveOper] varchar(100),
    [ApproveDate] varchar(100),
    [ApproveFlag] varchar(100)
);
CREATE TABLE [SysSetting](
    [Id] varchar(100),
    [Name] varchar(100),
    [Value] varchar(200),
    [ModifiableFlag] varchar(100),
    [Description] varchar(200)
);
CREATE TABLE [ts_t_transtype_info](
    [flow_id] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [name] varchar(100),
    [funname] varchar(100),
    [laststatus] bit,
    [lastcount] numeric(18,4),
    [lastdate] varchar(30),
    [lasttime] numeric(18,4),
    [maxFlowId] integer
);
CREATE TABLE [Unit](
    [Id] varchar(100),
    [Name] varchar(100),
    [Memo] varchar(200)
);
CREATE TABLE [Vip](
    [Id] varchar(100),
    [VipClsId] varchar(100),
    [CardFlag] varchar(100),
    [Status] varchar(100),
    [BeginDate] varchar(100),
    [EndDate] varchar(100),
    [BranchId] varchar(100),
    [Name] varchar(100),
    [Mobile] varchar(100),
    [TotalConsAmt] numeric(18,4),
    [TotalIntegral] numeric(18,4),
    [Integral] numeric(18,4),
    [Sex] varchar(100),
    [Sn] varchar(100),
    [TradeId] varchar(100),
    [TradeId2] varchar(100),
    [TradeId3] varchar(100),
    [Addr] varchar(100),
    [Balance] numeric(18,4),
    [EncryptBalance] numeric(18,4),
    [Password] varchar(100),
    [Deposit] varchar(100),
    [IntroduceCard] varchar(100),
    [Birthday] varchar(100),
    [Memo] varchar(200),
    [CreditAmt] numeric(18,4),
    [ValidCreditAmt] numeric(18,4),
    [SendDate] varchar(100),
    [TransFlag] varchar(100)
);
CREATE TABLE [VipBaseIntegral](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [IntegralRangeType] varchar(100),
    [IntegralRangeCode] varchar(100),
    [ConsAmt] numeric(18,4),
    [IntegralScore] numeric(18,4),
    [VipClsId] varchar(100),
    [BranchId] varchar(100)
);
CREATE TABLE [VipCashFlow](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [VipId] char(20) NOT NULL,
    [AcqtualAmt] numeric(16) NOT NULL,
    [PayAmt] numeric(16),
    [BalanceAmt] numeric(16),
    [Type] char(1),
    [OperId] char(20),
    [OperDate] varchar(30),
    [BranchId] char(20),
    [Memo] char(100),
    [TransFlag] char(1) DEFAULT 0,
    [RechargeSchemeId] varchar(20),
    [ItemId] char(20),
    [UseCounter] int,
    [PresentAmt] numeric(12,4),
    [YSUserId] varchar(100),
    [SheetId] varchar(100)
);
CREATE TABLE [VipCls](
    [Id] varchar(100),
    [Name] varchar(100),
    [IntegralFlag] varchar(100),
    [VipClsCardFlag] varchar(100),
    [SavingFlag] varchar(100),
    [PreferentialFlag] varchar(100),
    [Discount] numeric(18,4),
    [Deposit] varchar(100),
    [PreferentialType] varchar(100),
    [PriceType] varchar(100),
    [IntegralCondition] varchar(100),
    [SuperBranchGrantFlag] varchar(100)
);
CREATE TABLE [VipClsBranchGrant](
    [VipClsId] varchar(100),
    [BranchId] varchar(100)
);
CREATE TABLE [VipClsItemClsGrant](
    [VipClsId] varchar(100),
    [ItemClsId] varchar(100)
);
CREATE TABLE [VipCreditBranchGrant](
    [VipId] varchar(100),
    [BranchId] varchar(100)
);
CREATE TABLE [VipGroupRelation](
    [VipGroupId] varchar(100),
    [VipId] varchar(100)
);
CREATE TABLE [VipMultipleIntegral](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [Type] varchar(100),
    [BeginTime] varchar(100),
    [EndTime] varchar(100),
    [BeginDate] varchar(100),
    [EndDate] varchar(100),
    [WeekdayStr] varchar(100),
    [Monthday] varchar(100),
    [IntegralMulti] varchar(100),
    [VipClsId] varchar(100),
    [BranchId] varchar(100)
);
CREATE TABLE [VipPhoto](
    [VipId] varchar(100),
    [VipPhoto] varchar(100),
    [Memo] varchar(200)
);
CREATE TABLE [VipRecharge](
    [Id] varchar(20) PRIMARY KEY NOT NULL,
    [Type] char(2) NOT NULL,
    [BranchId] varchar(2000) NOT NULL,
    [VipId] char(20) NOT NULL,
    [Amount] numeric(14,2) NOT NULL,
    [BusinessDate] smalldatetime NOT NULL,
    [OperId] char(8) NOT NULL,
    [OperDate] smalldatetime NOT NULL,
    [OperBranchId] char(20) NOT NULL,
    [Memo] varchar(100),
    [TransFlag] varchar(1) DEFAULT 0,
    [RechargeSchemeId] char(16),
    [PayAmt] numeric(14,2),
    [PresentAmt] numeric(12,4)
);
CREATE TABLE [VipRechargeEntry](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SheetId] varchar(20) NOT NULL,
    [Sequence] smallint NOT NULL,
    [PayWay] char(1) NOT NULL,
    [CardId] varchar(20) NOT NULL,
    [CoinId] char(3) NOT NULL,
    [ExchangeRate] numeric(6,4) NOT NULL,
    [PayAmt] numeric(14,2) NOT NULL,
    [Memo] varchar(100),
    [SellWay] char(1)
);
CREATE TABLE [VipReferComSetting](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [IntegralComRate] numeric(18,4),
    [ReferSeries] varchar(100)
);
CREATE TABLE [ZFBRetailEntry](
    [FlowId] integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    [SheetId] VARCHAR(20),
    [OfflineTradeNo] VARCHAR(32),
    [OnlineTradeNo] VARCHAR(50),
    [TradeNo] VARCHAR(30),
    [BuyerLogonID] VARCHAR(100),
    [PayTime] VARCHAR(50),
    [FundBills] VARCHAR,
    [PayType] char(1)
);
-- Settings the upgrade steps expect to find.
INSERT INTO SysSetting(Id,Name,Value,ModifiableFlag,Description) VALUES('Retail_MoneyBox_Port','钱箱端口','NONE','1','');
-- The hot-key functions (keys unset: the head office's keys are downloaded while none is set; the upgrade steps rename and add the later ones).
INSERT INTO SysHotKeyConfig(FuncId,FuncName) VALUES
('10001','数量'),
('10002','折扣'),
('10003','改价'),
('10004','挂单'),
('10005','删除'),
('10006','会员'),
('10007','营业员'),
('10008','退货'),
('10009','赠送'),
('10011','钱箱'),
('10013','商品查询'),
('10014','重打印'),
('10015','库存查询'),
('10017','班中离机'),
('10018','整单折扣'),
('10019','整单取消'),
('10020','开单备注'),
('10021','其他'),
('10022','换货'),
('10023','预设商品'),
('10024','交款'),
('10025','去皮'),
('10026','退零钱'),
('10027','寄存/领取'),
('10028','置零'),
('10030','销售键盘'),
('10031','切换出货仓'),
('10032','上传日志'),
('10036','银联支付'),
('10040','银联功能'),
('10043','积分换商品'),
('10045','连称开关'),
('20001','订单管理'),
('22206','礼券作废'),
('90001','清皮');
-- The sync markers of the master data and uploads the sync engine keeps (the upgrade steps add the later ones).
INSERT INTO ts_t_transtype_info(name,funname,laststatus,lastcount,lastdate,lasttime,maxFlowId) VALUES
('门店信息','BranchEntity',0,0,'','',-1),
('门店经营范围','BranchManageScopeEntity',0,0,'','',-1),
('门店经营范围明细','BranchManageScopeEntryEntity',0,0,'','',-1),
('币种信息','CurrencyEntity',0,0,'','',-1),
('字典信息','DictTableEntity',0,0,'','',-1),
('商品信息','ItemEntity',0,0,'','',-1),
('一品多价','ItemBranchEntity',0,0,'','',-1),
('商品品牌','ItemBrandEntity',0,0,'','',-1),
('商品类别','ItemClsEntity',0,0,'','',-1),
('非营业收支流水','NonBusinessFlowEntity',0,0,'','',-1),
('收银员信息','OperatorEntity',0,0,'','',-1),
('小票模板','POSTemplateEntity',0,0,'','',-1),
('付款方式','PaymentEntity',0,0,'','',-1),
('促销单','PromotionEntity',0,0,'','',-1),
('充值方案','RechargeSchemeManageEntity',0,0,'','',-1),
('零售单','RetailEntity',0,0,'','',-1),
('安全登录信息','SysMacAddrEntity',0,0,'','',-1),
('系统设置','SysSettingEntity',0,0,'','',-1),
('包装单位','UnitEntity',0,0,'','',-1),
('会员信息','VipEntity',0,0,'','',-1),
('基础积分设置','VipBaseIntegralEntity',0,0,'','',-1),
('会员充值流水','VipCashFlowEntity',0,0,'','',-1),
('会员类别','VipClsEntity',0,0,'','',-1),
('会员卡授权机构','VipClsBranchGrantEntity',0,0,'','',-1),
('会员卡挂账授权机构','VipCreditBranchGrantEntity',0,0,'','',-1),
('多倍积分设置','VipMultipleIntegralEntity',0,0,'','',-1),
('会员充值单','VipRechargeEntity',0,0,'','',-1),
('积分提成设置','VipReferComSettingEntity',0,0,'','',-1);
