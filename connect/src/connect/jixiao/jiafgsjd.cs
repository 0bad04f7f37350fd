using System;
using System.Data;
using System.Windows.Forms;
namespace connect.jixiao
{
    public class jiafgsjd
    {
        #region 执行if时区分组情况执行公式的解读
        public static string gstosz(DataRow qusfw,string gs)//条件取数据
        {
            string tsz = gs;
            gs = gs.Replace("if", "#").Replace("IF", "#");
            string[] tmp = gs.Split('#');
            int num1 = tmp.GetLength(0);
            string selc = "";
            while (num1 > 1)
            {
                selc = tmp[num1 - 1].ToString().TrimStart().Substring(1).ToString();
                selc = selc.Split(')')[0].ToString();//取第一个分组外边的数据
                string[] t = selc.Split(',');//[0]为条件额,[1]为TURE时处理数据，[2]为FALSE处理数据
                string jg = dgpd(qusfw, t[0].ToString());//判断得到条件
                string xs="0";
                string qs = t[1].ToString();
                string zz = t[2].ToString();
                xs = zz;
                if (jg== "True")//条件成立
                    xs = qs;
                gs = string.Join("#", tmp, 0, num1 - 1) + xs + tmp[num1 - 1].Substring(tmp[num1 - 1].IndexOf(')') + 1);
                tmp = gs.Split('#');
                num1 = tmp.GetLength(0);
            }
            if (num1 == 1)
                if (gs.Contains("&"))
                    selc = gs.Replace("&", "").Trim();
                else
                    selc=dgpd(qusfw, gs);
            return selc;
        }
        //判断公式
        public static string dgpd(DataRow qusfw,string gs)
        {
            try
            {
                string value = "";
                string[] strs2 = gs.Split('[');
                int count = strs2.GetLength(0);
                int num2 = 0;
                while (num2 < count)
                {
                    string str = strs2[num2].ToString();
                    string[] strArray2 = str.Split(']');
                    int length = strArray2.GetLength(0);
                    if (length > 1)
                    {
                        value = (qusfw[strArray2[0].ToString()].ToString()=="")?"0":qusfw[strArray2[0].ToString()].ToString();
                        gs = gs.Replace("[" + strArray2[0].ToString() + "]", value.ToString()).ToString();
                    }
                    num2++;
                }
                DataTable table = new DataTable();
                table.Columns.Add("值");
                table.Rows.Add(new object[] { gs });
                string result = "0";
                try
                {
                    result =table.Compute(table.Rows[0][0].ToString(),"1>0").ToString();
                }
                catch
                {
                }
                return result;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString(), "系统提示");
                return "-";
            }
        
        }
        #endregion 
    }
}
