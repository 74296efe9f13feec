/*
 * Generates client-side JavaScript as strings: a loader that moves a page into a named top window,
 * escaping for text embedded in scripts, and grid scripts. The grid scripts write lookup results
 * into the current row, or report an input error and move to the new row. Their templates go
 * through string.Format with {2} and {3} filled by literal braces. They call page functions such
 * as wgGetGridById and setNewValue.
 */
using System;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;

namespace Quanerel.Core {
    public class JsUtil {
        public static string GetLoader(string url, string top) {
            StringBuilder sb = new StringBuilder();
            sb.Append("<script language='javascript'>");
            sb.Append("try { ");
            // If the top window lacks the given name, opens url in a new window of that name sized
            // to the screen; otherwise it navigates the top window. A window without the name then
            // clears its opener and closes itself. Script errors are swallowed.
            sb.Append("if (top.name != '{0}'){");
            sb.Append("window.open('" + url + "','{0}', 'height=' + (window.screen.availHeight - 30) + ', width=' + (window.screen.availWidth - 10 ) + ', top=0, left=0, menubar=0, location=0, resizable=0, status=0');");
            sb.Append("}else{top.location='" + url + "';}");
            sb.Append("if (window.name != '{0}'){var oMe = window.self;oMe.opener = null;oMe.close();}");
            sb.Append("}catch(e){}");
            sb.Append("</script>");
            // Uses Replace instead of string.Format because the script's own braces would break
            // Format. Every '{0}' becomes the target window name.
            return sb.ToString().Replace("{0}", top);
        }

        public static string EncodeString(string str) {
            StringBuilder sb = new StringBuilder(str);
            // Backslashes are doubled first; otherwise the backslashes added by the later escapes
            // would be doubled again. Example: the text say "hi" comes back as "say \"hi\"", outer
            // quotes included.
            sb.Replace("\\", "\\\\");
            sb.Replace("\"", "\\\"");
            sb.Replace("\r", "\\r");
            sb.Replace("\n", "\\n");
            sb.Replace("\t", "\\t");
            sb.Insert(0, '"');
            sb.Append('"');
            return sb.ToString();
        }

        public static string Clear(string str) {
            // Applies the same escaping as EncodeString but adds no surrounding quotes, and it
            // deletes single quotes, so it's becomes its.
            StringBuilder sb = new StringBuilder(str);
            sb.Replace("\\", "\\\\");
            sb.Replace("\"", "\\\"");
            sb.Replace("\r", "\\r");
            sb.Replace("\n", "\\n");
            sb.Replace("\t", "\\t");
            sb.Replace("'", "");
            return sb.ToString();
        }

        public static string Show(string script, params object[] values) {
            // The script is a Format pattern, so any literal braces in it must be doubled.
            return "<script language=javascript>" + string.Format(script, values) + "</script>";
        }

        #region grid复制

