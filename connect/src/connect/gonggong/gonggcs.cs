/*
 * Holds the login state as process-wide statics. dl fills Zb, Zbh, Gh, Xm and Ssbz from the
 * employee table, while txbg reads Bmm and Txdm and fills Txbg.
 */
using System.Data;

namespace connect.gonggong
{
    public class gonggcs
    {

        static public string Bmm;          //登录主界面中传进来的部门名称
        static public string Txdm;         //通讯代码
        static public DataTable Txbg;  //通讯部名单，DataTable类型
        static public string Zb;           //登录主界面中传进来的班组名称
        static public string Zbh;          //登录主界面中传进来的班组编号
        static public string Gh;           //登录主界面中传进来的工号
        static public string Xm;           //登录主界面中传进来的姓名
        static public string Ssbz;         //直属班长
    }

}
