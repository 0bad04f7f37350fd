/*
 * Fills the statistics columns of each summary row in tj by summing the matching detail rows in
 * fz, and returns tj changed in place. For each row, a filter text is passed to DataTable.Compute
 * for every sum. Compute gives DBNull when nothing matches, which ToString turns into "", and the
 * checks below use that empty string to skip a block. Second totals are shown through k11 as
 * hours:minutes:seconds, and rates are rounded to two decimals.
 */
using System;
using System.Data;

namespace connect.kefu.cangneng
{
    /// <summary>
    /// zjsc2 的摘要说明
    /// </summary>
    public class zjsc2
    {
        #region 按座席统计
        /// <summary>
        /// 按座席统计
        /// </summary>
        /// <param name="tj"></param>
        /// <param name="fz"></param>
        /// <returns></returns>
        public static DataTable anzjsc(DataTable tj, DataTable fz)
        {
            // This is the same reference as tj, so the writes land in the caller's table.
            DataTable yfk = tj;

            DataTable dtt = fz;
            for (int ii = 0; ii < yfk.Rows.Count; ii++)
            {
                // A row with a 所辖组别 is matched by 组别编号, and an empty one falls back to its 操作员号
                // matched by 工号. The filter text comes from connect.qita.clxg.tojiage.
                string lx = "组别编号";
                string cz = "";
                cz = yfk.Rows[ii]["所辖组别"].ToString().Trim();
                if (cz == "")
                {
                    cz = yfk.Rows[ii]["操作员号"].ToString().Trim();
                    lx = "工号";
                }
                string tj2 = "";
                tj2 = connect.qita.clxg.tojiage(cz, lx, "or", "").ToString();
                decimal ss;

                if (dtt.Compute("sum([签到总时长])", tj2).ToString() != "")
                {
                    // This is calls per signed-in hour: 90 calls over 18000 seconds give 90 * 3600
                    // / 18000 = 18.
                    ss = Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString()) * 3600 / Convert.ToDecimal(dtt.Compute("sum([签到总时长])", tj2).ToString());
                    yfk.Rows[ii]["生产率"] = Math.Round(ss, 2);
                    yfk.Rows[ii]["签到总时长"] = k11(dtt.Compute("sum([签到总时长])", tj2).ToString());
                    // AUX and talk time are taken as percentages of signed-in time: 1800 seconds
                    // of AUX in 18000 gives 10 percent.
                    ss = Convert.ToDecimal(dtt.Compute("sum([AUX总时间])", tj2).ToString()) * 100 / Convert.ToDecimal(dtt.Compute("sum([签到总时长])", tj2).ToString());
                    yfk.Rows[ii]["小歇率"] = Math.Round(ss, 2) + "%";
                    ss = Convert.ToDecimal(dtt.Compute("sum([受理总时间])", tj2).ToString()) * 100 / Convert.ToDecimal(dtt.Compute("sum([签到总时长])", tj2).ToString());
                    yfk.Rows[ii]["通话比率"] = Math.Round(ss, 2) + "%";
                    yfk.Rows[ii]["受理总时间"] = k11(dtt.Compute("sum([受理总时间])", tj2).ToString());
                }
                // Averages per handled call; skipped like a row without matches when no call was handled.
                if (dtt.Compute("sum([受理总数])", tj2).ToString() != "" && Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString()) != 0)
                {
                    ss = Convert.ToDecimal(dtt.Compute("sum([受理总时间])", tj2).ToString()) / Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString());
                    yfk.Rows[ii]["ATT"] = Math.Round(ss, 2);
                    ss = Convert.ToDecimal(dtt.Compute("sum([ACW总时间])", tj2).ToString()) / Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString());

