/*
 * Evaluates text formulas against one DataRow. gstosz resolves if(condition,true,false) pieces
 * from the last one backwards. On each pass it judges the condition with dgpd, splices the chosen
 * branch text into the formula and splits again until no if is left. dgpd puts the row's values in
 * place of each [column] and computes the expression with DataTable.Compute.
 */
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
            // Both spellings become "#", so splitting gives the text before the first if, then one
            // piece per if.
            gs = gs.Replace("if", "#").Replace("IF", "#");
            string[] tmp = gs.Split('#');
            int count = tmp.GetLength(0);
            string selc = "";
            while (count > 1)
            {
                // The first character after trimming, the opening parenthesis, is dropped. The
                // arguments run up to the first ")", so branch texts cannot hold ")" or ",".
                selc = tmp[count - 1].ToString().TrimStart().Substring(1).ToString();
                selc = selc.Split(')')[0].ToString();//取第一个分组外边的数据
                string[] t = selc.Split(',');//[0]为条件额,[1]为TURE时处理数据，[2]为FALSE处理数据
                string jg = dgpd(qusfw, t[0].ToString());//判断得到条件
                string xs="0";
                string qs = t[1].ToString();
                string zz = t[2].ToString();
                xs = zz;
                if (jg== "True")//条件成立
                    xs = qs;
                // Worked example: "1+if([A]>5,10,20)" with A = 7. The condition gives "True", so
                // gs becomes "1+" + "10" + "" = "1+10", which dgpd later computes as 11.
                gs = string.Join("#", tmp, 0, count - 1) + xs + tmp[count - 1].Substring(tmp[count - 1].IndexOf(')') + 1);
                tmp = gs.Split('#');
                count = tmp.GetLength(0);
            }
            if (count == 1)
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
                string[] parts = gs.Split('[');
                int count = parts.GetLength(0);
                int i = 0;
                while (i < count)
                {
                    string part = parts[i].ToString();
                    string[] pieces = part.Split(']');
                    int length = pieces.GetLength(0);
                    if (length > 1)
                    {
                        // A blank cell counts as "0". A bracketed name that is not a column
                        // throws, which the outer catch turns into a message box and "-".
                        value = (qusfw[pieces[0].ToString()].ToString()=="")?"0":qusfw[pieces[0].ToString()].ToString();
                        // Every occurrence of that bracketed name is replaced at once.
                        gs = gs.Replace("[" + pieces[0].ToString() + "]", value.ToString()).ToString();
                    }
                    i++;
                }
                // The one-row table only hosts Compute. The filter "1>0" matches that row.
                DataTable table = new DataTable();
                table.Columns.Add("值");
                table.Rows.Add(new object[] { gs });
                string result = "0";
                try
                {
                    // An expression that fails to compute leaves "0", not "-".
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
