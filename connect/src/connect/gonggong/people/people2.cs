/*
 * Builds the staff table for a team prefix as it stood on a given date. It first selects the staff
 * employed on that date from 信审员工信息. It then adds people who have a 岗位变动 row after that date and
 * whose former department starts with the prefix. Finally, each row's 班别 and 组别号 are set back to
 * the pre-transfer department and then passed through the 组别 mapping. The static zb table is
 * shared by the helpers: zbjs fills it while tj runs, cxygxx replaces it, and cxzd2 reads that
 * replacement. The calls inside cxygxx must therefore keep their current order.
 */
using System;
using System.Data;
using connect.gonggong.people.zb;

namespace connect.gonggong.people
{
    public class people2
    {

        public class cxyg
        {
            /// <summary>
            /// Holds 组别 rows with a non-empty 组别映射. cxzd2 uses their 组别号映射 values to widen the
            /// transfer filter.
            /// </summary>
            static DataTable zb;
            /// <summary>
            /// zdm is the raw select list. It must include 新工号, 班别 and 组别号, because the code below
            /// reads and writes those columns by name.
            /// </summary>
            public static DataTable cxygxx(string zbh, string qttj, string shij,string zdm)
            {
                string aa = tj(zbh, qttj, shij);

           
                string cmd = "select " + zdm + " from 信审员工信息 where " + aa;

           

                DataTable dt = dbmanager.GetFile(cmd);


                // zbbhcl.zbbhqf builds a teamno condition from zbh. If it returns an empty string,
                // every mapped 组别 row is loaded. Either way, this replaces the zb that zbjs
                // filled.
                string bb = zbbhcl.zbbhqf("teamno", zbh);

                string cc = "len(组别映射)>0";
                if (bb.Length>0)
                {
                    cc = "("+bb+") and "+ cc;
                }
                zb = dbmanager.GetFile("select * from 组别 where " + cc);


                string bjhj = cxzd2(shij, zbh.Trim());

                cmd = "select id,姓名,工号,调前部门,调后部门,调动原因,调后部门编号,调前部门编号,调动时间  from 岗位变动 where " + bjhj+" order by 调动时间 asc";

              DataTable bb2 = dbmanager.GetFile(cmd);  //查出员工变动 


                  DataRow jra;    
                   DataRow[] sel1;



                    foreach (DataRow dr in bb2.Rows)   //通过岗位变动 ，将信息添加进帐套  对与 该 组织内  
                    {
                       
                            jra = dr;
                            // Column 2 of a 岗位变动 row is 工号; this checks whether that person is
                            // already in the result.
                            sel1 = dt.Select("新工号='" + jra[2] + "'", string.Empty);
                            // Skips rows whose 调前部门编号 is shorter than the prefix. This also keeps
                            // the Substring call below from throwing.
                            if (jra[7].ToString().Length < zbh.Length) continue;
                            // Adds only people who are not yet in the result and whose former
                            // department starts with zbh, meaning they left the team after shij.
                            // For example, zbh "A1" matches 调前部门编号 "A102".
                            if (sel1.Length <= 0 && jra[7].ToString().Substring(0, zbh.Length).Trim()==zbh)
                            {
                                cmd = "select top 1 " + zdm + " from 信审员工信息 where 新工号='" + jra[2] + "'";
                                DataTable dd = dbmanager.GetFile(cmd);
                                DataRow[] sel = dd.Select();
                                for (int jj=0; jj < sel.Length; jj++)
                                  {
                                     dt.ImportRow(sel[jj]);
                                   }
                            }

                        
                    }


                    //  信审员工信息  添加完了
                   // 然后处理 班别问题

                    foreach(DataRow dr in dt.Rows)
                    {
                        jra=dr;

                        // bb2 is sorted by 调动时间 ascending, so sel1[0] is the first transfer after
                        // shij. Its 调前部门 is therefore the department the person was in on that
                        // date.
                        sel1=bb2.Select("工号='"+jra["新工号"].ToString()+"'",string.Empty);

                        if(sel1.Length>0)
                        {
                            jra["班别"]=sel1[0]["调前部门"].ToString();
                            jra["组别号"]=sel1[0]["调前部门编号"].ToString();
                        }


                         // A second remap: if 组别号 appears as a 组别号映射 in zb, the row takes that 组别
                         // row's typename and teamno.
                         sel1=zb.Select("组别号映射='"+jra["组别号"].ToString()+"'",string.Empty);

                        if(sel1.Length>0)
                        {
                          jra["班别"]=sel1[0]["typename"].ToString();
                            jra["组别号"]=sel1[0]["teamno"].ToString();
                        }
                    }


               
                    return dt;
                }





                   


            