        public static string GetReturnValueOfGrid(string gridId, string editingValue, string[] editFields, object[] backValues)
        {
             #region new script
            // Template slots: {0} is the grid id, {1} the generated assignments wrapped in braces,
            // and {2} and {3} literal braces. mainWind is used but not declared here, so the
            // surrounding script must define it.
            string script = @"
var grid = mainWind.wgGetGridById('{0}');
var selRow = mainWind.ActiveRow;
var rootRow;
if (selRow==null)
{2}
    var selObj=grid.GetSelectedObject();
    if (selObj)
      selRow=selObj.GetRowElement();
{3}
rootRow =mainWind.wgGetRootRow(selRow);
var cell;
if (grid)
  {1}
grid.SetFocus();
grid.MarkEdit();
";
            #endregion new script

            string evalScript = "";
            if (editingValue != null) {
                evalScript =
                    string.Format(
                        "if (mainWind.ActiveEditObject) mainWind.setActiveEditValue({0});", EncodeString(editingValue));
            }
            int i = -1;

            foreach (string field in editFields) {
                // i advances for every field, empty ones included, so backValues[i] stays aligned
                // with editFields[i]. backValues must be at least as long as editFields.
                i++;
                if (!StrUtil.IsEmpty(field)) {
                    string val = null, text = null;
                    if (backValues[i] is JsExpr) {
                        val = (backValues[i] as JsExpr).Expr;

                        // Each [Name] token becomes the inner text of the cell named Name in the
                        // root row. For example, [Qty]*2 turns into
                        // mainWind.wgGetCellByName(rootRow, 'Qty').innerText*2. The result serves
                        // as both value and text.
                        Regex regex = new Regex(@"\[[\S]*?\]");
                        val = regex.Replace(val, delegate(Match m) {

                                                     return string.Format("mainWind.wgGetCellByName(rootRow, '{0}').innerText",
                                                                     m.Value.Substring(1,
                                                                                       m.Value.Length - 2));
                                                 });

                        text = val;
                    } else {
                        // Plain values are split on '@', so '001@Apple' sets the value to "001"
                        // and the text to "Apple". Without an '@', both use the same escaped
                        // string.
                        string[] arr = BaseUtil.VarToStr(backValues[i]).Split('@');
                        val = EncodeString(arr[0]);
                        if (arr.Length > 1) {
                            text = EncodeString(arr[1]);
                        } else {
                            text = val;
                        }
                    }
                    evalScript += GetAssignWgCellValJs(field, val, text);
                }
            }

            script = string.Format(script, gridId, " { " + evalScript + " }", "{", "}");

            return script;
        }

        private static string GetAssignWgCellValJs(string field, string cellValue, string cellInnerText,
                                            string extraAction = "") {
            // The inner text is passed to setNewValue before the cell value.
            return string.Format("setNewValue(grid,rootRow,'{0}',{1},{2});{3}", field,cellInnerText,cellValue, extraAction);
        }

        public static string GetRowInputErrorJs(string gridId, string error)
        {
            #region new script
            string script = @"
var mainWind =	window;
var grid = mainWind.wgGetGridById('{0}');
var selRow = mainWind.ActiveRow;

if (selRow==null)
{2}
    var selObj=grid.getSelectedObject();
    if (selObj)
      selRow=selObj.getRowElement();
{3}

searchResult=false;
mainWind.setActiveEditValue('');

var da=alert({1});
da.addEventListener('close', function () {{
    var row0 = grid.RootTable.GetRow(0);
//    if (row0) {2}
//        row0.Select();
//    {3}

    var newRowElement = grid.RootTable.GetNewRow();
    var newRow = grid.RootTable.ToRowObject(newRowElement);

    newRow.Select();
 var itemIdCell= newRow.GetCells().GetNamedItem('ItemId');
if(itemIdCell){{
itemIdCell.SetText('');
itemIdCell.SetValue('');
if($('#dvCH_{4}_').length>0)
$('#dvCH_{4}_')[0].scrollLeft=0;
}}

itemIdCell.ActivateEdit();
}});

var rpt=0;
while(rpt++<=5){{
    window.setTimeout(function (){{ try{{$(dialog.getCurrent().__popup[0].firstChild).find('button.ui-dialog-autofocus')[0].focus();}}catch(e){{}};}},500);
}}
";
            #endregion

            // {4} reuses the grid id in the scroll container's element id, and {{ and }} keep
            // literal braces. After the alert closes, the script selects the grid's new row,
            // clears its ItemId cell and starts editing it. The loop queues six focus attempts,
            // all at 500 ms, on the dialog's autofocus button.
            return string.Format(script, gridId, EncodeString(error), "{", "}", gridId);
        }

        public static string GetRowInputValueJs(string gridId, string editingValue, string[] editFields, object[] backValues)
        {
            #region new script
            string script = @"
var mainWind =	window;
{0}
";
            #endregion

            // Prefixes the grid script with a mainWind declaration bound to window.
            return string.Format(script, GetReturnValueOfGrid(gridId, editingValue, editFields, backValues));
        }

        public static string GetGoBackValueJs(string gridId, string editingValue, string[] editFields, object[] backValues)
        {
            // Returns the grid script without declaring mainWind, so the page must already provide
            // it.
            return GetReturnValueOfGrid(gridId, editingValue, editFields, backValues);
        }

        #endregion grid复制
    }
}
