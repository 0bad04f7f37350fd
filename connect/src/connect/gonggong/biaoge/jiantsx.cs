/*
 * Turns per-item rows of 差错原始数据 into one row per 复核号 and then, by the rule named in jsgz, adds
 * error tallies to each row. Both jtbg overloads pivot the same way: each input row's 列名 becomes a
 * column of the current output row and its 说明 the cell value, and a new output row starts whenever
 * 复核号 differs from the previous input row. One overload queries the rows through dbmanager.GetFile
 * with a caller-supplied condition, the other takes an already loaded table. The tally pass scans
 * every column whose name marks a scoring item and counts cells reading YES or NO,
 * case-insensitively, into added count columns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using connect;
using connect.access;

namespace connect.gonggong.biaoge
{
    public class jiantsx
    {
        /// <summary>
        /// 简易统计报表
        /// </summary>
        /// <returns></returns>
        public static DataTable jtbg(string riqi1, string jsgz)
        {
            DataTable zjsj = new DataTable("zjsj");
            // riqi1 is appended as raw SQL after "条线='C' and", so it must be a complete boolean
            // condition; ordering by 行数 then id keeps each 复核号's rows together, which the pivot
            // below relies on.
            DataTable dt = dbmanager.GetFile("select * from 差错原始数据 where 条线='C' and " + riqi1 + " order by 行数,id");
            // No matching rows yields an empty table with no columns, not even 区域 or 复核号.
            if (dt.Rows.Count == 0)
            {
                return zjsj;
            }
            // bhdtm holds the 复核号 of the output row being filled; the first output row is created
            // before the loop so the first iteration has a row to write into.
            string bhdtm = dt.Rows[0]["复核号"].ToString();
            zjsj.Columns.Add("区域");
            zjsj.Columns.Add("复核号");
            zjsj.Rows.Add(new object[] { dt.Rows[0]["区域"].ToString(), bhdtm });
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Only a change from the previous input row starts a new output row, so input 复核号
                // values A, A, B, A give three rows, with the last A separate from the first.
                if (bhdtm != dt.Rows[i]["复核号"].ToString())
                {
                    bhdtm = dt.Rows[i]["复核号"].ToString();

                    zjsj.Rows.Add(new object[] { dt.Rows[i]["区域"].ToString(), bhdtm });
                }
                // The row indexer throws when no column named 列名 exists yet; the catch adds the
                // column and repeats the write, so earlier rows hold DBNull there. A second row
                // with the same 列名 for one 复核号 overwrites the first 说明.
                try
                {
                    zjsj.Rows[zjsj.Rows.Count - 1][dt.Rows[i]["列名"].ToString()] = dt.Rows[i]["说明"].ToString();
                }
                catch
                {
                    zjsj.Columns.Add(dt.Rows[i]["列名"].ToString());
                    zjsj.Rows[zjsj.Rows.Count - 1][dt.Rows[i]["列名"].ToString()] = dt.Rows[i]["说明"].ToString();
                }
            }
            //统计
            if (jsgz == "2011年计算规则")
            {
                // The renames and adds share one try, so a missing 客户卡号 or 工号 column skips every
                // later statement in the block.
                try
                {
                    zjsj.Columns["客户卡号"].ColumnName = "卡号证件号";
                    zjsj.Columns["工号"].ColumnName = "被监听人";
                    zjsj.Columns.Add("关键项出错次数");
                    zjsj.Columns.Add("非关键项出错次数");
                    zjsj.Columns.Add("关键项出错通数");
                }
                catch
                {

                }
                // Adds 关键项出错通数 when the block above stopped before reaching it; when it already
                // exists, Add throws a duplicate-name exception that is swallowed.
                try
                {
                    zjsj.Columns.Add("关键项出错通数");
                }
                catch
                {

                }
                // Counters start at 0 on every row; these columns are untyped, so the values are
                // kept as strings and parsed back with Convert.ToInt32 on each increment.
                for (int i = 0; i < zjsj.Rows.Count; i++)
                {
                    zjsj.Rows[i]["关键项出错通数"] = 0;
                    zjsj.Rows[i]["关键项出错次数"] = 0;
                    zjsj.Rows[i]["非关键项出错次数"] = 0;
                }
                // Every column is scanned; tm rewrites 打分项 to 扣分项 so both spellings qualify, and
                // columns without 扣分项, such as 区域 and the counters, are skipped.
                for (int i = 0; i < zjsj.Columns.Count; i++)
                {

                    string tm = zjsj.Columns[i].ColumnName.ToString().Replace("打分项", "扣分项");

                    for (int j = 0; j < zjsj.Rows.Count; j++)
                    {
                        // ToUpper makes no and No count as NO; an empty or DBNull cell becomes an
                        // empty string and matches nothing.
                        string zt = zjsj.Rows[j][i].ToString().ToUpper();

                        if (tm.Trim().IndexOf("扣分项") > -1)
                        {
                            // A name containing 关键 but not 非关键 is a key item. Example: one row
                            // with 扣分项关键1=NO, 扣分项关键2=no and 扣分项非关键3=NO ends with 关键项出错次数 2,
                            // 关键项出错通数 1 and 非关键项出错次数 1; 通数 is a 0/1 flag per row, 次数 a count.
                            if (tm.Trim().IndexOf("关键") > -1 && tm.Trim().IndexOf("非关键") == -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数"].ToString());
                                zjsj.Rows[j]["关键项出错通数"] = 1;
                                zjsj.Rows[j]["关键项出错次数"] = Convert.ToInt32(l) + 1;
                            }
                            else if (zt == "NO")
                            {
                                // Every other NO in a 扣分项 column, including names with 非关键 or with
                                // no 关键 at all, counts as non-key.
                                string l = (zjsj.Rows[j]["非关键项出错次数"].ToString() == "" ? "0" : zjsj.Rows[j]["非关键项出错次数"].ToString());
                                zjsj.Rows[j]["非关键项出错次数"] = Convert.ToInt32(l) + 1;
                            }
                        }
                    }
                }
            }
            else if (jsgz == "2012年1月计算规则")
            {
                // Removes count columns the pivot may have created from 列名 values, so they are
                // re-added as decimal below; Remove throws at the first absent name, and the names
                // after it stay.
                try
                {
                    zjsj.Columns.Remove("关键项出错次数:最终客户需求");
                    zjsj.Columns.Remove("关键项出错次数:影响合规/风险的关键因素");
                    zjsj.Columns.Remove("关键项出错次数:影响业务关键因素");
                    zjsj.Columns.Remove("非关键项出错次数");
                    zjsj.Columns.Remove("关键项出错通数:最终客户需求");
                    zjsj.Columns.Remove("关键项出错通数:影响合规/风险的关键因素");
                    zjsj.Columns.Remove("关键项出错通数:影响业务关键因素");
                }
                catch
                {
                }
                // As in the 2011 branch, a missing 客户卡号 or 工号 column, or a count column that
                // already exists, stops this block at that statement.
                try
                {
                    zjsj.Columns["客户卡号"].ColumnName = "卡号证件号";
                    zjsj.Columns["工号"].ColumnName = "被监听人";
                    zjsj.Columns.Add("关键项出错次数:最终客户需求", typeof(decimal));
                    zjsj.Columns.Add("关键项出错次数:影响合规/风险的关键因素", typeof(decimal));
                    zjsj.Columns.Add("关键项出错次数:影响业务关键因素", typeof(decimal));
                    zjsj.Columns.Add("非关键项出错次数", typeof(decimal));
                    zjsj.Columns.Add("关键项出错通数:最终客户需求", typeof(decimal));
                    zjsj.Columns.Add("关键项出错通数:影响合规/风险的关键因素", typeof(decimal));
                    zjsj.Columns.Add("关键项出错通数:影响业务关键因素", typeof(decimal));
                }
                catch
                {

                }
                // A separate try, so 可营销通数 and 机会数 are still added when the block above stopped
                // early.
                try
                {
                    zjsj.Columns.Add("可营销通数", typeof(decimal));
                    zjsj.Columns.Add("机会数", typeof(decimal));
                }
                catch
                {

                }
                // Zeroes all nine counters on every row before counting.
                for (int i = 0; i < zjsj.Rows.Count; i++)
                {
                    zjsj.Rows[i]["关键项出错次数:最终客户需求"] = 0;
                    zjsj.Rows[i]["关键项出错次数:影响合规/风险的关键因素"] = 0;
                    zjsj.Rows[i]["关键项出错次数:影响业务关键因素"] = 0;
                    zjsj.Rows[i]["非关键项出错次数"] = 0;
                    zjsj.Rows[i]["关键项出错通数:最终客户需求"] = 0;
                    zjsj.Rows[i]["关键项出错通数:影响合规/风险的关键因素"] = 0;
                    zjsj.Rows[i]["关键项出错通数:影响业务关键因素"] = 0;
                    zjsj.Rows[i]["机会数"] = 0;
                    zjsj.Rows[i]["可营销通数"] = 0;
                }
                for (int i = 0; i < zjsj.Columns.Count; i++)
                {
                    // Here 扣分项 is rewritten to 打分项, the reverse of the 2011 branch, so both
                    // spellings qualify; count columns lack 打分项 and are skipped.
                    string tm = zjsj.Columns[i].ColumnName.ToString().Replace("扣分项", "打分项");
                    for (int j = 0; j < zjsj.Rows.Count; j++)
                    {
                        string zt = zjsj.Rows[j][i].ToString().ToUpper();
                        if (tm.Trim().IndexOf("打分项") > -1)
                        {
                            // The category tests run in order and the first match wins, so a name
                            // holding two category phrases counts only in the first; each category
                            // keeps a 0/1 通数 flag and a 次数 count per row.
                            if (tm.Trim().IndexOf("最终客户需求") > -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数:最终客户需求"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数:最终客户需求"].ToString());
                                zjsj.Rows[j]["关键项出错通数:最终客户需求"] = 1;
                                zjsj.Rows[j]["关键项出错次数:最终客户需求"] = Convert.ToInt32(l) + 1;
                            }
                            else if (tm.Trim().IndexOf("影响合规/风险的关键因素") > -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数:影响合规/风险的关键因素"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数:影响合规/风险的关键因素"].ToString());
                                zjsj.Rows[j]["关键项出错通数:影响合规/风险的关键因素"] = 1;
                                zjsj.Rows[j]["关键项出错次数:影响合规/风险的关键因素"] = Convert.ToInt32(l) + 1;
                            }
                            else if (tm.Trim().IndexOf("影响业务关键因素") > -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数:影响业务关键因素"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数:影响业务关键因素"].ToString());
                                zjsj.Rows[j]["关键项出错通数:影响业务关键因素"] = 1;
                                zjsj.Rows[j]["关键项出错次数:影响业务关键因素"] = Convert.ToInt32(l) + 1;
                            }
                            else if (zt == "NO")
                            {
                                // A NO in an uncategorized column counts as non-key, and adds to
                                // 机会数 only when the name contains 非关键.
                                string l = (zjsj.Rows[j]["非关键项出错次数"].ToString() == "" ? "0" : zjsj.Rows[j]["非关键项出错次数"].ToString());
                                zjsj.Rows[j]["非关键项出错次数"] = Convert.ToInt32(l) + 1;
                                l = (zjsj.Rows[j]["机会数"].ToString() == "" ? "0" : zjsj.Rows[j]["机会数"].ToString());
                                if (tm.Trim().IndexOf("非关键") > -1) zjsj.Rows[j]["机会数"] = Convert.ToInt32(l) + 1;
                            }
                            else if (zt == "YES")
                            {
                                // A YES counts only toward 机会数, again only for 非关键 names; YES
                                // never raises an error count.
                                string l = (zjsj.Rows[j]["机会数"].ToString() == "" ? "0" : zjsj.Rows[j]["机会数"].ToString());
                                if (tm.Trim().IndexOf("非关键") > -1) zjsj.Rows[j]["机会数"] = Convert.ToInt32(l) + 1;
                            }
                            // This test runs apart from the chain above. IndexOf needs 打分项13
                            // contiguous: 打分项13=YES adds 1 to 可营销通数, while 打分项非关键13=YES does not,
                            // though it still adds 1 to 机会数.
                            if (tm.Trim().IndexOf("打分项13") > -1)
                            {
                                if (zt == "YES" || zt == "NO")
                                {
                                    string l = (zjsj.Rows[j]["可营销通数"].ToString() == "" ? "0" : zjsj.Rows[j]["可营销通数"].ToString());
                                    zjsj.Rows[j]["可营销通数"] = Convert.ToInt32(l) + 1;
                                }
                            }
                        }
                    }
                }
            }
            return zjsj;
        }
        /// <summary>
        /// 简易统计报表
        /// </summary>
        /// <returns></returns>
        public static DataTable jtbg(DataTable fttt, string jsgz)
        {
            // Pivots and tallies a caller-supplied table as the query overload does, with no
            // sorting: rows must already be grouped by 复核号 and carry 复核号, 区域, 列名 and 说明 columns.
            DataTable zjsj = new DataTable("zjsj");
            DataTable dt = fttt;
            if (dt.Rows.Count == 0)
            {
                return zjsj;
            }
            string bhdtm = dt.Rows[0]["复核号"].ToString();
            zjsj.Columns.Add("区域");
            zjsj.Columns.Add("复核号");
            zjsj.Rows.Add(new object[] { dt.Rows[0]["区域"].ToString(), bhdtm });
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (bhdtm != dt.Rows[i]["复核号"].ToString())
                {
                    bhdtm = dt.Rows[i]["复核号"].ToString();

                    zjsj.Rows.Add(new object[] { dt.Rows[i]["区域"].ToString(), bhdtm });
                }
                try
                {
                    zjsj.Rows[zjsj.Rows.Count - 1][dt.Rows[i]["列名"].ToString()] = dt.Rows[i]["说明"].ToString();
                }
                catch
                {
                    zjsj.Columns.Add(dt.Rows[i]["列名"].ToString());
                    zjsj.Rows[zjsj.Rows.Count - 1][dt.Rows[i]["列名"].ToString()] = dt.Rows[i]["说明"].ToString();
                }
            }
            //统计
            if (jsgz == "2011年计算规则")
            {
                try
                {
                    zjsj.Columns["客户卡号"].ColumnName = "卡号证件号";
                    zjsj.Columns["工号"].ColumnName = "被监听人";
                    zjsj.Columns.Add("关键项出错次数");
                    zjsj.Columns.Add("非关键项出错次数");
                    zjsj.Columns.Add("关键项出错通数");
                }
                catch
                {

                }
                for (int i = 0; i < zjsj.Rows.Count; i++)
                {
                    zjsj.Rows[i]["关键项出错通数"] = 0;
                    zjsj.Rows[i]["关键项出错次数"] = 0;
                    zjsj.Rows[i]["非关键项出错次数"] = 0;
                }
                for (int i = 0; i < zjsj.Columns.Count; i++)
                {

                    string tm = zjsj.Columns[i].ColumnName.ToString();

                    for (int j = 0; j < zjsj.Rows.Count; j++)
                    {
                        string zt = zjsj.Rows[j][i].ToString().ToUpper();

                        if (tm.Trim().IndexOf("扣分项") > -1)
                        {
                            if (tm.Trim().IndexOf("关键") > -1 && tm.Trim().IndexOf("非关键") == -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数"].ToString());
                                zjsj.Rows[j]["关键项出错通数"] = 1;
                                zjsj.Rows[j]["关键项出错次数"] = Convert.ToInt32(l) + 1;
                            }
                            else if (zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["非关键项出错次数"].ToString() == "" ? "0" : zjsj.Rows[j]["非关键项出错次数"].ToString());
                                zjsj.Rows[j]["非关键项出错次数"] = Convert.ToInt32(l) + 1;
                            }
                        }
                    }
                }
            }
            else if (jsgz == "2012年1月计算规则")
            {
                // No count columns are removed first here, so if the pivot already made one of
                // these names, Add throws and the adds after it in this block are skipped.
                try
                {
                    zjsj.Columns["客户卡号"].ColumnName = "卡号证件号";
                    zjsj.Columns["工号"].ColumnName = "被监听人";
                    zjsj.Columns.Add("关键项出错次数:最终客户需求", typeof(decimal));
                    zjsj.Columns.Add("关键项出错次数:影响合规/风险的关键因素", typeof(decimal));
                    zjsj.Columns.Add("关键项出错次数:影响业务关键因素", typeof(decimal));
                    zjsj.Columns.Add("非关键项出错次数", typeof(decimal));
                    zjsj.Columns.Add("关键项出错通数:最终客户需求", typeof(decimal));
                    zjsj.Columns.Add("关键项出错通数:影响合规/风险的关键因素", typeof(decimal));
                    zjsj.Columns.Add("关键项出错通数:影响业务关键因素", typeof(decimal));
                }
                catch
                {

                }
                try
                {
                    zjsj.Columns.Add("可营销通数", typeof(decimal));
                    // 机会数 is untyped here, so its counts are stored as strings.
                    zjsj.Columns.Add("机会数");
                }
                catch
                {

                }
                for (int i = 0; i < zjsj.Rows.Count; i++)
                {
                    zjsj.Rows[i]["关键项出错次数:最终客户需求"] = 0;
                    zjsj.Rows[i]["关键项出错次数:影响合规/风险的关键因素"] = 0;
                    zjsj.Rows[i]["关键项出错次数:影响业务关键因素"] = 0;
                    zjsj.Rows[i]["非关键项出错次数"] = 0;
                    zjsj.Rows[i]["关键项出错通数:最终客户需求"] = 0;
                    zjsj.Rows[i]["关键项出错通数:影响合规/风险的关键因素"] = 0;
                    zjsj.Rows[i]["关键项出错通数:影响业务关键因素"] = 0;
                    zjsj.Rows[i]["机会数"] = 0;
                    zjsj.Rows[i]["可营销通数"] = 0;
                }
                for (int i = 0; i < zjsj.Columns.Count; i++)
                {
                    string tm = zjsj.Columns[i].ColumnName.ToString().Replace("扣分项", "打分项");
                    for (int j = 0; j < zjsj.Rows.Count; j++)
                    {
                        string zt = zjsj.Rows[j][i].ToString().ToUpper();
                        if (tm.Trim().IndexOf("打分项") > -1)
                        {
                            if (tm.Trim().IndexOf("最终客户需求") > -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数:最终客户需求"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数:最终客户需求"].ToString());
                                zjsj.Rows[j]["关键项出错通数:最终客户需求"] = 1;
                                zjsj.Rows[j]["关键项出错次数:最终客户需求"] = Convert.ToInt32(l) + 1;
                            }
                            else if (tm.Trim().IndexOf("影响合规/风险的关键因素") > -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数:影响合规/风险的关键因素"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数:影响合规/风险的关键因素"].ToString());
                                zjsj.Rows[j]["关键项出错通数:影响合规/风险的关键因素"] = 1;
                                zjsj.Rows[j]["关键项出错次数:影响合规/风险的关键因素"] = Convert.ToInt32(l) + 1;
                            }
                            else if (tm.Trim().IndexOf("影响业务关键因素") > -1 && zt == "NO")
                            {
                                string l = (zjsj.Rows[j]["关键项出错次数:影响业务关键因素"].ToString() == "" ? "0" : zjsj.Rows[j]["关键项出错次数:影响业务关键因素"].ToString());
                                zjsj.Rows[j]["关键项出错通数:影响业务关键因素"] = 1;
                                zjsj.Rows[j]["关键项出错次数:影响业务关键因素"] = Convert.ToInt32(l) + 1;
                            }
                            else if (zt == "NO")
                            {
                                // Unlike the query overload, every uncategorized NO adds to 机会数,
                                // whether or not the name contains 非关键.
                                string l = (zjsj.Rows[j]["非关键项出错次数"].ToString() == "" ? "0" : zjsj.Rows[j]["非关键项出错次数"].ToString());
                                zjsj.Rows[j]["非关键项出错次数"] = Convert.ToInt32(l) + 1;
                                l = (zjsj.Rows[j]["机会数"].ToString() == "" ? "0" : zjsj.Rows[j]["机会数"].ToString());
                                zjsj.Rows[j]["机会数"] = Convert.ToInt32(l) + 1;
                            }
                            else if (zt == "YES")
                            {
                                // Every YES in a 打分项 column adds to 机会数.
                                string l = (zjsj.Rows[j]["机会数"].ToString() == "" ? "0" : zjsj.Rows[j]["机会数"].ToString());
                                zjsj.Rows[j]["机会数"] = Convert.ToInt32(l) + 1;
                            }
                            // Three spellings count: with 打分项非关键13=YES, 可营销通数 becomes 1 here but
                            // stays 0 in the query overload. Since 扣分项 was rewritten, 扣分项非关键13
                            // also matches.
                            if (tm.Trim().IndexOf("打分项13") > -1 || tm.Trim().IndexOf("打分项非关键项13") > -1 || tm.Trim().IndexOf("打分项非关键13") > -1)
                            {
                                if (zt == "YES" || zt == "NO")
                                {
                                    string l = (zjsj.Rows[j]["可营销通数"].ToString() == "" ? "0" : zjsj.Rows[j]["可营销通数"].ToString());
                                    zjsj.Rows[j]["可营销通数"] = Convert.ToInt32(l) + 1;
                                }
                            }
                        }
                    }
                }
            }
            return zjsj;
        }
    }
}
