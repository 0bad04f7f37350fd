/*
 * A static pass-through layer for data access. Most methods create a new sjklj, call one of its
 * methods with the same arguments and return that result unchanged, so no state is kept here
 * between calls. plfz instead calls the static sjklj.plfz. fenl is the only method with logic of
 * its own: it turns a slash-separated list into an OR-joined equality filter for a column.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace connect
{
    public class dbmanager
    {


        /// <summary>
        /// Runs sqlcmd through sjklj.Getwqsl. Any exception from that call goes back to the caller.
        /// </summary>
        public static DataTable GetFile(string sqlcmd)
        {
            try
            {
                 sjklj sjk = new sjklj();
                return sjk.Getwqsl(sqlcmd);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Has the same shape as GetFile but calls Getxxsl, and has no try block, so exceptions
        /// pass straight through.
        /// </summary>
        public static DataTable xinxinGetFile(string sqlcmd1)
        {
           
            sjklj sjk = new sjklj();
            return sjk.Getxxsl(sqlcmd1);
          
        }
        /// <summary>
        /// Hands the table and ffy to the static sjklj.plfz. It returns true when that call
        /// finishes; if it throws, the exception reaches the caller, so the method never returns
        /// false.
        /// </summary>
        public static bool plfz(DataTable ft, string ffy)
        {
            try
            {
                connect.sjklj.plfz(ft, ffy);
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public static DataTable fff(string sqlcmd1)
        {
            sjklj sjk = new sjklj();
            return sjk.prdt(sqlcmd1);
        }
        public static DataTable jrjc(string sqlcmd1, string sqlcmd2, string sqlcmd3, string sqlcmd4)
        {
            sjklj sjk = new sjklj();
            return sjk.prdt2(sqlcmd1, sqlcmd2, sqlcmd3, sqlcmd4);

        }
        public static DataTable cxyg(string sqlcmd1, string sqlcmd2, string sqlcmd3, string sqlcmd4)
        {
            sjklj sjk = new sjklj();
            return sjk.prdt3(sqlcmd1, sqlcmd2, sqlcmd3, sqlcmd4);

        }
        public static DataTable xzgs(string shij, string zb, string tianj1, string tianj2)
        {
            sjklj sjk = new sjklj();
            return sjk.xzgs(shij, zb, tianj1, tianj2);
        }
       
        public static DataTable cxyg2(string sqlcmd1, string sqlcmd2, string sqlcmd3, string fz, string wp, string jl,string wfz)
        {
            sjklj sjk = new sjklj();
            return sjk.prdt4(sqlcmd1, sqlcmd2, sqlcmd3, fz, wp, jl, wfz);

        }
        public static DataTable mryd(string sqlcmd1, string sqlcmd2, string sqlcmd3, string sqlcmd4)
        {
            sjklj sjk = new sjklj();
            return sjk.mryd(sqlcmd1, sqlcmd2, sqlcmd3, sqlcmd4);

        }
        public static DataTable zjcc(string sqlcmd1)
        {
            sjklj sjk = new sjklj();
            return sjk.zjcc(sqlcmd1);

        }

        /// <summary>
        /// sc001 also calls sjk.zjcc, so for the same input it returns exactly what zjcc above
        /// returns.
        /// </summary>
        public static DataTable sc001(string sqlcmd1)
        {
            sjklj sjk = new sjklj();
            return sjk.zjcc(sqlcmd1);

        }
        /// <summary>
        /// Builds a condition on column zb from the list in sqlcmd1. For example, "x/o'k" with zb
        /// "组别" gives 组别='x' or 组别='o''k'. Single quotes in each part are doubled so that each part
        /// stays one string literal. An empty part still adds a term: "a/" gives 组别='a' or 组别=''.
        /// </summary>
        public static string fenl(string sqlcmd1,string zb)
        {
            // An empty sqlcmd1 is returned unchanged. A null sqlcmd1 throws here, because ToString
            // is called on it.
            if (sqlcmd1.ToString().Length == 0) return sqlcmd1;
            string abc= "";
            string[] abca = sqlcmd1.Split('/');
            int jjj = abca.GetLength(0);
            for (int i = 0; i < jjj; i++)
            {
                try
                {
                    // Only the first term has no leading " or ".
                    if (abc.Length == 0)
                    {
                        abc = zb + "=" + "'" + abca[i].Replace("'", "''") + "'";
                    }
                    else { abc = abc + " or " + zb + "=" + "'" + abca[i].Replace("'", "''") + "'"; }
                }
                catch
                {
                }
            }
            return abc;
        }

    }
}
