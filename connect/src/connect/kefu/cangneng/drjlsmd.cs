/*
 * Lists line-C staff for one day whose on-duty time, taken from clock records, is at most a
 * threshold and who handled calls. It then adds sign-in and overtime hours and scores each
 * person's output against a standard chosen by join date. The working table dd is narrowed step by
 * step with DataView filters, and each step matches 新工号 against a newly fetched table. Because of
 * this, the order of the steps decides which columns are already filled when each filter runs.
 */
using connect.gonggong.people;
using connect.gonggong.qita;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;



namespace connect.kefu.cangneng
{
    public class drjlsmd
    {
        public static DataTable kfcnrs(string tj, string rq, string zbbh,bool cfsj,string zgsjbz,DateTime sj11,DateTime sj22,string s1,string s2,string s3,bool zgsj)
        {
            //筛选出本日的所有人员
            DataTable dd=new DataTable("dd");

            dd=ygcx.cxygxx2(tj, rq, "C", "组别 as 班别,新工号,姓名,组别号,进班时间");

            dd.Columns.Add("在岗时间",typeof(Decimal));dd.Columns.Add("签到时长",typeof(Decimal));dd.Columns.Add("加班时间",typeof(Decimal));dd.Columns.Add("签到+加班",typeof(Decimal));dd.Columns.Add("当日产量",typeof(Decimal));  

            // zbbh supplies the whole where clause for the clock records.
            DataTable dt=dbmanager.GetFile("select 部门名称,工号,姓名,space(10) as 组别,日期,上班时间,下班时间 from 打卡记录 where "+zbbh);

            DataTable ft =dbmanager.GetFile("select * from C_工时登记表  where left(调后部门编号,1)='C' and 时间='"+shijzh.shito8(rq).Replace("'", "''")+"'");

            dt.Columns.Add("在岗时间",typeof(Decimal));

            for(int i=0;i<dt.Rows.Count;i++)
            {
                try
                {
                    DateTime sj1 = Convert.ToDateTime(dt.Rows[i]["下班时间"].ToString());
                    DateTime sj2 = Convert.ToDateTime(dt.Rows[i]["上班时间"].ToString());
                    string gh = dt.Rows[i]["工号"].ToString();
                    TimeSpan ts = sj1 - sj2;
                    // Seconds from clock-in to clock-out; for example, 09:00 to 18:30 gives 34200
                    // seconds, which is 9.5 hours.
                    Decimal ts1 = ts.Seconds + ts.Minutes * 60 + ts.Hours * 60 * 60 + ts.Days * 3600 * 60;
                    if (cfsj)
                    {
                        // With cfsj, spans over 5 hours lose one hour. The person's first 工时 entry
                        // then takes one more hour for 分段班 and three for 天地班, so 9.5 hours with
                        // 分段班 becomes 7.5.
                        if (Math.Round(ts1 / 3600, 2) > 5) { ts1 = ts1 - 3600; }
                        DataRow[] drr = ft.Select("工号='" + gh.ToString() + "'");
                        if (drr.Length > 0)
                        {
                            string sb = drr[0]["今日工时"].ToString().Trim();
                            if (sb.IndexOf("分段班") > -1) { ts1 = ts1 - 3600; }
                            if (sb.IndexOf("天地班") > -1) { ts1 = ts1 - 3 * 3600; }
                        }
                    }

                    // Rows whose times fail to parse are caught and keep a null 在岗时间.
                    dt.Rows[i]["在岗时间"] = Math.Round(ts1 / 3600, 2);
                }
                catch
                { }
             }

            
            for (int i = 0; i < dd.Rows.Count; i++)
            {
                try
                {
                    // The first clock row for the job number wins.
                    DataRow[] dcc=dt.Select("工号='"+dd.Rows[i]["新工号"].ToString()+"'");
                    if(dcc.Length>0)
                    {
                        dd.Rows[i]["在岗时间"] = dcc[0]["在岗时间"].ToString();
                    }
                }
                catch
                { }
            }

            DataView dv=new DataView(dd);
            // zgsjbz becomes part of the filter expression text; for example, "8" keeps people
            // with at most 8 hours.
            dv.RowFilter="在岗时间<="+zgsjbz;
            dd=dv.ToTable();
            dt = dbmanager.GetFile("select * from CW_客服坐席在线 where 日期='"+rq.ToString().Replace("'", "''")+"'");

            for (int i = 0; i < dd.Rows.Count; i++)
            {
                // These zero defaults let the sum below convert when there is no overtime.
                dd.Rows[i]["签到+加班"] = 0; dd.Rows[i]["加班时间"] = 0;
                try
                {
                    DataRow[] dcc = dt.Select("新工号='"+dd.Rows[i]["新工号"].ToString()+"'");
                    if(dcc.Length>0)
                    {
                        // 签到总时长 is in seconds; for example, 27000 becomes 7.5 hours.
                        dd.Rows[i]["签到时长"] = Math.Round(Convert.ToDecimal(dcc[0]["签到总时长"].ToString()) / 3600, 2);
                        dd.Rows[i]["当日产量"] = Convert.ToDecimal(dcc[0]["受理数"].ToString());
                    }
                }
                catch
                {}
            }


            dv=new DataView(dd);
            dv.RowFilter="当日产量>0";
            dd=dv.ToTable();
            //调取加班时长，并计算出加班工时和签到时长之和
            dt=dbmanager.GetFile("select * from CW_客服加班表 where 日期='"+rq.ToString().Replace("'", "''")+"'");
            for (int i = 0; i < dd.Rows.Count; i++)
            {
                try
                {
                    // A sum over no rows is DBNull, and its empty text fails to store in the
                    // decimal column. The catch then keeps the 0 default.
                    dd.Rows[i]["加班时间"] = dt.Compute("sum([时间])", "工号='" + dd.Rows[i]["新工号"].ToString() + "'").ToString();
                }
                catch
                {}
                // This line runs outside the try. 签到时长 is set for every remaining row, because
                // 签到时长 is assigned before 当日产量 and the 当日产量 filter kept only rows where both were
                // filled.
                dd.Rows[i]["签到+加班"] = Convert.ToDecimal(dd.Rows[i]["加班时间"].ToString()) + Convert.ToDecimal(dd.Rows[i]["签到时长"].ToString());


            }

            //加入进组类别
            dd.Columns.Remove("组别号");
            dd.Columns.Add("进组类别");dd.Columns.Add("标准",typeof(Decimal));dd.Columns.Add("超标数量",typeof(Decimal));

            DateTime dt1 = sj11;DateTime dt2 = sj22;
            for (int i = 0; i < dd.Rows.Count; i++)
            { 
                try
                {
                    DateTime sj = Convert.ToDateTime(dd.Rows[i]["进班时间"].ToString());
                    // sj11 must be the later cutoff. Join dates on or after sj11 use s1, those on
                    // or after sj22 use s2, and older ones use s3. The labels are fixed text
                    // whatever the cutoffs are.
                    if (sj >= dt1)
                    {
                        dd.Rows[i]["进组类别"] = "3个月内"; dd.Rows[i]["标准"] = s1;

                        // Excess output is floored at zero; for example, 130 against 100 gives 30
                        // and 90 gives 0. An unparsable 进班时间 leaves all three columns empty.
                        Decimal sj3=Convert.ToDecimal(dd.Rows[i]["当日产量"].ToString())-Convert.ToDecimal(dd.Rows[i]["标准"].ToString());
                        if(sj3<0){sj3=0;}
                        dd.Rows[i]["超标数量"]=sj3.ToString();
                    }
                    else if (sj >= dt2)
                    { dd.Rows[i]["进组类别"] = "3-6个月"; dd.Rows[i]["标准"] = s2;
                        Decimal sj3=Convert.ToDecimal(dd.Rows[i]["当日产量"].ToString())-Convert.ToDecimal(dd.Rows[i]["标准"].ToString());
                        if(sj3<0){sj3=0;}
                        dd.Rows[i]["超标数量"]=sj3.ToString();
                    }
                    else
                    {
                        dd.Rows[i]["进组类别"] = "半年以上"; dd.Rows[i]["标准"] = s3;
                        Decimal sj3=Convert.ToDecimal(dd.Rows[i]["当日产量"].ToString())-Convert.ToDecimal(dd.Rows[i]["标准"].ToString());
                        if(sj3<0){sj3=0;}
                        dd.Rows[i]["超标数量"]=sj3.ToString();
                    }
                }
                catch
                { }
            }

            if(zgsj)
            {
                // This optional last filter keeps only people whose on-duty time exceeds sign-in
                // plus overtime.
                dv=new DataView(dd); dv.RowFilter="在岗时间>签到时长+加班时间";
                dd=dv.ToTable();
            }

            return dd;
        }
    }
}
