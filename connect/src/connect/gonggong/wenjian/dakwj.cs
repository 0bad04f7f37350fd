/*
 * Shows a Windows Forms open-file dialog that starts in the user's documents folder and accepts
 * only existing files and paths. It returns the chosen path trimmed, or "" when the dialog closes
 * any other way.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// dakwj 的摘要说明
/// 打开文件
/// </summary>
namespace connect.gonggong.wenjian
{
    public class dakwj
    {
        #region 打开文件路径
        /// <summary>
        /// 打开文件路径
        /// </summary>
        /// <returns></returns>
        public static string dwwjlj(string sqlcmd)
        {
            string wenjiam = "";
            // sqlcmd becomes the Filter, so it must use the "description|pattern" form, or Windows
            // Forms throws ArgumentException. ShowDialog needs an STA thread.
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Title = "打开(Open)";
            //设置对话框名称
            openFileDialog1.FileName = "";
            //初始化对话框显示文件名
            openFileDialog1.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            //设置启动显示文件夹
            openFileDialog1.Filter = sqlcmd;
            //设置打开类型

            openFileDialog1.ValidateNames = true;
            //文件有效性验证ValidateNames，验证用户输入是否是一个有效的Windows文件名

            openFileDialog1.CheckFileExists = true;
            //验证文件有效性

            openFileDialog1.CheckPathExists = true;
            //验证路径有效性


            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                //如果返回值是确定
                return openFileDialog1.FileName.Trim();
            }
            else
            {
                return wenjiam;
            }
        }
        #endregion
    }
}