            /// <summary>
            /// Builds the WHERE clause: employed on sj (hired on or before it, and not left before
            /// it), plus the team prefix from zbjs when zbh is given. qita is appended in
            /// parentheses as raw SQL.
            /// </summary>
            private static string tj(string zbh, string qita, string sj)
            {
                string abc = "";


   //  某时间 内 那些 开引用人员

                abc = "(入职时间<='" + sj + "' and (离职时间 is null or 离职时间>='" + sj + "'))";


                if (zbh.Length > 0)
                {

                    abc = abc + " and (" + zbjs(zbh,"组别号")+")";
                }
                if (qita.Length > 0)
                {
                    abc = abc + " and (" + qita + ")";
                }
               

                return abc;
            }



            /// <summary>
            /// Returns left(zd,n)='zbh', then one OR term for each 组别号映射 of the mapped 组别 rows
            /// whose teamno starts with zbh. This lets staff recorded under a mapped number match
            /// as well. It also replaces the static zb as a side effect.
            /// </summary>
            private static string zbjs(string zbh, string zd)
            {
                string abc="";
                 string ab3 = "";

                abc = "left(" + zd + "," + zbh.Length.ToString() + ")='" + zbh + "'";

                zb = dbmanager.GetFile("select * from 组别 where left(teamno," + zbh.Length.ToString() + ")='" + zbh + "'"+" and len(组别映射)>0");
                for (int i = 0; i < zb.Rows.Count; i++)
                {
                    ab3 = zb.Rows[i]["组别号映射"].ToString().Trim();
                    abc = abc + " or left(" + zd + "," + ab3.Length.ToString() + ")='" + ab3 + "'";
                }

                return abc;
            }




            /// <summary>
            /// Filters 岗位变动 to rows after shij. If zbh ends in "P", the rest of zbh is a LIKE
            /// search on 工号 or 姓名. Otherwise, either the before or the after department number must
            /// start with zbh or with any 组别号映射 in zb. The final ")" closes the group opened before
            /// that loop. An empty zbh leaves only the date condition.
            /// </summary>
            private static string cxzd2(string shij, string zbh)
            {
                string gj = "";
                gj = "调动时间>'" + shij + "'";
                if (zbh.Length > 0)
                {
                  
                    if (zbh.Substring(zbh.Length - 1, 1) == "P")
                    {
                        string ming = zbh.Substring(0, zbh.Length - 1).Replace("'", "''");
                        gj = gj + " and (工号 like '%" + ming + "%' or 姓名 like '%" + ming + "%')";
                    }
                    else
                    {
                        gj = gj + " and (left(调前部门编号," + zbh.Length.ToString() + ")='" + zbh + "' or left(调后部门编号," + zbh.Length.ToString() + ")='" + zbh + "'";
                        
                      if (zb.Rows.Count > 0)
                        {
                            for (int i = 0; i < zb.Rows.Count; i++)
                            {
                                string abc= zb.Rows[i]["组别号映射"].ToString().Trim();
                                gj = gj   + " or left(调前部门编号," + abc.Length.ToString() + ")='" + abc + "' or left(调后部门编号," + abc.Length.ToString() + ")='" + abc + "'";
                            }
                        }
                       
                      gj += ")";
                    
                    
                    }
                }

                return gj;
            }
        }
    }
}
