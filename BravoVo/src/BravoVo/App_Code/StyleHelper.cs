/*
 * Saves and restores the column widths and display order of a DataGridView in an XML file named
 * after the screen, kept in the application's startup folder. SaveDgvStyle writes one row per
 * visible column in on-screen order. LoadDgvStyle reads those rows back and applies the width and
 * position to each column by name. DeleteDataGridViewStyle removes the file, so the next load
 * finds nothing to apply. All three catch exceptions and log them through Share.Log instead of
 * passing them on.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace BravoVo.App_Code
{
    public class StyleHelper
    {
        /// <summary>
        /// 排表格
        /// </summary>
        /// <param name="funcName">表格所属界面名称</param>
        /// <param name="dgvMain">表格控件</param>
        public static void LoadDgvStyle(string funcName, DataGridView dgvMain)
        {
            try
            {
                // The path is funcName plus "_Style.xml" in the startup folder, so "Sales" gives
                // Sales_Style.xml; SaveDgvStyle and DeleteDataGridViewStyle build the same path.
                string path = Path.Combine(Application.StartupPath, funcName + "_Style.xml");
                if (File.Exists(path))
                {
                    // The columns and table name are set before ReadXml to match what SaveDgvStyle
                    // writes, since both use the grid's Name as the table name.
                    DataTable StyleData = new DataTable();
                    StyleData.TableName = dgvMain.Name;
                    StyleData.Columns.Add("ColName");
                    StyleData.Columns.Add("ColHeaderText");
                    StyleData.Columns.Add("ColWidth");
                    StyleData.Columns.Add("ColId");
                    StyleData.ReadXml(path);

                    foreach (DataRow r in StyleData.Rows)
                    {
                        // If a saved column name is not in the grid, or a value does not parse as
                        // an integer, an exception is thrown; the catch logs it and the remaining
                        // rows are not applied.
                        dgvMain.Columns[r["ColName"].ToString().Trim()].Width = int.Parse(r["ColWidth"].ToString().Trim());
                        // Setting DisplayIndex moves the other columns along, so the rows are
                        // applied in the order they were saved.
                        dgvMain.Columns[r["ColName"].ToString().Trim()].DisplayIndex = int.Parse(r["ColId"].ToString().Trim());
                    }
                }
            }
            catch (Exception ex)
            {
                Share.Log("加载" + funcName + "样式错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 保存表格样式
        /// </summary>
        /// <param name="funcName">表格所属界面名称</param>
        /// <param name="DgvMain">表格控件</param>
        public static void SaveDgvStyle(string funcName, DataGridView DgvMain)
        {
            try
            {
                string path = Path.Combine(Application.StartupPath, funcName + "_Style.xml");
                DataTable StyleData = new DataTable();
                StyleData.TableName = DgvMain.Name;
                StyleData.Columns.Add("ColName");
                StyleData.Columns.Add("ColHeaderText");
                StyleData.Columns.Add("ColWidth");
                StyleData.Columns.Add("ColId");

                // The array is indexed by DisplayIndex, so the entries come out in on-screen
                // order; slots for hidden columns stay null.
                string[] ColInfoArray = new string[DgvMain.Columns.Count];
                foreach (DataGridViewColumn col in DgvMain.Columns)
                {
                    if (col.Visible == true)
                    {
                        //格式：Name,Text,Width,ColId
                        ColInfoArray[col.DisplayIndex] = col.Name + "," + col.HeaderText + "," + col.Width.ToString() + "," + col.DisplayIndex.ToString();
                    }
                }

                int ColInfoArrayLength = ColInfoArray.Length;
                for (int i = 0; i < ColInfoArrayLength; i++)
                {
                    string[] str = new string[4];
                    try
                    {
                        DataRow r = StyleData.NewRow();
                        // A null slot from a hidden column throws here, and the empty catch skips
                        // that slot, so hidden columns produce no row.
                        str = ColInfoArray.GetValue(i).ToString().Split(',');
                        r["ColName"] = str[0];
                        r["ColHeaderText"] = str[1];
                        r["ColWidth"] = str[2];
                        r["ColId"] = str[3];

                        StyleData.Rows.Add(r);
                        StyleData.AcceptChanges();
                    }
                    catch
                    {
                    }
                }

                // WriteXml replaces any file already at the path.
                StyleData.WriteXml(path);
            }
            catch (Exception ex)
            {
                Share.Log("保存" + funcName + "样式错误：" + ex.Message);
            }
        }

        /// <summary>
        /// 删除表格样式
        /// </summary>
        /// <param name="funcName">表格所属界面名称</param>
        public static bool DeleteDataGridViewStyle(string funcName)
        {
            try
            {
                string path = Path.Combine(Application.StartupPath, funcName + "_Style.xml");
                // Returns true whether or not a file existed, and false only when the delete
                // throws.
                if (File.Exists(path))
                {
                    File.Delete(path);
                    return true;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Share.Log("删除" + funcName + "样式错误：" + ex.Message);
                return false;
            }
        }


    }
}
