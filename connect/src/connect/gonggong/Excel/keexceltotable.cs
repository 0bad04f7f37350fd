/*
 * Reads columns A to AC of one worksheet with HDR=no, so every sheet row arrives as data under
 * generated column names. When ti is 1, the first row's non-blank cells become the column names
 * and captions, and that row is then deleted.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace connect.gonggong.Excel
{
    public class keexceltotable
    {
        //excelbg此方法中一般情况下，不管首行是标题还是数据，都导入到系统中后是数据，此程序将其还原
        public static DataTable excelbg(string Path,string mc,int ti)//收到外部传来的表格文件地址路径,ti(1有标题，0无标题）
        {
            string Con = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Path + ";Extended Properties='Excel 8.0;HDR=no;IMEX=1'";
            OleDbConnection OleCon = new OleDbConnection(Con);
            OleCon.Open();
            string strCom = "";
            OleDbDataAdapter oda = null;
            // The A:AC range caps the read at 29 columns.
            strCom = "select * from [" + mc+ "$A:AC]" ;
            oda = new OleDbDataAdapter(strCom, Con);
            DataSet ds = new DataSet();
            oda.Fill(ds, "table1");
            DataTable dtF = new DataTable();
            dtF = ds.Tables["table1"];
            if (ti == 1)//有标题
            {
                for (int j = 0; j < dtF.Columns.Count; j++)
                {
                    if (dtF.Rows[0][j].ToString().Trim().Length > 0)
                    {
                        dtF.Columns[j].ColumnName = dtF.Rows[0][j].ToString();
                        dtF.Columns[j].Caption = dtF.Rows[0][j].ToString();
                    }
            }
                // The header row is removed only after renaming, so it no longer counts as data.
                // An empty sheet makes Rows[0] throw.
                dtF.Rows.RemoveAt(0); //删除第0行
            }
            OleCon.Close();
            return dtF;
        }
    }
}
