/*
 * Computes two quality percentages and returns them as strings. ddsjqt.ddz reads each value from
 * ft by item name, using the same jj, period qs..jz and qy for every lookup, and ddsjqt.bbxsd
 * rounds the final figure. Both methods start from "-" and catch every exception, so a missing
 * value, a failed conversion or a division by zero returns "-".
 */
using System;
using System.Data;
using connect.ddsj;

namespace connect.ddsj
{
    public class ddczs
    {

        /// <summary>
        /// Result = (1 − 抽查差错数/抽查数 − 普查差错数/处理量) × 100, then rounded to 2 by bbxsd. Example: 2
        /// errors in 100 checks and 3 errors in 300 handled give 1 − 0.02 − 0.01 = 0.97, which
        /// becomes 97 before rounding. If 抽查数 is 0, the first division throws and the method
        /// returns "-".
        /// </summary>
        public static string xszql(DataTable ft,int jj,DateTime qs,DateTime jz,string qy)
        {
            string abc = "-";
            try
            {

                string abcc = ddsjqt.ddz(ft, "抽查差错数",jj,qs,jz,qy);

                decimal a1 = System.Convert.ToDecimal(abcc);

                abcc = ddsjqt.ddz(ft, "抽查数",jj,qs,jz,qy);

                decimal a2 = System.Convert.ToDecimal(abcc);


                abc = System.Convert.ToString(new decimal(1) - (a1 / a2));

               

                a1 = System.Convert.ToDecimal(ddsjqt.ddz(ft, "普查差错数",jj,qs,jz,qy));

                a2 = System.Convert.ToDecimal(ddsjqt.ddz(ft, "处理量",jj,qs,jz,qy));


                // When 处理量 is 0 or negative, the second deduction is skipped and only the
                // spot-check ratio counts.
                if (a2 > new decimal(0))
                {
                    a1 = a1 / a2;

                    a1 = System.Convert.ToDecimal(abc) - a1;

                    abc = System.Convert.ToString(a1);
                }

                // Turns the fraction into a percentage. abc is held as a string between steps, so
                // it is converted back to decimal here.
                abc = System.Convert.ToString(System.Convert.ToDecimal(abc) *(new decimal(100)));

                abc = ddsjqt.bbxsd(abc, 2);

            }
            catch
            {
            }

            return abc;
        }



        /// <summary>
        /// Returns 精准度差错数 / 处理量 × 100, rounded to 3 by bbxsd. For example, 5 and 200 give 2.5. A
        /// 处理量 of 0 throws inside the try, so the result stays "-".
        /// </summary>
        public static string xsjzd(DataTable ft, int jj, DateTime qs, DateTime jz, string qy)
        {
            string abc = "-";
            try
            {

                string abcc = ddsjqt.ddz(ft, "精准度差错数", jj, qs, jz, qy);

                decimal a1 = System.Convert.ToDecimal(abcc);

                abcc = ddsjqt.ddz(ft, "处理量", jj, qs, jz, qy);

                decimal a2 = System.Convert.ToDecimal(abcc);


                a1 = a1/a2*(new decimal(100));

                abc = ddsjqt.bbxsd(a1.ToString(), 3);

            }
            catch
            {
            }

            return abc;
        }



    }
}
