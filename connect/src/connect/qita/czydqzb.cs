/*
 * Returns the first TypeName in ft that, once trimmed, equals "|--(" + gonggcs.Zbh + ")" +
 * gonggcs.Zb, or "" if none matches.
 */
using System;
using System.Data;

namespace connect.qita
{
    public class czydqzb
    {
        public static string  dqzbhm(DataTable ft)
        {
        string pt="";

            for(int i=0;i<ft.Rows.Count;i++)
            {
                 string ll = ft.Rows[i]["TypeName"].ToString();
               string  lll = "|--("+connect.gonggong.gonggcs.Zbh+")"+connect.gonggong.gonggcs.Zb;

               if(ll.Trim()==lll)
               {
                   pt=ll;
                   // Setting i past any row count ends the loop at the first match. The value
                   // returned is the untrimmed TypeName.
                   i=100000;

               }
            }
            return pt;
        }


    }
}
