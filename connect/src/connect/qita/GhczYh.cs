/*
 * Two overloads that shorten a staff code to its first seven characters and then possibly further.
 * Input shorter than seven characters comes back unchanged through the empty catch. The
 * two-argument form with jj 0 follows the same steps as gonghjh.gonghzh. For any other jj it stops
 * at the seven-character cut.
 */
using System;

namespace connect.qita
{
    //工号处理,用于将不带工号形式的工号，如B0016578g统一转换为B00234，因为前者包含大写字母，在代码中容易出错
    public class ghczyh
    {
       // 得到相应的工号格式 B0016578g 转换为 B0234  ---按照一般状况
       public static string gonghzh(string sqlcmd)
       {
           string ghzh = sqlcmd;
           try
           {
               ghzh = sqlcmd.Trim().Substring(0, 7); //只需要取前面的四个**00
               // Shortens only B codes ending in "00" whose characters 1–2 are not "00". E.g.
               // "B0234001" becomes "B023400" and then "B0234", while "B001200" stays "B001200".
               if (ghzh.Substring(0, 1).Trim() == "B" && ghzh.Substring(5, 2).Trim() == "00" && ghzh.Substring(1, 2).Trim() != "00")
                   ghzh = ghzh.Substring(0, 5).ToString(); //只取内部编号中的一般工号即可
           }
           catch
           {
           }
           return ghzh;        
       }
       // 得到相应的工号格式 B0016578g 转换为 B0234  ，但 B008 转换为 B008 ，另一个表示最后两个数字相同认为是相同的 --所以要于一般工号区分开
       public static string gonghzh(string sqlcmd,int jj)
       {
           string ghzh = sqlcmd;           
           try
           {
               ghzh = sqlcmd.Trim().Substring(0, 7); //只需要取前面的四个**00
               if (jj == 0)//对B0234和B0314 得到相同的转换
               {
                   if (ghzh.Substring(0, 1).Trim() == "B")
                   {
                       // Unlike the one-argument form, this has no test on characters 1–2, so
                       // "B001200" becomes "B0012".
                       if (ghzh.Substring(5, 2).Trim() == "00")
                           ghzh = ghzh.Substring(0, 5).ToString(); //只取内部编号中的一般工号即可
                       else
                           if (ghzh.Substring(1, 2).Trim() == "00" || ghzh.Substring(1, 2).Trim() == "10")//如果不含00,则前面99+后面的99-----00,10的统计情况
                               ghzh = "B" + ghzh.Substring(3, 4).ToString();//即第三位与后面四位 00*00,00*10
                   }
               }
           }
           catch
           {
           }
           return ghzh;        
       }
    
    }
}