                    yfk.Rows[ii]["ACW"] = Math.Round(ss, 2);
                    ss = Convert.ToDecimal(dtt.Compute("sum([三方通话总时间])", tj2).ToString()) / Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString());
                    yfk.Rows[ii]["三方"] = Math.Round(ss, 2);
                    ss = Convert.ToDecimal(dtt.Compute("sum([HOLD总时间])", tj2).ToString()) / Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString());
                    yfk.Rows[ii]["Hold"] = Math.Round(ss, 2);
                    yfk.Rows[ii]["受理总数"] = dtt.Compute("sum([受理总数])", tj2).ToString();
                    ss = Convert.ToDecimal(dtt.Compute("sum([AUX总时间])", tj2).ToString()) / Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString());
                    yfk.Rows[ii]["平均AUX"] = k11(ss.ToString());
                }
                // Ringing time is answer time per handled call. The totals below are written
                // whenever any answer time matched, even with no calls.
                if (dtt.Compute("sum([应答总时间])", tj2).ToString() != "")
                {
                    if (dtt.Compute("sum([受理总数])", tj2).ToString() != "" && Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString()) != 0)
                    {
                        ss = Convert.ToDecimal(dtt.Compute("sum([应答总时间])", tj2).ToString()) / Convert.ToDecimal(dtt.Compute("sum([受理总数])", tj2).ToString());
                        yfk.Rows[ii]["振铃时间"] = Math.Round(ss, 2);
                    }
                    yfk.Rows[ii]["应答总时间"] = k11(dtt.Compute("sum([应答总时间])", tj2).ToString());
                    yfk.Rows[ii]["处理总时间"] = k11(dtt.Compute("sum([处理总时间])", tj2).ToString());
                    yfk.Rows[ii]["可用时间"] = k11(dtt.Compute("sum([可用时间])", tj2).ToString());
                    // Occupancy is handling over handling plus available, e.g. 300 and 100 give
                    // 75.00%; both zero is shown as "-".
                    try
                    {
                        ss = Convert.ToDecimal(dtt.Compute("sum([处理总时间])", tj2).ToString()) * 100 / (Convert.ToDecimal(dtt.Compute("sum([处理总时间])", tj2).ToString()) + Convert.ToDecimal(dtt.Compute("sum([可用时间])", tj2).ToString()));
                        yfk.Rows[ii]["座席在线占用率"] = Math.Round(ss, 2) + "%";
                    }
                    catch { yfk.Rows[ii]["座席在线占用率"] = "-"; }
                }
                // Ready share is signed-in time minus AUX and ACW, divided by signed-in time:
                // 28800, 3600 and 2880 give 77.5 percent. An empty sum or a zero signed-in time
                // throws and shows "-", and then the AUX and ACW totals are not written.
                try
                {
                    ss = (Convert.ToDecimal(dtt.Compute("sum([签到总时长])", tj2).ToString()) - Convert.ToDecimal(dtt.Compute("sum([AUX总时间])", tj2).ToString()) - Convert.ToDecimal(dtt.Compute("sum([ACW总时间])", tj2).ToString())) * 100 / Convert.ToDecimal(dtt.Compute("sum([签到总时长])", tj2).ToString());
                    yfk.Rows[ii]["ready率"] = Math.Round(ss, 2) + "%";
                    yfk.Rows[ii]["AUX总时间"] = k11(dtt.Compute("sum([AUX总时间])", tj2).ToString());
                    yfk.Rows[ii]["ACW总时间"] = k11(dtt.Compute("sum([ACW总时间])", tj2).ToString());
                }
                catch { yfk.Rows[ii]["ready率"] = "-"; }
                // An empty sum is shown as "0".
                yfk.Rows[ii]["外拨数"] = dtt.Compute("sum([外拨总数])", tj2).ToString() == "" ? "0" : dtt.Compute("sum([外拨总数])", tj2).ToString();
                // AHT reads the four per-call averages back from the row, so those cells must hold
                // numbers, either written above or already present in tj.
                yfk.Rows[ii]["AHT"] = Convert.ToDecimal(yfk.Rows[ii]["ATT"].ToString()) + Convert.ToDecimal(yfk.Rows[ii]["ACW"].ToString()) + Convert.ToDecimal(yfk.Rows[ii]["三方"].ToString()) + Convert.ToDecimal(yfk.Rows[ii]["Hold"].ToString());
            }
            return yfk;
        }
        #endregion

        #region 秒至时
        /// <summary>
        /// 秒至时
        /// </summary>
        /// <param name="kk"></param>
        /// <returns></returns>
        private static string k11(string kk)
        {
            // Formats seconds as hours:minutes:seconds and drops any fraction. A zero hour or
            // minute part prints "00", and the other parts are not padded: 3725.6 gives "1:2:5",
            // and 59 gives "00:00:59". kk must parse as a decimal, so "" throws.
            string time = "";
            decimal jisuan = Convert.ToDecimal(kk);
            int aa = Convert.ToInt32(Math.Floor(jisuan / 3600));//获取小时
            if (aa == 0)
            {
                time = "00";
            }
            else
            {
                time = aa.ToString();
            }
            jisuan -= aa * 3600;
            aa = Convert.ToInt32(Math.Floor(jisuan / 60));
            if (aa == 0)
            {
                time += ":00";
            }
            else
            {
                time = time + ":" + aa.ToString();
            }
            jisuan = Math.Floor(jisuan - (aa * 60));
            time = time + ":" + jisuan.ToString();

            return time;
        }
        #endregion
    }
}
