/*
 * Works out two ratio figures from one data table. Each method reads two named figures through
 * ddsjqt.ddz with the same ft, jj, qs, jz and qy arguments, converts them to decimal and divides
 * them. The result goes to ddsjqt.bbxsd with 2. If a figure is not numeric, or the divisor is
 * zero, the exception is swallowed and "-" is returned.
 */
using System;
using System.Data;
using System.Windows.Forms;
namespace connect.ddsj
{
    class ddpjchsc
    {
        //---工号处理(字段这一节)
        public static string xspjclsc(DataTable ft, int jj, DateTime qs, DateTime jz, string qy)//工号,金额,开始时间,结束时间字段，地点,日期   
        {
            // "-" is the result whenever any step below throws.
            string hj="-";
            try
            {
                    string zd = ddsjqt.ddz(ft, "天数合计", jj, qs, jz, qy);
                    decimal tians = Convert.ToDecimal(zd);
                    zd = ddsjqt.ddz(ft, "资料完整申请件", jj, qs, jz,qy);
                    decimal sqj = Convert.ToDecimal(zd);
                    // Average days per complete application, e.g. 30 days over 10 applications
                    // gives 3.
                    tians = tians/sqj;
                    hj=Convert.ToString(ddsjqt.bbxsd(tians.ToString(),2));
            }
            catch
            {
            }
            return hj;
        }
        /// <summary>
        /// Returns the share of complete applications handled within seven days, as a percentage.
        /// </summary>
        public static string xssx(DataTable ft, int jj, DateTime qs, DateTime jz, string qy)//工号,金额,开始时间,结束时间字段，地点,日期   
        {
            string hj = "-";
            try
            {
                string zd = ddsjqt.ddz(ft, "<7天处理", jj, qs, jz, qy);
                decimal qitcl = Convert.ToDecimal(zd);
                zd = ddsjqt.ddz(ft, "资料完整申请件", jj, qs, jz, qy);
                decimal sqj = Convert.ToDecimal(zd);
                // Multiplying after dividing gives a percentage, e.g. 7 / 10 * 100 = 70.
                qitcl = qitcl/sqj*100;
                hj=ddsjqt.bbxsd(qitcl.ToString(),2);
            }
            catch
            {
            }
            return hj;
        }
    }
}
