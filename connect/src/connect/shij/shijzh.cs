/*
 * Date string helpers. shito6 rewrites any date Convert.ToDateTime accepts as yyyyMMdd. liutoshi
 * and liutoshi2 read leading yyyyMM or yyyyMMdd digits and return a short date that depends on the
 * current culture; liutoshi fixes the day at 1.
 */
using System;


//时间转换模块


namespace connect.shij
{
    public class shijzh
    {
        public static string shito6(string sqlcmd)
        {
            //12-20-2012格式的时间调整为20121220
            DateTime d1 = Convert.ToDateTime(sqlcmd);

            string m1 = d1.Month.ToString();
            // Single-digit months and days get a leading zero, so a four-digit year always gives
            // eight digits.
            if (m1.Length == 1) { m1 = "0" + m1; }
            string d2 = d1.Day.ToString();
            if (d2.Length == 1) { d2 = "0" + d2; }
            string s1 = d1.Year.ToString() + m1 + d2;
            return s1;
        }

        public static string liutoshi(string sqlcmd)
        {
            // Only the first six characters are read, so a yyyyMMdd string also gives the first of
            // its month. Shorter input throws.
            int nian = Convert.ToInt32(sqlcmd.Substring(0, 4));
            int yue = Convert.ToInt32(sqlcmd.Substring(4, 2));
            DateTime d1 = new DateTime(nian, yue, 1);
            return d1.ToShortDateString();
        }

        public static string liutoshi2(string sqlcmd)
        {
            int nian = Convert.ToInt32(sqlcmd.Substring(0, 4));
            int yue = Convert.ToInt32(sqlcmd.Substring(4, 2));
            int ri = Convert.ToInt32(sqlcmd.Substring(6, 2));
            DateTime d1 = new DateTime(nian, yue, ri);
            return d1.ToShortDateString();
        }
    }
}
