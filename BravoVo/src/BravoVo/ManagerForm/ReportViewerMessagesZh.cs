/*
 * Supplies Simplified Chinese text for the ReportViewer WinForms toolbar, menus, prompts and
 * messages by implementing IReportViewerMessages. Each property with a body returns the same fixed
 * literal on every call, and the class holds no other state. The auto-properties with private
 * setters near the end are assigned nowhere in this class, and nothing outside it can set them, so
 * they always read as null. Because the interface requires every member, a property can be
 * retargeted by changing its literal but not removed.
 */
using Microsoft.Reporting.WinForms;

namespace BravoVo.ManagerForm
{
    public class ReportViewerMessagesZh : IReportViewerMessages
    {
        public string BackButtonToolTip
        {
            //取得后退按钮的工具提示文字。
            get
            {
                // Returns the literal directly with no resource lookup, so changing the displayed
                // language means editing these strings.
                return "后退";
            }
        }

        public string ChangeCredentialsText
        {
            //取得变更认证文字。
            get
            {
                return "更改";
            }
        }

        public string CurrentPageTextBoxToolTip
        {
            //取得目前页文字方块的工具提示文字。
            get
            {
                // Tool tip for the page-number box; it returns a plain label, not a page number.
                return "当前页";
            }
        }

        public string DocumentMapButtonToolTip
        {
            //取得文件对应按钮的工具提示文字。
            get
            {
                return "文档视图";
            }
        }

        public string ExportButtonToolTip
        {
            //取得汇出按钮的工具提示文字。
            get
            {
                // ExportButtonToolTip has text, while ExportMenuItemText further down stays null.
                return "导出";
            }
        }

        public string FalseValueText
        {
            //取得假的核取方块值文字。
            get
            {
                // The false value for check boxes is set here, while TrueValueText further down is
                // left null.
                return "不正确的值";
            }
        }

        public string FindButtonText
        {
            //取得尋找按钮的文字。
            get
            {
                // The find button's label and its tool tip share the same string.
                return "查找";
            }
        }

        public string FindButtonToolTip
        {
            //取得尋找按钮的工具提示文字。
            get
            {
                // SearchTextBoxToolTip also returns this string, so all three find-related texts
                // read alike.
                return "查找";
            }
        }

        public string FindNextButtonText
        {
            //取得尋找下一个按钮的文字。
            get
            {
                return "下一个";
            }
        }

        public string FindNextButtonToolTip
        {
            //取得尋找下一个按钮的工具提示文字。
            get
            {
                // Unlike FindNextButtonText, the tool tip spells out the full find-next action.
                return "查找下一个";
            }
        }

        public string FirstPageButtonToolTip
        {
            //取得第一页按钮的工具提示文字。
            get
            {
                // The first, last, next and previous page tool tips return four distinct labels.
                return "第一页";
            }
        }

        public string LastPageButtonToolTip
        {
            //取得最后一页按钮的工具提示文字。
            get
            {
                return "最后一页";
            }
        }

        public string NextPageButtonToolTip
        {
            //取得下一页按钮的工具提示文字。
            get
            {
                return "下一页";
            }
        }

        public string NoMoreMatches
        {
            //取得没有更多符合项目时出现消息厢体的文字。
            get
            {
                return "无匹配项";
            }
        }

        public string NullCheckBoxText
        {
            //取得空的核取方块值文字。
            get
            {
                // NullCheckBoxText and NullValueText return identical text; NullCheckBoxToolTip
                // stays null.
                return "空值";
            }
        }

        public string NullValueText
        {
            //取得空值文字。
            get
            {
                return "空值";
            }
        }

        public string PageOf
        {
            //取得分隔网页的文字。
            get
            {
                return "页";
            }
        }

        public string ParameterAreaButtonToolTip
        {
            //取得参数區域按钮的工具提示文字。
            get
            {
                return "参数设置";
            }
        }

        public string PreviousPageButtonToolTip
        {
            //取得上一页按钮的工具提示文字。
            get
            {
                return "上一页";
            }
        }

        public string PrintButtonToolTip
        {
            //取得列印按钮的工具提示文字。
            get
            {
                // PrintButtonToolTip and PrintLayoutButtonToolTip differ, but PrintMenuItemText
                // and PrintLayoutMenuItemText below stay null.
                return "打印";
            }
        }

