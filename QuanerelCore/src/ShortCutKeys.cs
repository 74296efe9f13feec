/*
 * Names the actions that can be bound to shortcut keys, grouped by prefix into pick, list, info
 * and column-setting actions, plus QuickInputItem; values follow declaration order from zero.
 */
namespace Quanerel.Core
{
    public enum ShortCutKeys
    {
        PickConfirm, PickClose, ListSearch, ListAdd, ListUpdate, ListDelete, ListExport, ListPrint, ListSettingCol, ListSyncPos, ListBatchModify, ListObsolete, ListGenerateInventoryDiff, ListCopy, InfoSave, InfoAdd, InfoClose, InfoDelete, InfoNullify, InfoApprove, InfoSelect, InfoLoad, InfoStop, InfoEditDate, InfoViewLog, InfoPrint, InfoDQ2DR, InfoSms, InfoImport, InfoAttachment, ColSettingRestore, QuickInputItem, InfoExport
    }
}
