/*
 * Reshapes attendance sheets in two steps. kefszh1 turns a wide sheet, with one row per person and
 * one column per day from index 4 on, into one row per person and day. kefszh2 reads the columns
 * that kefszh1 writes. It turns each day's 今日工时 text into hours under the matching attendance or
 * leave column, one output row per input row.
 */
using System;
using System.Data;

namespace connect.kefu.gongs
{
    public class gongszh
    {
        public static DataTable kefszh1(DataTable yfk)
        {
            DataTable dtt = new DataTable("gs1");
            dtt.Columns.Add("组别号");
            dtt.Columns.Add("是否上海外派");
            dtt.Columns.Add("组别");
            dtt.Columns.Add("姓名");
            dtt.Columns.Add("工号");
            dtt.Columns.Add("时间");
            dtt.Columns.Add("今日工时");
            dtt.Columns.Add("调动原因");
            dtt.Columns.Add("调后部门");
            dtt.Columns.Add("调后部门编号");
            dtt.Columns.Add("是否轮岗");

            for (int kk = 0; kk < yfk.Rows.Count; kk++)
            {
                // The first four columns are skipped. Each later column is one day, and
                // connect.shij.shijzh.shito6 converts its name into 时间. So 2 people with 35
                // columns yield 2 × 31 = 62 rows.
                for (int j = 4; j < yfk.Columns.Count; j++)
                {
                    string zbh = yfk.Rows[kk]["组别编号"].ToString();
                    // Spaces are removed from the group name, and that name is also copied to
                    // 调后部门.
                    string zb = yfk.Rows[kk]["组别"].ToString().Replace(" ", "");
                    string xm = yfk.Rows[kk]["姓名"].ToString();
                    string gh = yfk.Rows[kk]["新工号"].ToString();
                    string rq = connect.shij.shijzh.shito6(yfk.Columns[j].ColumnName.ToString());
                    string gs = yfk.Rows[kk][j].ToString();
                    // 是否上海外派 gets the fixed text "武汉", 调后部门编号 repeats the group number, and 调动原因
                    // and 是否轮岗 stay null.
                    dtt.Rows.Add(zbh, "武汉",zb,xm,gh,rq,gs,null,zb,zbh,null);
                }
            }
            return dtt;
        }

        /// <summary>
        /// Turns the per-day rows from kefszh1 into per-day hour counts, one output row per input
        /// row.
        /// </summary>
        public static DataTable kefszh2(DataTable yfk)
        {
            DataTable dtt = new DataTable("gs1");
            dtt.Columns.Add("组别");
            dtt.Columns.Add("年月");
            dtt.Columns.Add("姓名");
            dtt.Columns.Add("工号");
            dtt.Columns.Add("AP");
            dtt.Columns.Add("NA");
            dtt.Columns.Add("加班");
            dtt.Columns.Add("调休");
            dtt.Columns.Add("年假");
            dtt.Columns.Add("病假");
            dtt.Columns.Add("事假");
            dtt.Columns.Add("婚假");
            dtt.Columns.Add("产假");
            dtt.Columns.Add("丧假");
            dtt.Columns.Add("培训/公务/公差");
            dtt.Columns.Add("其他假");
            dtt.Columns.Add("旷工");
            dtt.Columns.Add("借出");
            dtt.Columns.Add("迟到");
            dtt.Columns.Add("早退");
            dtt.Columns.Add("不正常考勤");
            dtt.Columns.Add("借出组别");
            dtt.Columns.Add("加班J");
            dtt.Columns.Add("加班JS");
            dtt.Columns.Add("组别编号");
            dtt.Columns.Add("借出组别编号");
            dtt.Columns.Add("在册人数");
            dtt.Columns.Add("工作日J");
            dtt.Columns.Add("工作日JS");
            dtt.Columns.Add("休息日J");
            dtt.Columns.Add("休息日JS");
            for (int kk = 0; kk < yfk.Rows.Count; kk++)
            {
                string zb = yfk.Rows[kk]["组别"].ToString();
                string nytime = yfk.Rows[kk]["时间"].ToString();
                string xm = yfk.Rows[kk]["姓名"].ToString();
                string gh = yfk.Rows[kk]["工号"].ToString();
                string zbbh = yfk.Rows[kk]["组别号"].ToString();
                // Only AP, 调休, 年假, 病假, 事假, 婚假, 产假, 丧假, 培训/公务/公差 and 其他假 can change below. The
                // other counters stay 0, so NA, 加班, 旷工 and the J and JS columns are written as 0.
                int ll 	 =0;//AP
		        int mm=0; //NA
		        int nn=0; //加班
		        int oo=0; //调休
		        int pp=0; //年假
		        int qq=0; // 病假
		        int rr=0; //事假
		        int ss =0; //婚假
		        int tt=0;	//产假
		        int uu=0;	// 丧假
		        int vv=0;	//培训/公务/公差
		        int ww=0;	//其他假
		        int xx=0;	//旷工
		        int yy=0;	//借出
		        int zz=0;	//迟到
		        int aa=0;	//早退
		        int bb=0;	//不正常考勤

                int cc=0;	//工作日J
                int dd=0; //工作日JS
                int ee=0;	//休息日J
                int ff=0; //休息日JS
		        string gs = yfk.Rows[kk]["今日工时"].ToString();
		        // An empty value or "休息日" leaves every counter at 0. Exact trimmed leave words
		        // give 8 hours, and the half-day forms "年假0.5", "0.5年假" and "病假0.5" give 4. "全天还休"
		        // counts as 调休, "其它" as 其他假 and "培训" as 培训/公务/公差. Any other text, such as a
		        // number, counts as 8 hours of AP.
		        if (gs.Trim() != "" && gs.Trim() != "休息日")
		        {
			        if (gs.Trim() == "年假" || gs.Trim()== "紧急年假")
			        {
				        pp = 8;
			        }
			        else if (gs.Trim()=="年假0.5"|| gs.Trim()=="0.5年假")
			        {
				        pp =4;
			        }
			        else if (gs.Trim()=="病假")
			        {
				        qq = 8;
			        }
			        else if (gs.Trim()=="病假0.5")
			        {
				        qq=4;
			        }
			        else if (gs.Trim() == "培训")
			        {
				        vv = 8;
			        }
			        else if (gs.Trim()=="丧假")
			        {
				        uu=8;
			        }
			        else if (gs.Trim()=="全天还休")
			        {
				        oo=8;
			        }
			        else if (gs.Trim() == "其它")
			        {
				        ww = 8;
			        }
			        else if (gs.Trim()=="婚假")
			        {
                        ss = 8;
			        }
			        else if (gs.Trim()=="事假")
			        {
				        rr=8;
			        }
			        else if (gs.Trim()=="产假")
			        {
				        tt=8;
			        }
			        else
			        {
				        ll=8;
			        }
		        }

                // The 31 values follow the column order above. 借出组别 and 借出组别编号 repeat the person's
                // own group name and number, and 在册人数 is "1" for each row.
                dtt.Rows.Add(zb,nytime,xm,gh,ll,mm,nn,oo,pp,qq,rr,ss,tt,uu,vv,ww,xx,yy,zz,aa,bb,zb,cc+ee,dd+ff,zbbh,zbbh,"1",cc,dd,ee,ff);
            }
            return dtt;
        }
    }
}