        public string ProgressText
        {
            //取得工作进度元件的进度报表配置文字。
            get
            {
                // The progress text ends with an ellipsis, the one label here that signals ongoing
                // work.
                return "正在生成报表...";
            }
        }

        public string RefreshButtonToolTip
        {
            //取得重新整理按钮的工具提示文字。
            get
            {
                return "刷新";
            }
        }

        public string SearchTextBoxToolTip
        {
            //取得搜寻方块的工具提示文字。
            get
            {
                return "查找";
            }
        }

        public string SelectAll
        {
            //取得全选文字。
            get
            {
                return "全选";
            }
        }

        public string TextNotFound
        {
            //取得文字未找到时出现的消息方块文字。
            get
            {
                return "未找到";
            }
        }

        public string ViewReportButtonText
        {
            //取得浏览报表按钮文字。
            get
            {
                // The view-report button gets a label here, while ViewReportButtonToolTip stays
                // null.
                return "查看报表";
            }
        }

        public string ZoomControlToolTip
        {
            //取得缩放元件的工具提示文字。
            get
            {
                return "缩放";
            }
        }

        public string ZoomToPageWidth
        {
            //取得按页宽缩放的工具提示文字。
            get
            {
                // ZoomToPageWidth and ZoomToWholePage return distinct labels for the two zoom
                // presets.
                return "页宽";
            }
        }

        public string ZoomToWholePage
        {
            //取得显示整页的工具提示文字。
            get
            {
                return "整页";
            }
        }

        public string TotalPagesToolTip
        {
            //取得总页数的工具提示文字。
            get
            {
                return "全部页";
            }
        }

        public string StopButtonToolTip
        {
            //取得停止按钮的工具提示文字。
            get
            {
                // The stop tool tip names the rendering being stopped, while StopMenuItemText
                // stays null.
                return "停止呈现";
            }
        }

        public string PrintLayoutButtonToolTip
        {
            //取得报表列印配置按钮的工具提示文字。
            get
            {
                return "打印布局";
            }
        }

        public string PageSetupButtonToolTip
        {
            //取得内容配置按钮的工具提示文字。
            get
            {
                // Page setup has a button tool tip, but PageSetupMenuItemText stays null.
                return "页面设置";
            }
        }

        /// <summary>
        /// From here on each property is an auto-property with a private setter that no constructor
        /// or method here assigns, so each read returns null.
        /// </summary>
        public string PrintLayoutMenuItemText
        {
            //取得报表列印配置功能表项目的文字。
            get;
            private set;
        }

        public string PageSetupMenuItemText
        {
            //取得内容配置功能表项目的文字。
            get;
            private set;
        }

        public string NullCheckBoxToolTip
        {
            //取得空值核取方块的工具提示文字。
            get;
            private set;
        }

        public string DocumentMapMenuItemText
        {
            //取得要求导览功能表项目的文字。
            get;
            private set;
        }

        public string BackMenuItemText
        {
            //取得后退功能表项目的文字。
            get;
            private set;
        }

        public string RefreshMenuItemText
        {
            //取得重新整理功能表项目的文字。
            get;
            private set;
        }

        public string PrintMenuItemText
        {
            //取得列印功能表项目的文字。
            get;
            private set;
        }

        public string ExportMenuItemText
        {
            //取得汇出要求功能表的文字。
            get;
            private set;
        }

        public string StopMenuItemText
        {
            //取得停止功能表文字。
            get;
            private set;
        }

        public string ZoomMenuItemText
        {
            //取得变更缩放比例功能表的文字。
            get;
            private set;
        }

        public string ViewReportButtonToolTip
        {
            //取得浏览报表按钮的工具提示文字。
            get;
            private set;
        }

        /// <summary>
        /// PasswordPrompt and UserNamePrompt both stay null, while ChangeCredentialsText above has
        /// a value.
        /// </summary>
        public string PasswordPrompt
        {
            //取得密码提示的文字。
            get;
            private set;
        }

        public string SelectAValue
        {
            //取得选取值标签的文字。
            get;
            private set;
        }

        public string TrueValueText
        {
            //取得真的核取方块值文字。
            get;
            private set;
        }

        public string UserNamePrompt
        {
            //取得使用者名称提示词文字。
            get;
            private set;
        }
    }
}
