/*
 * Evaluates the level-0 formula indicators for every result row. For each formula row in ft, it
 * chooses an exclusion condition, evaluates the formula through sz for each person, and writes the
 * string result into that indicator's column. sz dispatches on the function name, which is the
 * first comma-separated token of the formula with its brackets removed. Some functions query staff
 * or a named table, and yfjs counts whole months since a join date.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace connect.jixiao.jixiaohsdy
{
    public class jxghtszd
    {
        /// <summary>
        /// qttj is "tctj1$tctj2" from jieguob. Part 1 is used when 是否含班长 is True, otherwise part 0
        /// when 剔除异常 is True, otherwise no condition. A qttj without "$" makes abcde[1] throw.
        /// </summary>
        public static DataTable gsjx0(DataTable ft, DataTable jieguo,string yf,string qttj)
        {
            for (int i = 0; i < ft.Rows.Count; i++)
            {
                string kxx = ft.Rows[i]["考核项"].ToString();
                string gsz = ft.Rows[i]["公式"].ToString();


                string[] abcde = qttj.Split('$');
                string abcdf = "";

                if (ft.Rows[i]["是否含班长"].ToString() == "True")
                {
                    abcdf = abcde[1].ToString();
                }
                else if (ft.Rows[i]["剔除异常"].ToString() == "True")
                {
                    abcdf = abcde[0].ToString();
                }
                for (int j = 0; j < jieguo.Rows.Count; j++)
                {
                    DataRow zdm = jieguo.Rows[j];

                    string jg = sz(gsz, zdm, yf, abcdf);

                    jieguo.Rows[j][kxx] = jg;
                }




            }
            return jieguo;
        }


        private static string sz(string gs, DataRow zdm, string yf,string qttj)
        {
            string pt = "";


            // Full-width commas are normalized, so "[月初人数，3，12]" parses the same as "[月初人数,3,12]".
            // An unknown function name returns "".
            string guanj = gs.Replace("[", "").Replace("]", "").Replace("，", ",");

            string hsname = guanj.Split(',')[0].ToString();

            string ygjn = zdm["员工技能"].ToString();

            string zbh = zdm["组别号"].ToString();

            string wz = connect.gonggong.people.zb.zbbhcl.zbbhqf("组别号", zbh);



            switch (hsname)
            {
                case "当前日期":
                    // 当前日期 uses the local clock in short date format.
                    DateTime dt=DateTime.Now;
                    pt=dt.ToShortDateString();
                    break;
                case "进班完整月":
                    try
                    {
                        // If the 进班时间 column is missing, the lookup throws and the result is "".
                        string kk = zdm["进班时间"].ToString();
                        pt=yfjs(kk,yf);
                    }
                    catch
                    {
                        pt="";
                    }
                   break;
                case "当月组人数":

                    // For a row whose 员工技能 does not contain 班长, the team is taken from 所辖组别
                    // instead of 组别号.
                    if (ygjn.Contains("班长") == false) zbh = zdm["所辖组别"].ToString();
                    wz = connect.gonggong.people.zb.zbbhcl.zbbhqf("组别号", zbh);

                    string kshij = yf + "01";
                    kshij = connect.shij.shijzh.liutoshi(kshij).ToString();

                    string aa = "入职时间<='" + kshij + "' and (离职时间 is null or 离职时间>='" + kshij + "') and (" + wz + ")";
                    string colsring = "组别 as 班别,姓名,新工号,组别号,员工技能,员工技能,所辖组别";
                    DataTable Rens = connect.gonggong.people.ygcx.cxygxx2(aa, kshij, zbh.ToString(), colsring);


                    wz = connect.gonggong.people.zb.zbbhcl.zbbhqf("组别号", zbh);
                    // The first day plus one month minus one day gives the month's last day, so
                    // the headcount is (first-day staff + last-day staff) / 2. For example, 10 and
                    // 13 give 11.5.
                    DateTime zbhq = System.Convert.ToDateTime(kshij);
                    zbhq = zbhq.AddMonths(1);
                    zbhq = zbhq.AddDays(-1);
                    kshij = zbhq.ToShortDateString();
                    aa = "入职时间<='" + kshij + "' and (离职时间 is null or 离职时间>='" + kshij + "') and (" + wz + ")";

                    DataTable Rens1 = connect.gonggong.people.ygcx.cxygxx2(aa, kshij, zbh.ToString(), colsring);
                    decimal ycrs = System.Convert.ToDecimal(Rens.Rows.Count.ToString());
                    decimal ymrs = System.Convert.ToDecimal(Rens1.Rows.Count.ToString());
                    pt = ((ycrs + ymrs) / (new decimal(2))).ToString();


                    break;
                // Counts staff active on day one (and meeting qttj) whose 进班月份 lies between the
                // formula's second and third tokens, inclusive.
                case "月初人数":
                    if (ygjn.Contains("班长") == false) zbh = zdm["所辖组别"].ToString();
                    wz = connect.gonggong.people.zb.zbbhcl.zbbhqf("组别号", zbh);



                     kshij = yf + "01";
                    kshij = connect.shij.shijzh.liutoshi(kshij).ToString();

                    aa = "入职时间<='" + kshij + "' and (离职时间 is null or 离职时间>='" + kshij + "') and (" + wz + ")";
                    if (qttj.Length > 0) aa = aa + " and (" + qttj + ")";

                    colsring = "组别 as 班别,姓名,新工号,组别号,员工技能,员工技能, 进班时间,所辖组别";
                    Rens = connect.gonggong.people.ygcx.cxygxx2(aa, kshij, zbh.ToString(), colsring);

                    Rens.Columns.Add("进班月份", typeof(decimal));


                    for (int i = 0; i < Rens.Rows.Count; i++)
                    {
                        Rens.Rows[i]["进班月份"] = (yfjs(Rens.Rows[i]["进班时间"].ToString(), yf));
                    }


                    string gs2 = gs.Replace("[", "").Replace("]", "").Replace("，", ",").Trim();

                    string[] mjmh = gs2.Split(',');

                    string jsz1 = mjmh[1].ToString();

                    string jsz2 = mjmh[2].ToString();

                    // count([新工号]) counts the rows with a non-null 新工号 that pass the filter. The
                    // bounds are inserted as numbers.
                    pt = Rens.Compute("count([新工号])", "进班月份>=" + jsz1 + " and 进班月份<=" + jsz2).ToString();


                    break;




                // Counts the distinct days (yyyymmdd, via CONVERT style 112) in the table named by
                // the second token for this person's number in column 2.
                case "当月工作日":
                    string guanj2 = gs.Replace("[", "").Replace("]", "").Replace("，", ",");

                    string amhj = guanj2.Split(',')[1].ToString();


                    aa = "select CONVERT(varchar(12) , 日期, 112 ) as 日期,count(*) as 个数 from " + amhj + " where 新工号='" + zdm[2].ToString() + "' group by CONVERT(varchar(12) , 日期, 112 )";
                    DataTable jj= dbmanager.GetFile(aa);
                    

                    pt = jj.Rows.Count.ToString();
                    break;

                default:
                    break;

            }

            return pt;
        }

        /// <summary>
        /// Counts the whole months from the first full month after joining to the month yf,
        /// inclusive. A join on the 1st counts from that month; otherwise counting starts on the
        /// 1st of the next month. The day gap /30, floored, gives hh; one month is added if dt1 +
        /// hh months lands on yf, or two if dt1 + hh + 1 does. For example, a join on the 15th with
        /// yf three months later gives 3. An unparsable date returns "0".
        /// </summary>
        private static string yfjs(string jbsj,string yf)
        {
            string dmd ="0";
            try
            {

               
                DateTime dt = System.Convert.ToDateTime(jbsj);
                DateTime dt1= new DateTime();
                if (dt.Day == 1)
                {
                    dt1 = dt;
                }
                else
                {
                    dt=dt.AddMonths(1);
                    dt1 = new DateTime(dt.Year, dt.Month, 1);
                }

                    dt = System.Convert.ToDateTime(connect.gonggong.qita.shijzh.liutoshi2(yf+"01"));
                    DateTime dt2 = new DateTime(dt.Year, dt.Month, 1);

                    int hh = System.Convert.ToInt32(Math.Floor(System.Convert.ToDecimal(dt2.Subtract(dt1).Days.ToString())/new decimal(30)));



                
                int xx=hh;
                if(dt1.AddMonths(hh)==dt) xx++;

                if (dt1.AddMonths(hh + 1) == dt) xx = xx + 2;


                    dmd = xx.ToString();
            }
            catch
            {
            }

            return dmd;
        }


    }
}
