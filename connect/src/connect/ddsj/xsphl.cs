/*
 * Works out a percentage as 通过量 over 处理量 minus 批前重审量. Each of the three values is read by
 * ddsjqt.ddz with the same table, interval and filter arguments.
 */
using System;
using System.Data;



namespace connect.ddsj
{
    public class xsphl
    {
        public static string xszql(DataTable ft,int jj,DateTime qs,DateTime jz,string qy)
        {
            string df1 = "-";
            try
            {
                string sl_tg = ddsjqt.ddz(ft, "通过量", jj, qs, jz, qy);

                decimal df2 = Convert.ToDecimal(sl_tg);
                sl_tg = ddsjqt.ddz(ft, "处理量", jj, qs, jz, qy);
                decimal df3 = Convert.ToDecimal(sl_tg);
                sl_tg = ddsjqt.ddz(ft, "批前重审量", jj, qs, jz, qy);
                df3 -= Convert.ToDecimal(sl_tg);
                // For example, 80, 110 and 10 give 80 / 100 × 100 = 80. A zero divisor or an
                // unparsable value throws, so the method returns the "-" default.
                df2 = df2 / df3 * 100;
                df1 = Convert.ToString(ddsjqt.bbxsd(df2.ToString(), 2));
            }
            catch
            {
             
            }
            return df1;
        }
    }
}
