/*
 * Builds and runs SQL against the 组别 table. gxzb joins three conditions, built by
 * connect.qita.clxg.zbquqiw from sqlcmd1, zb and gonggcs.Txdm, with and. dqzb, sxzb and dqzbpd
 * each add a date check on 起始时间 and 结束时间 plus optional filter and order, then run it through
 * dbmanager.GetFile. Only the date text passes through sqlzf; ziduan, order, qttiaojian and the
 * gxzb condition go into the SQL as given. Results depend on the static values cans.Gxzbh,
 * cans.gxzbh, cans.ygsx and Txdm.
 */
using System;
using System.Data;
using System.Windows.Forms;
namespace connect.people
{
    public class ygzbsz      //人事信息系统--组别采取多级分组，一个员工可隶属于多个机构，隶属于上一级的同一个考核工号的采用上级部门获取
    {
        /// <summary>
        /// Returns null as is, and doubles each quote, e.g. "a'b" becomes "a''b".
        /// </summary>
        private static string sqlzf(string s)      //转义SQL字符串中的单引号
        {
            if (s == null)
                return s;
            return s.Replace("'", "''");
        }
        public static string gxzb(string sqlcmd1, string zb, string fl)       //可隶属于多个部门的员工在根据部门上级考核获取绩效奖金的查询语句中的关系定义
        {
            try
            {
                // An X anywhere in sqlcmd1, in either case, appends "/W/S", e.g. "XB0258" becomes
                // "XB0258/W/S".
                if (sqlcmd1.ToUpper().ToString().IndexOf("X") > -1)  //如果X模式则不考虑领导,也不考虑领导的下属,则主管能力系数也不考虑
                    sqlcmd1 += "/W/S";                               //加上考虑领导的下属
                if (cans.ygsx == "X")                              //原先编辑成的不考虑领导的 和主管考核系数，以及考虑下属的情况下的组合
                {                                                        //应该要修正成为 全部都考虑的情况
                    // When cans.ygsx is "X" and zb holds W or S, zb is prefixed and doubled, e.g.
                    // "B0258/W" becomes "XB0258/W/B0258/W".
                    if (zb.ToUpper().ToString().IndexOf("W") > -1 || zb.ToUpper().ToString().IndexOf("S") > -1)
                        zb = "X" + zb + "/" + zb;                        //加上 "X"表示模式 原来为B0258，B0018 变成 XB0258/W，XB0018/W
                }
                string jieguo;
                // Each of the three parts is wrapped in parentheses and joined with and, so a row
                // must meet all three. fl is the column name passed to zbquqiw.
                jieguo = "(" + connect.qita.clxg.zbquqiw(sqlcmd1, fl, "or", "") + ") and (" +//到这里为止等于组别==领导工号    --都为用户名
                    connect.qita.clxg.zbquqiw(zb, fl, "or", "") + ")";                       //到这里为止 工号 == 用户名   (对主管的也会进行用户名的转换)
                jieguo = jieguo + " and (" + connect.qita.clxg.zbquqiw(connect.gonggong.gonggcs.Txdm, fl, "or", "") + ")";
                return jieguo;
            }
            catch
            {
                // Any exception yields "" instead of a partial condition.
                return "";
            }        
        }
        #region 集团层部分关于组别的调子程序
        /// <summary>
        /// 隶属于多级部门的绩效考核获得总团队
        /// </summary>
        /// <param name="ziduan"></param>
        /// <param name="riqi"></param>
        /// <param name="order"></param>
        /// <param name="qttiaojian"></param>
        /// <returns></returns>
        public static DataTable dqzb(string ziduan,string riqi,string order,string qttiaojian)      //在期初库管理中使用，但人事关系处理中也用
        {
            // Unlike sxzb and dqzbpd, the second argument here is Txdm rather than cans.gxzbh.
            string jieguo = gxzb(cans.Gxzbh, connect.gonggong.gonggcs.Txdm, "teamno");
            DataTable ft;
            // A row is current on riqi when it started on or before that date, or has no start,
            // and ends on or after it, or has no end.
            jieguo = "(结束时间 is null or 结束时间>='" + sqlzf(riqi) + "') and (" + jieguo + ") and (起始时间<='" + sqlzf(riqi) + "' or 起始时间 is null)";
            // The extra condition is added as raw SQL. The order by clause comes last because it
            // must end the statement.
            if (qttiaojian.Trim().Length > 0)
                jieguo = jieguo + " and " + qttiaojian;
            if (order.Trim().Length > 0)
            jieguo = jieguo + " order by " + order;
            ft = dbmanager.GetFile("select " + ziduan + " from 组别 where " + jieguo);
            return ft;
        }
        /// <summary>
        /// 得到隶属多级部门数据树
        /// </summary>
        /// <param name="riqi"></param>
        /// <returns></returns>
        public static DataTable sxzb(string riqi)            //得到部门树状表
        {
            string jieguo = gxzb(cans.Gxzbh, cans.gxzbh, "teamno");
            DataTable ft;
            jieguo = "(结束时间 is null or 结束时间>='" + sqlzf(riqi) + "') and (" + jieguo + ") and (起始时间<='" + sqlzf(riqi) + "' or 起始时间 is null)";
            // Only rows of 类别 '系统' are kept, listed by 顺序 so the tree appears in stored order.
            jieguo += " and  类别='系统'";
            jieguo += " order by 顺序";
            // The display column indents by level, e.g. FLevel 2 gives space(7), followed by
            // "|--(teamno)TypeName".
            ft = dbmanager.GetFile("select space(FLevel*3.5)+'|--('+teamno+')'+TypeName as TypeName,FLevel,组别映射,组别号映射 from 组别 where " + jieguo);
            return ft;
        }
        /// <summary>
        /// /获得当前时间正在使用的部门数据树,有其他类型条件
        /// </summary>
        /// <param name="riqi"></param>
        /// <param name="qttj"></param>
        /// <returns></returns>
        public static DataTable sxzb(string riqi,string qttj)            //得到部门树状表
        {
            string jieguo = gxzb(cans.Gxzbh, cans.gxzbh, "teamno");            
            DataTable ft;
            jieguo = "(结束时间 is null or 结束时间>='" + sqlzf(riqi) + "') and (" + jieguo + ") and (起始时间<='" + sqlzf(riqi) + "' or 起始时间 is null)";
            jieguo += " and  类别='系统'";
            if (qttj.Trim().Length > 0)
                jieguo += " and  (left(teamno," + qttj.Length+ ")='" + sqlzf(qttj) + "')";
            jieguo += " order by 顺序";
            ft = dbmanager.GetFile("select space(FLevel*3.5)+'|--('+teamno+')'+TypeName as TypeName,FLevel,组别映射,组别号映射 from 组别 where " + jieguo);
            return ft;
        }
        /// <summary>
        /// 得到部门数据集中某些结果字段，在一段时间内的使用这个表的具体情况
        /// </summary>
        /// <param name="ziduan"></param>
        /// <param name="qssj"></param>
        /// <param name="zzsj"></param>
        /// <param name="order"></param>
        /// <param name="qttiaojian"></param>
        /// <returns></returns>
        public static DataTable dqzbpd(string ziduan, string qssj, string zzsj, string order, string qttiaojian)      //在期初库管理中使用，但人事关系处理中也用
        {
            string jieguo = gxzb(cans.Gxzbh, cans.gxzbh, "teamno");
            DataTable ft;
            // Matches any row whose period overlaps the span: it ends on or after qssj and starts
            // on or before zzsj.
            jieguo = "(结束时间 is null or 结束时间>='" + sqlzf(qssj) + "') and (" + jieguo + ") and (起始时间<='" + sqlzf(zzsj) + "' or 起始时间 is null)";
            if (qttiaojian.Trim().Length > 0)
                jieguo = jieguo + " and " + qttiaojian;
            if (order.Trim().Length > 0)
                jieguo = jieguo + " order by " + order;
            ft = new DataTable("dd");
            ft = dbmanager.GetFile("select " + ziduan + " from 组别 where " + jieguo);
            return ft;
        }
        #endregion
    }   
}
