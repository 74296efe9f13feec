/*
 * Describes one keyboard shortcut: the action it triggers, its key, and whether Ctrl and a
 * character key apply. It also supplies a tooltip label looked up in a table shared by all
 * instances. The table is built on the first Tooltip read and reused afterwards.
 */
using System.Collections.Generic;

namespace Quanerel.Core
{
    public class ShortCutKeyConfig
    {
        /// <summary>
        /// Static, so one table serves every instance; it stays null until Tooltip first runs.
        /// </summary>
        private static Dictionary<ShortCutKeys, string> hotKeyToolTip;

        /// <summary>
        /// UseCharKey is nullable, so it has an unset state besides true and false.
        /// </summary>
        public ShortCutKeyConfig(ShortCutKeys hotKeyType, string key, bool useCtrlKey, bool? useCharkey)
        {
            UseCtrlKey=useCtrlKey;
            HotKeyType = hotKeyType;
            Key = key;
            UseCharKey = useCharkey;
        }

        /// <summary>
        /// This shorter form always sets UseCtrlKey to true.
        /// </summary>
        public ShortCutKeyConfig(ShortCutKeys hotKeyType, string key, bool? useCharkey)
            : this(hotKeyType,key,true,useCharkey)
        {
        }

        public ShortCutKeys HotKeyType { get; set; }

        public string Key { get; set; }
        public bool? UseCharKey { get; set; }
        public bool UseCtrlKey { get; set; }

        public string Tooltip
        {
            get
            {
                if (hotKeyToolTip == null)
                {
                    // Add throws on a duplicate key, so each ShortCutKeys value may appear only
                    // once below. Different actions may share label text, as InfoAdd and ListAdd
                    // do.
                    hotKeyToolTip = new Dictionary<ShortCutKeys, string>();
					hotKeyToolTip.Add(ShortCutKeys.InfoAdd, "新 增");
                    hotKeyToolTip.Add(ShortCutKeys.InfoApprove, "审 核");
                    hotKeyToolTip.Add(ShortCutKeys.InfoClose, "关 闭");
                    hotKeyToolTip.Add(ShortCutKeys.InfoDelete, "删 除");
                    hotKeyToolTip.Add(ShortCutKeys.InfoNullify, "回退");
                    hotKeyToolTip.Add(ShortCutKeys.InfoPrint, "打 印");
                    hotKeyToolTip.Add(ShortCutKeys.InfoExport, "导 出");
					hotKeyToolTip.Add(ShortCutKeys.InfoSave, "保 存");
                    hotKeyToolTip.Add(ShortCutKeys.InfoSelect, "选 择");
                    hotKeyToolTip.Add(ShortCutKeys.InfoSms, "短 信");
                    hotKeyToolTip.Add(ShortCutKeys.InfoImport, "导 入");
					hotKeyToolTip.Add(ShortCutKeys.InfoLoad , "加 载" );
					hotKeyToolTip.Add(ShortCutKeys.InfoStop,"终 止" );
                    hotKeyToolTip.Add(ShortCutKeys.ListAdd, "新 增");
                    hotKeyToolTip.Add(ShortCutKeys.ListUpdate, "编  辑");
                    hotKeyToolTip.Add(ShortCutKeys.InfoEditDate, "更改送货日期");
                    hotKeyToolTip.Add(ShortCutKeys.InfoViewLog, "查看日志");
                    hotKeyToolTip.Add(ShortCutKeys.InfoDQ2DR, "配退申请单转配退单");
                    hotKeyToolTip.Add(ShortCutKeys.ListDelete, "删  除");
                    hotKeyToolTip.Add(ShortCutKeys.ListExport, "导 出");

                    hotKeyToolTip.Add(ShortCutKeys.ListPrint, "打 印");
                    hotKeyToolTip.Add(ShortCutKeys.ListSearch, "查 询");
                    hotKeyToolTip.Add(ShortCutKeys.ListSettingCol, "设 置");
                    hotKeyToolTip.Add(ShortCutKeys.PickClose, "取 消");
                    hotKeyToolTip.Add(ShortCutKeys.PickConfirm, "确 认");
                    hotKeyToolTip.Add(ShortCutKeys.ListBatchModify, "批量修改");
                    hotKeyToolTip.Add(ShortCutKeys.ListObsolete, "淘 汰");                    
                    hotKeyToolTip.Add(ShortCutKeys.ListGenerateInventoryDiff, "生成盘点差异");
                    hotKeyToolTip.Add(ShortCutKeys.ListCopy, "复 制");
                    hotKeyToolTip.Add(ShortCutKeys.ColSettingRestore, "恢 复");
                    hotKeyToolTip.Add(ShortCutKeys.QuickInputItem, "快速输入");
                    hotKeyToolTip.Add(ShortCutKeys.InfoAttachment, "上传附件");
                }
                // Indexing throws KeyNotFoundException for any HotKeyType missing from the table,
                // so a new key type needs an entry above.
                return hotKeyToolTip[HotKeyType];
            }
        }
    }
}
