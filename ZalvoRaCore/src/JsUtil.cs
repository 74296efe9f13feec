/*
 * Builds JavaScript text for web pages: a window loader, string escapers, a script-tag wrapper,
 * and scripts that fill grid cells or report an input error on a client-side grid.
 * GetRowInputValueJs and GetGoBackValueJs both go through GetReturnValueOfGrid. That method fills
 * a script template, turns each field and value pair into a setNewValue call with
 * GetAssignWgCellValJs, and escapes plain text with EncodeString or EscapeJsLiteral.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ZalvoRa.Core
{
    /// <summary>
    /// JavaScript类工具
    /// </summary>
    public class JsUtil
    {
        /// <summary>
        /// JS强制返回上一级
        /// </summary>
        /// <param name="url"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        public static string GetLoader(string url, string top)
        {
            StringBuilder js = new StringBuilder();
            js.Append("<script language='javascript'>");
            js.Append("try { ");
            // The script opens url in a window named top when the top window has another name, or
            // otherwise navigates the top window. A window not named top then closes itself.
            js.Append("if (top.name != '{0}'){");
            js.Append("window.open('" + url + "','{0}', 'height=' + (window.screen.availHeight - 30) + ', width=' + (window.screen.availWidth - 10 ) + ', top=0, left=0, menubar=0, location=0, resizable=0, status=0');");
            js.Append("}else{top.location='" + url + "';}");
            js.Append("if (window.name != '{0}'){var oMe = window.self;oMe.opener = null;oMe.close();}");
            js.Append("}catch(e){}");
            js.Append("</script>");

            // {0} is filled with Replace instead of string.Format because the script holds literal
            // braces that Format would reject.
            return js.ToString().Replace("{0}", top);
        }


        public static string EncodeString(string str)
        {
            StringBuilder stringBuilder = new StringBuilder(str);
            // Backslashes are doubled first so the backslashes added by later replacements are not
            // doubled again. For example, a"b becomes "a\"b".
            stringBuilder.Replace("\\", "\\\\");
            stringBuilder.Replace("\"", "\\\"");
            stringBuilder.Replace("\r", "\\r");
            stringBuilder.Replace("\n", "\\n");
            stringBuilder.Replace("\t", "\\t");
            stringBuilder.Insert(0, '"');
            stringBuilder.Append('"');
            return stringBuilder.ToString();
        }

        public static string Clear(string str)
        {
            StringBuilder stringBuilder = new StringBuilder(str);
            stringBuilder.Replace("\\", "\\\\");
            stringBuilder.Replace("\"", "\\\"");
            stringBuilder.Replace("\r", "\\r");
            stringBuilder.Replace("\n", "\\n");
            stringBuilder.Replace("\t", "\\t");
            // Same escaping as EncodeString, but single quotes are removed and no quotes are added
            // around the result.
            stringBuilder.Replace("'", "");
            return stringBuilder.ToString();
        }

        public static string Show(string script, params object[] values)
        {
            // script goes through string.Format, so literal braces in it must be doubled.
            return "<script language=javascript>" + string.Format(script, values) + "</script>";
        }

        /// <summary>
        /// 页面返回函数
        /// </summary>
        /// <param name="returnValueStr"></param>
        /// <returns></returns>
        public static string GetReturnValueOfGrid(string gridId, string editingValue, string[] editFields, object[] backValues)
        {
            // {2} and {3} receive literal braces and {1} the block of cell assignments. The script
            // uses mainWind, which GetRowInputValueJs declares ahead of it.
            string precmd = @"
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
            string workcmd = "";
            if (editingValue != null)
            {
                workcmd = string.Format("if (mainWind.ActiveEditObject) mainWind.setActiveEditValue('{0}');", EscapeJsLiteral(editingValue));
            }
            int i = -1;
            foreach (string field in editFields)
            {
                // The index advances before empty fields are skipped so it stays aligned with
                // backValues. backValues needs at least as many items as editFields.
                i++;
                if (StrUtil.IsEmpty(field)) continue;

                string cellValue = null;
                string cellInnerText = null;
                if (backValues[i] is JsExpr)
                {
                    cellValue = (backValues[i] as JsExpr).Expr;
                    Regex rg = new Regex(@"\[[\S]*?\]");
                    cellValue = rg.Replace(cellValue, new MatchEvaluator(
                        (m) =>
                        {
                            // Each [Name] becomes a lookup of that cell's text on rootRow:
                            // "[Qty]*2" turns into wgGetCellByName(rootRow, 'Qty').innerText*2.
                            return string.Format("mainWind.wgGetCellByName(rootRow, '{0}').innerText", m.Value.Substring(1, m.Value.Length - 2));
                        }
                        ));
                    cellInnerText = cellValue;
                }
                else
                {
                    string col = BaseUtil.VarToStr(backValues[i]);
                    // "12@Apple" gives value "12" and display text "Apple"; with no '@' the text
                    // equals the value. Both are quoted JavaScript strings.
                    string[] arrVal = col.Split('@');
                    cellValue = EncodeString(arrVal[0]);
                    if (arrVal.Length > 1)
                    { cellInnerText = EncodeString(arrVal[1]); }
                    else { cellInnerText = cellValue; }
                }
                workcmd += GetAssignWgCellValJs(field, cellValue, cellInnerText);

            }
            // The block goes in as a Format argument, so braces inside it are not parsed again.
            precmd = string.Format(precmd, gridId, " { " + workcmd + " }", "{", "}");

            return precmd;
        }

        private static string EscapeJsLiteral(string str)
        {
            if (str == null) return "";
            StringBuilder stringBuilder = new StringBuilder(str);
            stringBuilder.Replace("\\", "\\\\");
            stringBuilder.Replace("'", "\\'");
            stringBuilder.Replace("\"", "\\\"");
            stringBuilder.Replace("\r", "\\r");
            stringBuilder.Replace("\n", "\\n");
            stringBuilder.Replace("\t", "\\t");
            // Besides quotes and control characters, the angle brackets and U+2028/U+2029 are
            // escaped, so the text stays one single-quoted literal inside a script block.
            stringBuilder.Replace("<", "\\u003c");
            stringBuilder.Replace(">", "\\u003e");
            stringBuilder.Replace("\u2028", "\\u2028");
            stringBuilder.Replace("\u2029", "\\u2029");
            return stringBuilder.ToString();
        }

        private static string GetAssignWgCellValJs(string field, string cellValue, string cellInnerText, string extraAction="")
        {
            // setNewValue receives the display text before the value.
            return string.Format("setNewValue(grid,rootRow,'{0}',{1},{2});{3}", field, cellInnerText, cellValue, extraAction);
        }



        /// <summary>
        /// 行编辑输入错误回调
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public static string GetRowInputErrorJs(string gridId, string error, string GridColumnName)
        {
            string precmd = @"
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

var da=alert('{1}');
//先调用一次清空，以免只有一个编辑列时，自动提交数据
 ClearActivateCell(false);
da.addEventListener('close', function () {{
    ClearActivateCell(true);
}});

function ClearActivateCell(e)
{{
     var row0 = grid.RootTable.GetRow(0);
    //    if (row0) {2}
    //        row0.Select();
    //    {3}

    var newRowElement = grid.RootTable.GetNewRow();
    var newRow = grid.RootTable.ToRowObject(newRowElement);

    newRow.Select();
    var itemIdCell= newRow.GetCells().GetNamedItem('{5}');
    if(itemIdCell){{
        itemIdCell.SetText('');
        itemIdCell.SetValue('');
        if($('#dvCH_{4}_').length>0)
        $('#dvCH_{4}_')[0].scrollLeft=0;
    }}
    if(e)
    {{
    itemIdCell.ActivateEdit();
    }}
}}

var rpt=0;
while(rpt++<=5){{
    window.setTimeout(function (){{ try{{$(window.top.dialog.getCurrent().__popup[0].firstChild).find('button.ui-dialog-autofocus')[0].focus();}}catch(e){{}};}},500);
}}
";

            // The template uses {{ }} for literal JavaScript braces and also receives "{" and "}"
            // as {2}/{3}. {4} is the grid id inside an element id and {5} the column cleared. The
            // script empties the edit value, shows the alert and clears the cell at once without
            // editing. On close it clears again and reopens editing. The closing loop runs six
            // times (rpt 0 to 5), each scheduling a focus on the dialog button after 500 ms.
            return string.Format(precmd, gridId, EscapeJsLiteral(error), "{", "}",gridId, GridColumnName);
        }


        /// <summary>
        /// 行编辑输入成功回调
        /// </summary>
        /// <param name="editingValue"></param>
        /// <param name="editFields"></param>
        /// <param name="backValues"></param>
        /// <returns></returns>
        public static string GetRowInputValueJs(string gridId, string editingValue, string[] editFields, object[] backValues)
        {
            string precmd = @"
var mainWind =	window;
{0}
";

            // Prepends the mainWind declaration that the grid script relies on.
            return string.Format(precmd, GetReturnValueOfGrid(gridId, editingValue, editFields, backValues));
        }

        /// <summary>
        /// 返回上一级的返回函数，填充Grid列
        /// </summary>
        /// <param name="returnValueStr"></param>
        /// <returns></returns>
        public static string GetGoBackValueJs(string gridId, string editingValue, string[] editFields, object[] backValues)
        {
            return GetReturnValueOfGrid(gridId, editingValue, editFields, backValues);
        }

    }
}
