/*
 * Sets the shared static sjklj2.connStr to zi, then passes sqlcmd to a new sjklj2's Getwqsl and
 * returns its table.
 */
using connect.access.sj;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;

namespace connect.access
{
    public class DBManageracceess
    {
        // Methods
        public static DataTable GetFile(string sqlcmd, string zi)
        {
            sjklj2 lj = new sjklj2();
            connect.access.sj.sjklj2.connStr = zi;
            return lj.Getwqsl(sqlcmd);
        }
    }
}
