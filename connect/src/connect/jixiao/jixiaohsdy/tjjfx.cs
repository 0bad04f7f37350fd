/*
 * Helpers for a performance result table. ysdfx adds, for each result row, the columns named by
 * ft's 考核项 values into 总分. q2 then removes those same columns. gs maps an operator name to a
 * DataTable aggregate expression. ysdfx and q2 change and return the table they are given.
 */
using System;
using System.Data;
using System.Windows.Forms;
namespace connect.jixiao.jixiaohsdy
{
    public class tjjfx
    {
        #region 以上方式统计分析以副作用方式影响绩效分析结果集
        public static DataTable ysdfx(DataTable ft,DataTable jieguo)//根据gs算总分
        {
            string zdm;
            string value;
            double score;
            foreach (DataRow row in jieguo.Rows)
            {
                // Resetting to 0 first keeps repeated runs from piling up.
                row["总分"] = 0m;
                foreach (DataRow item in ft.Rows)
                {
                    zdm = item["考核项"].ToString();
                    value = row[zdm].ToString();
                    if ((value == "-") || (value == ""))
                        value = "0";
                    score = Convert.ToDouble(value);
                    // E.g. items "3.5" and "-" give a 总分 of 3.5.
                    row["总分"] = Convert.ToDouble(row["总分"].ToString()) + score;
                }
            }
            return jieguo;
        }
        public static DataTable q2(DataTable ft, DataTable jieguo)//删除用作计算的字段 
        {
            foreach (DataRow item in ft.Rows)
            {
                // Removal throws if a name is missing, including when the same 考核项 appears twice
                // in ft.
                jieguo.Columns.Remove(item["考核项"].ToString());
            }
            return jieguo;
        }
        public static string gs(string ysf, string zd)//根据运算符来获得相应的dbcompute运算方式
        {
            // An unknown operator name gives "". 组计数 yields the same count expression as 计数.
            string gs="";
            if (ysf == "求和")
            {
                gs = "sum(" + zd + ")";
            }
            else if (ysf == "计数")
            {
                gs = "count(" + zd + ")";
            }
            else if (ysf == "最大值")
            {
                gs = "max(" + zd + ")";
            }
            else if (ysf == "平均值")
            {
                gs = "avg(" + zd + ")";
            }            
            else if (ysf == "组计数")
            {
                gs = "count("+zd+")";
            }
            return gs;       
        }
        #endregion
    }
}
