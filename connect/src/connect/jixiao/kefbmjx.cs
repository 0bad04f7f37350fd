/*
 * Builds a line-C scorecard for one day. Each metric is worked out twice: once for that day into
 * 当日数据, and once for the month up to that day into 当月累计. The figures come from tables of daily
 * values, call monitoring and error records. After all rows are added, a second pass maps each
 * month-to-date value to a 中心考核 score through fixed piecewise linear rules. Several month
 * divisions run outside any try, so a missing month total or a zero divisor throws out of the
 * method.
 */
using connect.gonggong.qita;
using System;
using System.Data;
using System.Linq;


namespace connect.jixiao
{
    public class kefbmjx
    {
        public static DataTable gstosz(string sjk)
        {
            string rq = sjk.ToString();

            // rq001 is derived from rq through shijzh and is the start of the 日期 range. mn is the
            // first six characters of shito8(rq) and matches 月份 in the monitoring and error
            // tables.
            string rq001 = shijzh.liutoshi(shijzh.shito8(rq));


            string mn = connect.gonggong.qita.shijzh.shito8(rq).Substring(0, 6);
            DataTable dt;


            DataTable ft = new DataTable("jieguo");
            ft.Columns.Add("指标项");
            ft.Columns.Add("当日数据");
            ft.Columns.Add("当月累计");
            ft.Columns.Add("中心考核");


            dt = dbmanager.GetFile("select * from 信审部数据 where 条线='C' and 日期 between '" + rq001.Replace("'", "''") + "' and '" + rq.Replace("'", "''") + "'");
            // Day figures filter the loaded rows to 日期 equal to rq, while month figures use every
            // loaded row. A sum over no rows prints as an empty string.
            ft.Rows.Add("呼入业务量（通）", dt.Compute("sum([数值])", "名称='人工分配量' and 日期='" + rq + "'").ToString(), dt.Compute("sum([数值])", "名称='人工分配量'").ToString());

            string df1 = dt.Compute("sum([数值])", "名称='Number of Answered Calls 受理通数(Total)' and 日期='" + rq + "'").ToString(); string df2 = dt.Compute("sum([数值])", "名称='Number of Answered Calls 受理通数(Total)'").ToString();
            // df3 falls back to 0 when there is no 在岗时间 for the day, but df4 has no fallback.
            string zg1 = dt.Compute("sum([数值])", "名称='在岗时间' and 日期='" + rq + "'").ToString(); decimal df3 = 0; if (zg1.Length > 0) { df3 = Convert.ToDecimal(zg1); } decimal df4 = Convert.ToDecimal(dt.Compute("sum([数值])", "名称='在岗时间'").ToString());
            ft.Rows.Add("电话受理量", df1, df2);

            string sl1 = dt.Compute("sum([数值])", "名称='20秒之内接起通数(中文)(Total)' and 日期='" + rq + "'").ToString(); string sl2 = dt.Compute("sum([数值])", "名称='20秒之内接起通数(中文)(Total)'").ToString();
            string sldz1 = dt.Compute("sum([数值])", "名称='Number of Incoming Calls to CSR  接入通数(Total)' and 日期='" + rq + "'").ToString(); string sldz2 = dt.Compute("sum([数值])", "名称='Number of Incoming Calls to CSR  接入通数(Total)'").ToString();
            string IVR1 = dt.Compute("sum([数值])", "名称='转接IVR通数(电话排队客户选择转回IVR通数)(Total)' and 日期='" + rq + "'").ToString(); string IVR2 = dt.Compute("sum([数值])", "名称='转接IVR通数(电话排队客户选择转回IVR通数)(Total)'").ToString();

            decimal slb1 = Convert.ToDecimal("0");
            // Service level is calls answered within 20 seconds divided by incoming calls minus
            // those sent back to IVR. For example, 830 / (1050 − 50) = 0.83. The day value stays 0
            // when sldz1 is empty.
            if (sldz1.Length > 0) { slb1 = Convert.ToDecimal(sl1) / (Convert.ToDecimal(sldz1) - Convert.ToDecimal(IVR1)); }

            decimal slb2 = Convert.ToDecimal(sl2) / (Convert.ToDecimal(sldz2) - Convert.ToDecimal(IVR2));
            ft.Rows.Add("服务水平", slb1.ToString(), slb2.ToString());

            string fq1 = dt.Compute("sum([数值])", "名称='Number of Calls Abandoned 放弃通数(Total)' and 日期='" + rq + "'").ToString(); string fq2 = dt.Compute("sum([数值])", "名称='Number of Calls Abandoned 放弃通数(Total)'").ToString();

            decimal fqb1 = Convert.ToDecimal("0");
            if (sldz1.Length > 0) { fqb1 = Convert.ToDecimal(fq1) / (Convert.ToDecimal(sldz1) - Convert.ToDecimal(IVR1)); }

            decimal fqb2 = Convert.ToDecimal(fq2) / (Convert.ToDecimal(sldz2) - Convert.ToDecimal(IVR2));
            ft.Rows.Add("放弃率", fqb1.ToString(), fqb2.ToString());

            dt = dbmanager.GetFile("select * from CW_首CALL数据 where 日期 between '" + rq001.Replace("'", "''") + "' and '" + rq.Replace("'", "''") + "' and left(操作员号,1)='W'");
            // The filter 1>0 selects all rows, so the first-call rate covers the whole range and
            // fills both columns with the same value.
            string syjy1 = dt.Compute("sum([首Call解决量])", "1>0").ToString();
            string syjy2 = dt.Compute("sum([接起量])", "1>0").ToString();
            decimal syjy3 = 0; if (syjy2.Length > 0) { syjy3 = Convert.ToDecimal(syjy1) / Convert.ToDecimal(syjy2); }
            ft.Rows.Add("首Call完成率", syjy3.ToString(), syjy3.ToString());


            dt = dbmanager.GetFile("select * from CW_监听明细 where 月份='" + mn.Replace("'", "''") + "' and 区域='上海'");
            string gjcwdf1 = dt.Compute("sum([关键项出错通数])", "监听日期='" + shijzh.shito8(rq) + "'").ToString(); string gjcwdf2 = dt.Compute("count([关键项出错通数])", "监听日期='" + shijzh.shito8(rq) + "'").ToString();
            decimal gjdf1 = 0;
            // Accuracy is one minus errors per monitored record; for example, 3 errors in 60
            // records gives 0.95. When no record matches, the count prints "0" and the score stays
            // 0.
            if (gjcwdf2 != "0")
            {
                gjdf1 = 1 - Convert.ToDecimal(gjcwdf1) / Convert.ToDecimal(gjcwdf2);
            }
            gjcwdf1 = dt.Compute("sum([关键项出错通数])", "1>0").ToString(); gjcwdf2 = dt.Compute("count([关键项出错通数])", "1>0").ToString();
            decimal gjdf2 = 0;
            if (gjcwdf2 != "0")
            {
                gjdf2 = 1 - Convert.ToDecimal(gjcwdf1) / Convert.ToDecimal(gjcwdf2);
            }
            ft.Rows.Add("关键错误准确率", gjdf1.ToString(), gjdf2.ToString());

            gjcwdf1 = dt.Compute("sum([非关键项出错次数])", "监听日期='" + shijzh.shito8(rq) + "'").ToString(); gjcwdf2 = dt.Compute("count([非关键项出错次数])", "监听日期='" + shijzh.shito8(rq) + "'").ToString();
            decimal gjdfg1 = 0;
            if (gjcwdf2 != "0")
            {
                // Non-key errors are spread over 14 checks per record. For example, 42 errors in
                // 100 records gives 1 − 42/1400 = 0.97.
                gjdfg1 = 1 - Convert.ToDecimal(gjcwdf1) / Convert.ToDecimal(14 * Convert.ToDecimal(gjcwdf2));
            }
            gjcwdf1 = dt.Compute("sum([非关键项出错次数])", "1>0").ToString(); gjcwdf2 = dt.Compute("count([非关键项出错次数])", "1>0").ToString();
            decimal gjdfg2 = 0;
            if (gjcwdf2 != "0")
            {
                gjdfg2 = 1 - Convert.ToDecimal(gjcwdf1) / Convert.ToDecimal(14 * Convert.ToDecimal(gjcwdf2));
            }
            ft.Rows.Add("非关键错误准确率", gjdfg1.ToString(), gjdfg2.ToString());

            decimal cpl1 = Convert.ToDecimal("0");
            // Answered calls are divided by 在岗时间; for example, 1200 / 10 = 120.
            if (df3 > 0 && df1.Length > 0) cpl1 = Convert.ToDecimal(df1) / df3;
            decimal cpl2 = Convert.ToDecimal(df2) / df4;
            ft.Rows.Add("一线员工人均单产", cpl1.ToString(), cpl2.ToString());

            dt = dbmanager.GetFile("select * from CW_客服差错明细 where  月份='" + mn.Replace("'", "''") + "'");
            decimal dfcc1 = Convert.ToDecimal(dt.Compute("count([是否差错])", "是否差错='Y' and 日期='" + rq + "'").ToString());
            decimal dfcc2 = Convert.ToDecimal(dt.Compute("count([是否差错])", "是否差错='Y'").ToString());
            // Counts rows marked Y against answered calls. The day value stays 0 when there were
            // no answered calls that day.
            decimal dfcc3 = 0; if (df1.Length > 0 && Convert.ToDecimal(df1) > 0) { dfcc3 = dfcc1 / Convert.ToDecimal(df1); }
            decimal dfcc4 = dfcc2 / Convert.ToDecimal(df2);
            ft.Rows.Add("综合差错率", dfcc3.ToString(), dfcc4.ToString());

            //处理完成上述基础数据自行转换为部门考核数据
            for (int i = 0; i < ft.Rows.Count; i++)
            {
                try
                {
                    decimal kfb = 0;
                    // Scores come only from 当月累计. An empty or unparsable value throws into the
                    // catch and leaves 中心考核 empty. Rows whose 指标项 matches no branch, such as
                    // 首Call完成率, are also left empty.
                    decimal bss = Convert.ToDecimal(ft.Rows[i]["当月累计"].ToString());
                    if (ft.Rows[i]["指标项"].ToString().Trim() == "服务水平")
                    {
                        // Gives the full 20 from 0.83 upward. Below that, two linear bands meet at
                        // 12 for 0.78 and reach 0 at 0.73: 0.80 gives 20 + 128 − 132.8 = 15.2, and
                        // 0.75 gives 12 + 180 − 187.2 = 4.8. Below 0.73 the score stays 0.
                        if (bss >= Convert.ToDecimal("0.83")) { kfb = Convert.ToDecimal("20"); }
                        else if (bss >= Convert.ToDecimal("0.78")) { kfb = Convert.ToDecimal("20") + bss * Convert.ToDecimal("160") - Convert.ToDecimal("132.8"); }
                        else if (bss >= Convert.ToDecimal("0.73")) { kfb = Convert.ToDecimal("12") + bss * Convert.ToDecimal("240") - Convert.ToDecimal("187.2"); }
                        ft.Rows[i]["中心考核"] = kfb;
                    }
                    else if (ft.Rows[i]["指标项"].ToString().Trim() == "放弃率")
                    {
                        // Gives 20 up to 3%, then subtracts 670 points per unit above that with no
                        // floor. For example, 0.05 gives 20 − 0.02 × 670 = 6.6.
                        if (bss <= Convert.ToDecimal("0.03")) { kfb = Convert.ToDecimal("20"); }
                        else { kfb = Convert.ToDecimal("20") - (bss - Convert.ToDecimal("0.03")) * Convert.ToDecimal("670"); }
                        ft.Rows[i]["中心考核"] = kfb;
                    }
                    else if (ft.Rows[i]["指标项"].ToString().Trim() == "关键错误准确率")
                    {
                        // The prefix decrement makes this 15 + (rate − 1) × 500, so 0.99 gives 10.
                        kfb = Convert.ToDecimal("15") + (--bss) * Convert.ToDecimal("500");
                        ft.Rows[i]["中心考核"] = kfb;
                    }
                    else if (ft.Rows[i]["指标项"].ToString().Trim() == "非关键错误准确率")
                    {
                        // For example, 0.96 gives 15 − 0.02 × 300 = 9.
                        if (bss >= Convert.ToDecimal("0.98")) { kfb = Convert.ToDecimal("15"); }
                        else kfb = Convert.ToDecimal("15") + (bss - Convert.ToDecimal("0.98")) * Convert.ToDecimal("300");
                        ft.Rows[i]["中心考核"] = kfb;
                    }
                    else if (ft.Rows[i]["指标项"].ToString().Trim() == "一线员工人均单产")
                    {
                        // Below 120 the score drops 1.25 per unit; for example, 112 gives 20 − 8 ×
                        // 1.25 = 10.
                        if (bss >= Convert.ToDecimal("120")) { kfb = Convert.ToDecimal("20"); }
                        else { kfb = Convert.ToDecimal("20") + (bss - Convert.ToDecimal("120")) * Convert.ToDecimal("125") / 100; }
                        ft.Rows[i]["中心考核"] = kfb;
                    }
                    else if (ft.Rows[i]["指标项"].ToString().Trim() == "综合差错率")
                    {
                        // For example, 0.0003 gives 15 − 0.0001 × 60000 = 9.
                        if (bss <= Convert.ToDecimal("0.0002")) { kfb = Convert.ToDecimal("15"); }
                        else { kfb = Convert.ToDecimal("15") - (bss - Convert.ToDecimal("0.0002")) * Convert.ToDecimal("60000"); }
                        ft.Rows[i]["中心考核"] = kfb;
                    }
                }
                catch
                {

                }
            }
            return ft;
        }
    }

}
