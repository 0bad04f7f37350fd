/*
 * Turns a '/'-separated list of prefixes into an OR-joined SQL condition on the column named by
 * zidm. zbbhqf builds left() comparisons and zbbhqf2 builds like patterns.
 */
using connect.biaoge;
using System;

namespace connect.gonggong.people.zb
{
    public class zbbhcl
    {
        public static string zbbhqf(string zidm,string zbm)
        {
            string tj = "";
            // An empty zbm gives an empty condition, and a null zbm throws.
            if (zbm.Length > 0)
            {
                string[] B; 

                B = zbm.Split('/');
                if (B.Length > 0)
                {
                    for (int j = 0; j < B.Length; j++)
                    {
                        string A = B[j].ToString().Trim();
                        if (tj == "")
                        {
                            // Each test uses the length of its trimmed entry. For example,
                            // "C1/C23" gives left(col,2)='C1' or left(col,3)='C23'.
                            tj = "left(" + zidm + "," + A.Length.ToString() + ")='" + A.ToString().Replace("'", "''") + "'";
                        }
                        else
                        {
                            tj = tj + " or left(" + zidm + "," + A.Length.ToString() + ")='" + A.ToString().Replace("'", "''") + "'";
                        }
                    }
                }
            }
            return tj; 
        }

       
        public static string zbbhqf2(string zidm,string zbm)
        {
            string tj = "";

            string[] B;

            // There is no length check here, so an empty zbm splits into one empty entry and gives
            // col like '%'.
            B = zbm.Split('/');
            if (B.Length > 0)
            {
                for (int j = 0; j < B.Length; j++)
                {
                    string A = B[j].ToString().Trim();
                    if (tj == "")
                    {
                        tj = zidm + " like '" + A.ToString().Replace("'", "''") + "%'";
                    }
                    else
                    {
                        // For example, "A1/B" gives col like 'A1%' or col like 'B%'.
                        tj = tj + " or " + zidm + " like '" + A.ToString().Replace("'", "''") + "%'";
                    }
                }
            }

            return tj;
        }
    }
}
