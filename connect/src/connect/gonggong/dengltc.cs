/*
 * Loads the signed-in employee into the gonggcs statics and checks login credentials. dl finds the
 * employee by new or old job number, copies the first matching row into gonggcs and then calls
 * txbg. txbg reads gonggcs.Bmm and gonggcs.Txdm, which dl itself never sets, and uses them to
 * rebuild gonggcs.Txbg.
 */
using System;
using System.Data;
using System.Linq;



namespace connect.gonggong
{
    public class dengltc
    {
        public static bool dl(string gh, DataTable ft)
        {
            //重新调取员工表中的信息，而不是从登录界面打开主程序，因为有时候不是从登录界面打开的(例如信审排班助手点击开启时间设置)
            DataTable DT;
            DT = dbmanager.GetFile("select * from 信审员工信息 where 新工号='" + (gh ?? "").Replace("'", "''") + "' or 旧工号='" + (gh ?? "").Replace("'", "''") + "'");
            // When no employee matches, this returns false before any gonggcs field changes.
            if (DT.Rows.Count == 0) return false;

            gonggcs.Zb = DT.Rows[0]["组别"].ToString();
            gonggcs.Zbh = DT.Rows[0]["组别号"].ToString();
            gonggcs.Gh = DT.Rows[0]["新工号"].ToString();
            gonggcs.Xm = DT.Rows[0]["姓名"].ToString();
            gonggcs.Ssbz = DT.Rows[0]["直属班长"].ToString();

            txbg();

            return true;
        }

        public static DataTable dlbg(string yhm, string mm)//返回值为bool类型时，其它处理方式都一样，但是强制退出会被判为联网失败//返回DataTable是象征处结果还是连不上网，不然就是yhm和mm错误
        {
            // The inputs are trimmed and the columns right-trimmed, so trailing spaces do not
            // matter. An empty table means no active account matched.
            string tj1=  "select * from 用户表 where  (rtrim(用户名)='" +yhm.Trim().Replace("'", "''")+ "' or rtrim(工号)='" + yhm.Trim().Replace("'", "''") + "' or rtrim(新工号)='" + yhm.Trim().Replace("'", "''") + "') "+
                        " and rtrim(密码)='" + mm.Trim().Replace("'", "''") + "' and 权限状态='运行中'";

            return dbmanager.GetFile(tj1);
        }

        private static bool txbg()
        {
            /*通讯部表名全局，初始为部门列表*/
            string tj = "select 部门编号,部门名称,'('+部门编号+')'+部门名称 as 部门,0 as 判断 from 部门列表 where 父部门编号='" + (gonggcs.Bmm ?? "").Replace("'", "''") + "'";
            // HR gets every department; any other Bmm gets only the child departments of Bmm.
            if (gonggcs.Bmm == "HR") tj = "select 部门编号,部门名称,'('+部门编号+')'+部门名称 as 部门,0 as 判断 from 部门列表";

            DataTable DT = dbmanager.GetFile(tj);

            string b = gonggcs.Txdm;
            string[] B = b.Split('/');
            for (int i = 0; i < DT.Rows.Count; i++)
            {
                string h = DT.Rows[i]["部门编号"].ToString();
                for (int j = 0; j < B.Length; j++)
                {
                    // Txdm lists department numbers separated by '/'. A row is flagged when any
                    // entry equals its number, and the large value given to j ends the inner loop
                    // at the first hit.
                    if (h == B[j].ToString()) { DT.Rows[i]["判断"] = 1; j = 113333311; }
                }
            }

            DataView dv = new DataView(DT);
            dv.RowFilter = "判断=1";
            gonggcs.Txbg = dv.ToTable();
            return true;
        }
    }
}
