namespace ZalvoRa.Core
{
    /// <summary>
    /// 功能键
    /// </summary>
    public enum ShortCutKeys
    {
        /// <summary>
        /// 拾取确认
        /// </summary>
        PickConfirm,

        /// <summary>
        /// 拾取关闭
        /// </summary>
        PickClose,

        /// <summary>
        /// 列表查询
        /// </summary>
        ListSearch,

        /// <summary>
        /// 列表增加
        /// </summary>
        ListAdd,

        /// <summary>
        /// 列表编辑
        /// </summary>
        ListUpdate,

        /// <summary>
        /// 列表删除
        /// </summary>
        ListDelete,


        /// <summary>
        /// 列表导出
        /// </summary>
        ListExport,

        /// <summary>
        /// 列表打印
        /// </summary>
        ListPrint,

        /// <summary>
        /// 列表列设置
        /// </summary>
        ListSettingCol,


        /// <summary>
        /// 列表位置同步
        /// </summary>
        ListSyncPos,

        /// <summary>
        /// 列表批量修改
        /// </summary>
        ListBatchModify,

        /// <summary>
        /// 列表作废
        /// </summary>
        ListObsolete,

        /// <summary>
        /// 列表差异数据生成
        /// </summary>
        ListGenerateInventoryDiff,

        /// <summary>
        /// 列表复制
        /// </summary>
        ListCopy,

        /// <summary>
        /// 资料保存
        /// </summary>
        InfoSave,

        /// <summary>
        /// 资料添加
        /// </summary>
        InfoAdd,

        /// <summary>
        /// 资料关闭
        /// </summary>
        InfoClose,

        /// <summary>
        /// 资料删除
        /// </summary>
        InfoDelete,

        /// <summary>
        /// 资料作废
        /// </summary>
        InfoNullify,

        /// <summary>
        /// 资料审核
        /// </summary>
        InfoApprove,


        /// <summary>
        /// 资料选取
        /// </summary>
        InfoSelect,

        /// <summary>
        /// 资料载入
        /// </summary>
        InfoLoad,

        /// <summary>
        /// 资料终结
        /// </summary>
        InfoStop,

        /// <summary>
        /// 资料打标记
        /// </summary>
        InfoRedFlag,

        /// <summary>
        /// 资料业务日期修改
        /// </summary>
        InfoEditDate,


        /// <summary>
        /// 查看日志
        /// </summary>
        InfoViewLog,

        /// <summary>
        /// 资料打印
        /// </summary>
        InfoPrint,

        /// <summary>
        /// 资料导出
        /// </summary>
        InfoExport,

        /// <summary>
        /// 预约转取货
        /// </summary>
        InfoDQ2DR,

        /// <summary>
        /// 多单帮助
        /// </summary>
        InfoSheetHelp,

        /// <summary>
        /// 短信发送
        /// </summary>
        InfoSms,

        /// <summary>
        /// 资料导入
        /// </summary>
        InfoImport,


        /// <summary>
        /// 资料编辑员资料附件处理
        /// </summary>
        InfoAttachment,

        /// <summary>
        /// 列标题恢复
        /// </summary>
        ColSettingRestore,

        /// <summary>
        /// 快速输入项
        /// </summary>
        QuickInputItem,


        /// <summary>
        /// 列表纵向复制
        /// </summary>
        ListDCopy,


        /// <summary>
        /// 列表纵向粘贴
        /// </summary>
        ListDPaste
    }

}
