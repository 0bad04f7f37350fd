/*
 * Builds the performance table for month yf, scheme fl, team prefix zb and an optional name or
 * number search qt. First it loads the scheme and its indicators. It then takes the staff active
 * on the month's first day whose 员工技能 contains the scheme's 分类, and adds one column per indicator.
 * Database-sourced indicators are filled from grouped queries. After that, formula indicators run
 * level by level (0, then 1, then the rest), followed by the scoring items and the level-2/hidden
 * items, all through jixiaohsdy helpers. The static tc, tctj1 and tctj2 hold this call's exclusion
 * conditions, which are read while each query is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using connect.jixiao.jixiaohsdy;

namespace connect.jixiao
{
    public class jieguob
    {
        /// <summary>
        /// The indicator rows for the scheme, ordered by 顺序. Each 考核项 becomes a column of the
        /// result.
        /// </summary>
        private static DataTable jxkhzbb = new DataTable("jx");
        /// <summary>
        /// Exclusion conditions built from 绩效调整表 for the month: tctj1 by jxtzb.tzb(tc,1) and tctj2
        /// by tzb(tc,0). tctj2 applies when 是否含班长 is True, and tctj1 applies otherwise.
        /// </summary>
        private static string tctj1,tctj2;
        private static DataTable tc = new DataTable("jxc");

        public static DataTable jx(string yfk,string yf,string fl,string zb,string qt)
        {
            string abc = "月份='" + yf.Replace("'", "''") + "'";
            tc = dbmanager.GetFile("select * from 绩效调整表 where " + abc);
             tctj1=jxtzb.tzb(tc,1);
              tctj2=jxtzb.tzb(tc,0);
            
           
            

   // 第一步  确定出 有那些考核项目


            abc = "id='" + fl.Replace("'", "''") + "'";
            DataTable chafl = dbmanager.GetFile("select * from 绩效考核方案 where " + abc);
            // Rows[0] throws if fl matches no scheme. When 含进班时间 is "是", the 进班时间 column is added,
            // which the 进班完整月 formula reads.
            string jbsjt = chafl.Rows[0]["含进班时间"].ToString();
            string txsxz = "";
            txsxz="left(组别号,"+System.Convert.ToString( zb.Length)+")='"+zb.Replace("'", "''")+"'";
            string i = chafl.Rows[0]["id"].ToString();
            string ii = i;   //绩效方案数据库的  id

            jxkhzbb = dbmanager.GetFile("select * from 绩效考核指标表 where 方案号=" + i.ToString()+" order by 顺序");

            string kshij = yf + "01";
            kshij = connect.shij.shijzh.liutoshi(kshij).ToString();   // 取得 年月的 第一天
            // Staff must be hired by the reference day, not have left before it, and have a 组别号
            // that starts with zb.
            txsxz = "入职时间<='" + kshij + "' and (离职时间 is null or 离职时间>='" + kshij + "') and " + txsxz;
            if (qt.Trim().Length > 0)
            {
                string qtsafe = qt.Replace("'", "''");
                txsxz = txsxz + " and (新工号 like '%" + qtsafe + "%' or 姓名 like '%" + qtsafe + "%')";
            }


           string lia="组别 as 班别,姓名,新工号,组别号,员工技能,所辖组别";
            if(jbsjt=="是")  lia="组别 as 班别,姓名,新工号,组别号,员工技能,进班时间,所辖组别";
            DataTable  Rens = connect.gonggong.people.ygcx.cxygxx2(txsxz, kshij, zb.ToString(), lia);



           DataView dvdt = new DataView(Rens);
           
           // Keeps only staff whose 员工技能 contains the scheme's 分类.
           dvdt.RowFilter = "员工技能 like '%" + chafl.Rows[0]["分类"].ToString() + "%'";
            Rens = dvdt.ToTable();
            DataTable dre = new DataTable("rens");
            dre = Rens;
            // 总分 comes before the indicator columns, which follow in 顺序 order.
            dre.Columns.Add("总分");
            for (int d = 0; d < jxkhzbb.Rows.Count; d++)
            {
                string zh = jxkhzbb.Rows[d]["考核项"].ToString();
                dre.Columns.Add(zh);
                
            }

     // 从数据库中查出  ，考核指标里的数据库的个数 进行安排


            chafl = dbmanager.GetFile("select DISTINCT 数据库名称,数据库字段名,考核项,关键字段,绩效动作,条件,统计项目,剔除异常,员工工号码,是否含班长 from 绩效考核指标表 where 方案号=" + ii.ToString() + " and 数据来源='数据库'");

             // Groups the database indicators into one query per distinct source. Rows that share
             // the same table, condition, statistic level, exclusion flag, employee-number column,
             // 班长 flag and key field become one jlcx row, and their aggregate expressions are
             // joined in 查询字段.
             DataTable jlcx = new DataTable("jlcx");

             jlcx.Columns.Add("数据库名");

             jlcx.Columns.Add("查询字段");
             jlcx.Columns.Add("关键字段");
             jlcx.Columns.Add("条件");
             jlcx.Columns.Add("统计项目");
             jlcx.Columns.Add("剔除异常");
             jlcx.Columns.Add("个人工号码");
             jlcx.Columns.Add("是否含班长");

             foreach (DataRow dr in chafl.Rows)
            {
                string zb1 = dr["数据库名称"].ToString().Trim();
                // For 组计数, the source becomes a derived table of distinct key and employee number,
                // aliased jj. The WHERE clause is later inserted before ") as jj".
                if (dr["绩效动作"].ToString() == "组计数") zb1 = "(select DISTINCT " + dr["关键字段"] + "," + dr["员工工号码"].ToString() + " from " + zb1 + ") as jj";
                // The defaults below are used when a field is blank: 条件 "无", 统计项目 "个人", both flags
                // "False" and employee column 新工号.
                string zb2 = "无";
                if (dr["条件"].ToString().Trim().Length > 0) zb2 = dr["条件"].ToString().Trim();
                string zb3 = "个人";
                if (dr["统计项目"].ToString().Trim().Length > 0) zb3 = dr["统计项目"].ToString().Trim();

                string zb4 = "False";
                if (dr["剔除异常"].ToString().Trim() == "True") zb4 = "True";
                string zb5 = "False";
                if (dr["是否含班长"].ToString().Trim() == "True") zb5 = "True";

                string zb7 = "新工号";
                if (dr["员工工号码"].ToString().Trim().Length > 0) zb7 = dr["员工工号码"].ToString().Trim();

                string zb6 = dr["关键字段"].ToString().Trim(); 


                DataRow[] drw = jlcx.Select("数据库名='" + zb1 + "' and 条件='" + zb2 + "' and 统计项目='" + zb3 + "' and 剔除异常='" + zb4 + "' and 个人工号码='" + zb7 + "' and 是否含班长='" + zb5 + "'and 关键字段='"+zb6+"'", string.Empty);
                if (drw.Length > 0)
                {
                    foreach (DataRow D1 in jlcx.Rows)
                    {
                        if (D1["数据库名"].ToString() == zb1 && D1["条件"].ToString() == zb2 && D1["关键字段"].ToString() == dr["关键字段"].ToString())
                        {
                            // tjjfx.gs builds the aggregate expression from the action and field.
                            // It is aliased by the indicator name so that the result column
                            // matches the dre column of the same name.
                            D1["查询字段"] = D1["查询字段"].ToString()+ "," + jixiaohsdy.tjjfx.gs(dr["绩效动作"].ToString(), dr["数据库字段名"].ToString()) + " as " + dr["考核项"].ToString();
                        }
                    }

                }
                else
                {
                    DataRow drnew = jlcx.NewRow();
                    drnew[0] = zb1;
                    drnew[2] = dr["关键字段"]; 
                    drnew[1] = jixiaohsdy.tjjfx.gs(dr["绩效动作"].ToString(), dr["数据库字段名"].ToString()) + " as " +  dr["考核项"].ToString();
                    drnew[3] = zb2;
                    drnew["统计项目"] = zb3;
                    drnew["剔除异常"] = zb4;
                    drnew["个人工号码"] = zb7;
                    drnew["是否含班长"] = zb5;
                    jlcx.Rows.Add(drnew);
                }

           }

   // 用字段 数据库中 取出 数据
              foreach (DataRow dr in jlcx.Rows)
            {


                // cxpd.gstosz builds the base condition for this table and month.
                string zb1=cxpd.gstosz(dr["数据库名"].ToString(),yf);

                // A stored condition writes its quotes as "/", so these are turned back into
                // single quotes before the condition is appended.
                if (dr["条件"].ToString() != "无") zb1 = zb1 + " and (" + dr["条件"].ToString().Replace("/", "'") + ")";
                // The exclusion is applied only when the source is flagged and tctj1 is non-empty.
                // 新工号 in the condition is renamed to this source's employee-number column.
                if (dr["剔除异常"].ToString() == "True" && tctj1.Trim().Length > 0)
                {
                    if (dr["是否含班长"].ToString() == "True")
                    {
                        zb1 = zb1 +" and "+ tctj2.ToString().Replace("新工号",dr["个人工号码"].ToString());
                    }
                    else
                    {
                        zb1 = zb1 + " and " + tctj1.ToString().Replace("新工号",dr["个人工号码"].ToString());
                    }
                }
                



                string aa = "select " + dr["关键字段"].ToString() + ", " + dr["查询字段"].ToString() + " from " + dr["数据库名"].ToString();

                // For 组计数 sources, the WHERE clause goes inside the derived table, before the
                // alias.
                if (aa.IndexOf(") as jj") > -1)
              {
                  aa = aa.Replace(") as jj", " where " + zb1 + ") as jj");
              }
              else
              {
                  if (zb1.Length > 0) aa = aa + " where " + zb1;
              }
              // Grouping by the key field gives one result row per key value with its aggregates.
              aa = aa + " group by " + dr["关键字段"].ToString();
              DataTable jjg = dbmanager.GetFile(aa);



              // Chooses the dre column matched against the key: 新工号 for personal items, 组别号 for
              // 组别, 所辖组别 for 群组.
              string ziz = "新工号";

              if (dr["统计项目"].ToString() == "组别") ziz = "组别号";

              if (dr["统计项目"].ToString() == "群组") ziz = "所辖组别";

              for (int o = 0; o < dre.Rows.Count; o++)
              {
                  string ahgxzb = dr["关键字段"].ToString();

                  string jj = dre.Rows[o][ziz].ToString();

                  // titi expands a slash-separated value into key='a' or key='b', so a 所辖组别
                  // listing several teams matches all of their rows.
                  string jj1 = titi(ahgxzb, jj.ToString());




                  DataRow[] drjl = jjg.Select(jj1, string.Empty);

                  if (drjl.Length > 0)
                  {
                      // Column 0 is the key, so the aggregates start at 1. For each one, the
                      // values of all matched rows are summed and non-numeric values are skipped.
                      // For example, 所辖组别 "A1/A2" with values 3 and 4 gives 7.
                      for (int v = 1; v < jjg.Columns.Count; v++)
                      {
                          decimal jg = new decimal(0);



                          for (int vv = 0; vv < drjl.Length; vv++)
                          {
                              try
                              {
                                  decimal h = System.Convert.ToDecimal(drjl[vv][jjg.Columns[v].ColumnName.ToString()].ToString());
                                  jg = jg + h;
                              }
                              catch
                              {

                              }
                          }

                          // Staff with no matching rows keep that column empty.
                          dre.Rows[o][jjg.Columns[v].ColumnName.ToString()] = jg.ToString();

                      }
                  }
              }
         

          }

//计算考核指标  0级别的 的 结果值


           DataTable jsgs= dbmanager.GetFile("select 考核项,公式,条件,记分项,最高值,是否为负,剔除异常,是否含班长 from 绩效考核指标表 where 方案号=" + ii.ToString() + " and 数据来源='公式' and (级别='0' or 级别='隐藏0')");
            // Level-0 and hidden-0 formulas receive the month and both exclusion conditions joined
            // by "$". gsjx0 splits them again by position.
            dre = jixiaohsdy.jxghtszd.gsjx0(jsgs, dre,yf,tctj1+"$"+tctj2);


           // Level 1 and hidden 1 run first, then every other level, then scoring and level-2
           // items.
           jsgs= dbmanager.GetFile("select 考核项,公式,条件,记分项,最高值,是否为负 from 绩效考核指标表 where 方案号=" + ii.ToString() + " and 数据来源='公式' and (级别='1' or 级别='隐藏1')");
           dre = jixiaohsdy.jixgsjs.gsjx(jsgs, dre);

           jsgs = dbmanager.GetFile("select 考核项,公式,条件,记分项,最高值,是否为负 from 绩效考核指标表 where 方案号=" + ii.ToString() + " and 数据来源='公式' and 级别<>'0' and 级别<>'1' and 级别<>'隐藏0' and 级别<>'隐藏1'");
           dre = jixiaohsdy.jixgsjs.gsjx(jsgs, dre);

            jsgs= dbmanager.GetFile("select DISTINCT 考核项 from 绩效考核指标表 where 方案号=" + ii.ToString() + " and 记分项='True'");
            dre = jixiaohsdy.tjjfx.ysdfx(jsgs, dre);
           
           jsgs =dbmanager.GetFile("select DISTINCT 考核项 from 绩效考核指标表 where 方案号=" + ii.ToString() + " and (级别='2'  or 级别='隐藏1' or 级别='隐藏0' or 级别='隐藏4')");
           dre = jixiaohsdy.tjjfx.q2(jsgs, dre);



           // Drops the helper column 所辖组别 from the output. The empty catch ignores the case where
           // the column is absent.
           try
           {
               dre.Columns.Remove("所辖组别");
           }
           catch
           {
           }


           return dre;
        }



   //关联
        private static string titi(string k1, string k2)
        {
            string abc = "";
          
                string[] cll = k2.Split('/');
                if (cll.Length > 0)
                {
                    for (int ddd = 0; ddd < cll.Length; ddd++)
                    {
                        if (abc == "")
                        {
                            abc =  k1 + "='" + cll[ddd].ToString() + "'";
                        }
                        else
                        {
                            abc = abc + " or " + k1 + "='" + cll[ddd].ToString() + "'";
                        }
                    }
                }

            return abc;
        }







    }
}
