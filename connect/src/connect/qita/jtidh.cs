/*
 * Generates date-based identifiers and loads Excel sheets into tables. Both xlh overloads build
 * today's date as yyyyMMdd, look up the newest stored identifier for that date through
 * dbmanager.GetFile, and append its last four digits plus one, padded to four; excelbg reads one
 * worksheet through the Jet OLE DB provider and can promote its first data row to column names.
 */
using System;
using connect;
using System.Data;
using connect.gonggong.methodproject;
using connect.gonggong.type;
using System.Data.OleDb;
using System.IO;

using Excel=Microsoft.Office.Interop.Excel;
namespace connect.qita
{
    public class jtidh
    {
        public static string xlh()
        {
            string rq;
            rq = System.DateTime.Today.Year.ToString();
            // Month and day are zero-padded, so month 3 becomes 03 and both parts are always two
            // characters, matching the eight-character left(right(...,12),8) slice in the query.
            if (System.DateTime.Today.Month.ToString().Length == 1)
            {
                rq = rq + "0" + System.DateTime.Today.Month.ToString();
            }
            else
            {
                rq = rq + System.DateTime.Today.Month.ToString();
            }
            if (System.DateTime.Today.Day.ToString().Length == 1)
            {
                rq = rq + "0" + System.DateTime.Today.Day.ToString();
            }
            else
            {
                rq = rq + System.DateTime.Today.Day.ToString();
            }
            string sjlib = "";
            // Takes the row with the highest id whose identifier has today's date in the eight
            // characters before its last four, and returns those four characters.
            sjlib = "select top 1 right(监听号,4) as orderid from 监听结果明细 where left(right(监听号,12),8)='" + rq + "' order by id desc";
            DataTable d = dbmanager.GetFile(sjlib);

            if (d.Rows.Count == 0)
            {
                rq = rq + "0001";
            }
            else
            {
                // Example: a stored suffix 0041 gives 42, appended as 0042; with no row for today
                // the sequence starts at 0001. The suffix must parse as an integer, and at 10000
                // or more no branch appends anything, leaving only the date.
                int jsq = Convert.ToInt32(d.Rows[0].ItemArray[0].ToString()) + 1;
                if (jsq < 10)
                {
                    rq = rq + "000" + Convert.ToString(jsq).ToString();
                }
                else if (jsq < 100)
                {
                    rq = rq + "00" + Convert.ToString(jsq).ToString();
                }
                else if (jsq < 1000)
                {
                    rq = rq + "0" + Convert.ToString(jsq).ToString();
                }
                else if (jsq < 10000)
                {
                    rq = rq + Convert.ToString(jsq).ToString();
                }
            }
            return "ID" + rq;
        }
        public static string xlh(string datatable,string gjz)
        {
            string rq;
            rq = System.DateTime.Today.Year.ToString();
            if (System.DateTime.Today.Month.ToString().Length == 1)
            {
                rq = rq + "0" + System.DateTime.Today.Month.ToString();
            }
            else
            {
                rq = rq + System.DateTime.Today.Month.ToString();
            }
            if (System.DateTime.Today.Day.ToString().Length == 1)
            {
                rq = rq + "0" + System.DateTime.Today.Day.ToString();
            }
            else
            {
                rq = rq + System.DateTime.Today.Day.ToString();
            }
            string sjlib = "";
            // datatable and gjz are spliced in as table and column names; the slicing expects
            // values ending in the eight-digit date and four-digit sequence.
            sjlib = "select top 1 right(" + gjz + ",4) as orderid from " + datatable.ToString() + " where left(right(" + gjz + ",12),8)='" + rq + "' order by id desc";
            DataTable d = dbmanager.GetFile(sjlib);

            if (d.Rows.Count == 0)
            {
                rq = rq + "0001";
            }
            else
            {
                int jsq = Convert.ToInt32(d.Rows[0].ItemArray[0].ToString()) + 1;
                if (jsq < 10)
                {
                    rq = rq + "000" + Convert.ToString(jsq).ToString();
                }
                else if (jsq < 100)
                {
                    rq = rq + "00" + Convert.ToString(jsq).ToString();
                }
                else if (jsq < 1000)
                {
                    rq = rq + "0" + Convert.ToString(jsq).ToString();
                }
                else if (jsq < 10000)
                {
                    rq = rq + Convert.ToString(jsq).ToString();
                }
            }
            // A 32-character hex GUID goes between ID and the date, so the date and sequence stay
            // in the last twelve characters that the lookup above slices.
            return "ID"+System.Guid.NewGuid().ToString().Replace("-", "") + rq;
        }
    }
   public class drexcel
    {
        public static DataTable  excelbg(string Path, string mc, int ti)
        {
            // HDR=Yes makes the sheet's first row the column names, and IMEX=1 reads mixed-type
            // columns as text.
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0;" + "Data Source=" + Path + ";" + "Extended Properties='Excel 8.0;HDR=Yes;IMEX=1'";
            OleDbConnection conn = new OleDbConnection(strConn);
            conn.Open();
            string strExcel = "";
            OleDbDataAdapter myCommand = null;
                // mc is the worksheet name; the $ suffix addresses the whole sheet. The adapter
                // gets the connection string, not conn, so Fill opens its own connection.
                strExcel = "select * from [" + mc + "$]";
                myCommand = new OleDbDataAdapter(strExcel, strConn);

                DataSet ds = new DataSet();
                myCommand.Fill(ds, "table1");
                DataTable dt_1 = new DataTable();
                dt_1 = ds.Tables["table1"];
            // With HDR=Yes, Rows[0] is the sheet's second row; its non-blank cells become name and
            // caption of their columns, blank ones keep the header name, and the row itself stays
            // in the table. An empty sheet makes Rows[0] throw, and a repeated name throws a
            // duplicate-name exception.
            if (ti==1)                                          //将第一行设为标题行
              {
          for (int i = 0; i < dt_1.Columns.Count; i++)
          {
             if (dt_1.Rows[0][i].ToString().Trim().Length > 0)
               {
                dt_1.Columns[i].ColumnName = dt_1.Rows[0][i].ToString();
                dt_1.Columns[i].Caption = dt_1.Rows[0][i].ToString();
                 }
          }
     }
        conn.Close();
        return dt_1;
     }
}
}
