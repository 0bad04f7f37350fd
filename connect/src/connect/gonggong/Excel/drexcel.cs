/*
 * Reads one worksheet of an .xls file into a DataTable through the Jet OLE DB provider and then
 * trims it. Both methods can first rename columns from the first data row when ti is 1. excelbg
 * then cuts off, from the second column on, the first column whose caption starts with F and every
 * column after it. excelbg2 instead drops columns that are blank in their first four rows. Both
 * then remove rows whose first four cells are blank. The adapter is built from the connection
 * string itself, not from OleCon.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace connect.gonggong.Excel
{
    #region Excel表格导入到DataTable中，去掉多余列和空行
    /// <summary>
    /// 将Excel工作表读入数据表
    /// </summary>
    public class drexcel
    {
        public static DataTable excelbg(string Path, string mc, int ti)
        {
            // HDR=yes makes the first sheet row the column names. IMEX=1 reads mixed-type columns
            // as text.
            string Con = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path + ";Extended Properties='Excel 8.0;HDR=yes;IMEX=1'";
            OleDbConnection OleCon = new OleDbConnection(Con);
            OleCon.Open();
            string strCom = "";
            OleDbDataAdapter oda = null;
            // The sheet name mc with "$" addresses the whole worksheet.
            strCom = "select * from [" + mc + "$]";
            oda = new OleDbDataAdapter(strCom, Con);
            DataSet ds = new DataSet();
            oda.Fill(ds, "table1");
            DataTable dtF = new DataTable();
            dtF = ds.Tables["table1"];
            // When ti is 1, each non-blank cell of the first data row becomes its column's name
            // and caption, but that row stays in the table. Two equal header cells would throw on
            // the duplicate column name.
            if (ti == 1)//强制为有标题
            {
                for (int j = 0; j < dtF.Columns.Count; j++)
                {
                    if (dtF.Rows[0][j].ToString().Trim().Length > 0)
                    {
                        dtF.Columns[j].ColumnName = dtF.Rows[0][j].ToString();
                        dtF.Columns[j].Caption = dtF.Rows[0][j].ToString();
                    }
                }
            }
            //去掉第一个以F开头的标题列以及其后
            int xx = 0;
            // The search starts at index 1, so the first column is never dropped. An empty caption
            // would make Substring throw.
            for (int jj = 1; jj < dtF.Columns.Count; jj++)
            {
                if (dtF.Columns[jj].Caption.Substring(0,1).ToUpper() == "F")
                {
                    dtF.Columns.RemoveAt(jj);
                    xx = jj;
                    // The large value ends the search after the first match. xx is the index where
                    // the removed column stood, which now holds the next column.
                    jj = 3333333;//退出这个循环
                }
            }
            if (xx > 0)//找到了以F开头的标题列，去掉其后的所有列
            {
                // Decrementing ii after each removal keeps it at xx, so every later column goes.
                // E.g. 8 columns with the match at 5 leaves columns 0 to 4.
                for (int ii = xx; ii < dtF.Columns.Count; ii++)
                {
                    dtF.Columns.RemoveAt(ii);
                    ii--;
                }
            }
            //去掉空行
            for (int ii = 0; ii < dtF.Rows.Count; ii++)
            {
                // A row counts as empty when its first four cells trim to "". The table therefore
                // needs at least four columns.
                if (dtF.Rows[ii][0].ToString().Trim() == "" && dtF.Rows[ii][1].ToString().Trim() == "" &&
                    dtF.Rows[ii][2].ToString().Trim() == "" && dtF.Rows[ii][3].ToString().Trim() == "")
                {
                    // Stepping ii back re-checks the row that shifted into this position.
                    dtF.Rows.RemoveAt(ii);
                    ii--;
                }
            }
            OleCon.Close();
            return dtF;
        }
        //读入XLS文件后去掉空列和空行
        public static DataTable excelbg2(string Path, string mc, int ti)
        {
            string Con = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path + ";Extended Properties='Excel 8.0;HDR=yes;IMEX=1'";
            OleDbConnection OleCon = new OleDbConnection(Con);
            OleCon.Open();
            string strCom = "";
            OleDbDataAdapter oda = null;
            strCom = "select * from [" + mc + "$]";
            oda = new OleDbDataAdapter(strCom, Con);
            DataSet ds = new DataSet();
            oda.Fill(ds, "table1");
            DataTable dtF = new DataTable();
            dtF = ds.Tables["table1"];
            if (ti == 1)//强制为有标题
            {
                for (int j = 0; j < dtF.Columns.Count; j++)
                {
                    if (dtF.Rows[0][j].ToString().Trim().Length > 0)
                    {
                        dtF.Columns[j].ColumnName = dtF.Rows[0][j].ToString();
                        dtF.Columns[j].Caption = dtF.Rows[0][j].ToString();
                    }
                }
            }
            for (int ii = 0; ii < dtF.Columns.Count; ii++)
            {
                // A column is dropped when each of up to its first four rows is blank. The Count
                // checks let tables with fewer rows work, and a table with no rows keeps every
                // column.
                if (dtF.Rows.Count > 0 && dtF.Rows[0][ii].ToString().Trim() == "" && (dtF.Rows.Count < 2 || dtF.Rows[1][ii].ToString().Trim() == "") &&
                   (dtF.Rows.Count < 3 || dtF.Rows[2][ii].ToString().Trim() == "") && (dtF.Rows.Count < 4 || dtF.Rows[3][ii].ToString().Trim() == ""))
                {
                    dtF.Columns.RemoveAt(ii);//去空列
                    ii--;
                }
            }
            for (int ii = 0; ii < dtF.Rows.Count; ii++)
            {
                    // Uses the same blank-row rule as excelbg, so at least four columns must
                    // remain after the column pass.
                    if (dtF.Rows[ii][0].ToString().Trim() == "" && dtF.Rows[ii][1].ToString().Trim() == "" &&
                        dtF.Rows[ii][2].ToString().Trim() == "" && dtF.Rows[ii][3].ToString().Trim() == "")
                    {
                        dtF.Rows.RemoveAt(ii);//去空行
                        ii--;
                    }
            }            
            OleCon.Close();
            return dtF;
        }
    }
    #endregion
}
