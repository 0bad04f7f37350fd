/*
 * Builds a condition with ygzbsz.gxzb from the cans values and 上级代码, orders it by 业务块代码, and
 * returns the matching 队列名 rows.
 */
using connect.gonggong;
using connect.people;
using connect.gonggong.qita;
using System.Linq;
using System.Data;








namespace connect.biaoge
{
    public class duilie
    {

        public static DataTable duiliedlei(string dqsj)
        {
            string tj=ygzbsz.gxzb(cans.ygsx, cans.gxzbh, "上级代码");
            tj += " order by 业务块代码";

            //获取队列数据
            return dbmanager.GetFile("select * from 队列名 where "+tj);
        }
    }
}
