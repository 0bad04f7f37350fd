/*
 * Turns imported spreadsheet tables into question rows that share one 22-column layout: number,
 * text, type, category, answer, 条线, options A to L, import time, exam category and importer number
 * and name. xtbg and drpd read a one-column list in which a question line comes before its option
 * and answer lines, because those later lines edit the last row added. drxzths maps each row of an
 * already structured table to one question. Importer fields and 条线 come from
 * connect.gonggong.gonggcs, and the import time is read once per call, so all rows of one call
 * share it.
 */
using System;
using System.Data;

/// <summary>
/// daoruxt 的摘要说明
/// </summary>
namespace connect.biaoge
{
    public class daoruxt
    {
        #region 导入选择题
        /// <summary>
        /// 导入选择题
        /// </summary>
        /// <param name="kslx">考试分类</param>
        /// <param name="ftt">题目表</param>
        /// <returns></returns>
        public static DataTable xtbg(string kslx, DataTable ftt)
        {
            // The column order matters, because the Rows.Add calls below fill columns by position.
            DataTable dtt = new DataTable("xzt");
            dtt.Columns.Add("id");
            dtt.Columns.Add("题目名称");
            dtt.Columns.Add("题目类型");
            dtt.Columns.Add("题目分类");
            dtt.Columns.Add("答案");
            dtt.Columns.Add("条线");
            dtt.Columns.Add("A");
            dtt.Columns.Add("B");
            dtt.Columns.Add("C");
            dtt.Columns.Add("D");
            dtt.Columns.Add("E");
            dtt.Columns.Add("F");
            dtt.Columns.Add("G");
            dtt.Columns.Add("H");
            dtt.Columns.Add("I");
            dtt.Columns.Add("J");
            dtt.Columns.Add("K");
            dtt.Columns.Add("L");
            dtt.Columns.Add("导入时间");
            dtt.Columns.Add("考试分类");
            dtt.Columns.Add("导入人工号");
            dtt.Columns.Add("导入人姓名");
            string kllx = kslx;
            string rq = DateTime.Now.ToString();

            // Column 0 holds the line text, and column 1 holds the 题目分类 that is copied onto each
            // question row.
            for (int ii = 0; ii < ftt.Rows.Count; ii++)
            {
                string zmc = ftt.Rows[ii][0].ToString().Trim();
                if (zmc.Length > 0)
                {
                    // An exception while reading a line is swallowed, so that line is dropped and
                    // the loop goes on. This happens for a one-character line, where Substring(0,
                    // 2) or Substring(2, ...) throws. It also happens for an option or answer line
                    // that comes before any question, where Rows[Count - 1] is Rows[-1].
                    try
                    {
                        string xz = zmc.Substring(0, 1).Trim();
                        // A line whose first character is A to L, in either case, is an option of
                        // the last question, and the text from index 2 on is kept: "b、Blue" stores
                        // "Blue" in column B.
                        if (xz.ToUpper() == "A" || xz.ToUpper() == "B" || xz.ToUpper() == "C" || xz.ToUpper() == "D" || xz.ToUpper() == "E" || xz.ToUpper() == "F" || xz.ToUpper() == "G" || xz.ToUpper() == "H" || xz.ToUpper() == "I" || xz.ToUpper() == "J" || xz.ToUpper() == "K" || xz.ToUpper() == "L")
                        {
                            dtt.Rows[dtt.Rows.Count - 1][xz.ToUpper()] = zmc.Substring(2, zmc.Length - 2).Trim();
                        }
                        else if (zmc.Substring(0, 2).Trim() == "答案")
                        {
                            // The answer text starts at index 3, which skips "答案" and one
                            // separator, and commas of both widths are removed: "答案：A,C" stores
                            // "AC". One letter makes the question 单选 and more letters make it 多选.
                            // An empty answer keeps the 简答 set when the question row was added.
                            xz = zmc.Substring(3, zmc.Length - 3).Trim().Replace(",", "").Replace("，", "");
                            dtt.Rows[dtt.Rows.Count - 1]["答案"] = xz;
                            if (xz.Length == 1)
                            {
                                dtt.Rows[dtt.Rows.Count - 1]["题目类型"] = "单选";
                            }
                            else if (xz.Length > 1)
                            {
                                dtt.Rows[dtt.Rows.Count - 1]["题目类型"] = "多选";
                            }

                            dtt.Rows[dtt.Rows.Count - 1]["导入时间"] = rq;
                            dtt.Rows[dtt.Rows.Count - 1]["考试分类"] = kllx;
                        }
                        else if (zmc.Substring(0, 2).Trim() == "题型")
                        {
                            // Lines starting with "题型" add nothing.
                            continue;
                        }
                        else
                        {
                            // Any other line starts a new question. 、 。 ． are each replaced by one
                            // '.', so the length of the first part is also its length in zmc. For
                            // "12、What is X" the number is "12" and the text is "What is X", which
                            // is not trimmed. A line with no separator gets number "0" and keeps
                            // its whole text.
                            string[] zfzz = zmc.Replace("、", ".").Replace("。", ".").Replace("．", ".").Split(new char[] { '.' });
                            string xh = "0";
                            if (zfzz.Length > 1)
                            {
                                xz = zmc.Substring(zfzz[0].ToString().Length + 1, zmc.Length - zfzz[0].ToString().Length - 1).ToString();
                                xh = zfzz[0].ToString().Trim();
                            }
                            else
                            {
                                xz = zmc.ToString();
                            }
                            // The six values fill id, 题目名称, 题目类型, 题目分类, 答案 and 条线. The type stays
                            // 简答 until an answer line follows.
                            dtt.Rows.Add(xh, xz, "", ftt.Rows[ii][1].ToString().Trim(), "", connect.gonggong.gonggcs.Txdm);
                            dtt.Rows[dtt.Rows.Count - 1]["题目类型"] = "简答";
                            dtt.Rows[dtt.Rows.Count - 1]["导入时间"] = rq;
                            dtt.Rows[dtt.Rows.Count - 1]["考试分类"] = kllx;
                            dtt.Rows[dtt.Rows.Count - 1]["导入人姓名"] = connect.gonggong.gonggcs.Xm;
                            dtt.Rows[dtt.Rows.Count - 1]["导入人工号"] = connect.gonggong.gonggcs.Gh;
                        }
                    }
                    catch { }
                }
            }
            return dtt;
        }

        /// <summary>
        /// Reads true-or-false questions laid out like the input of xtbg, but with no option lines.
        /// Each question row gets type 判断, option A "正确" and option B "错误". An answer of exactly
        /// "正确" is stored as "A", and any other answer text is stored as "B".
        /// </summary>
        public static DataTable drpd(string kslx, DataTable ftt)
        {
            DataTable dtt = new DataTable("pdt");
            dtt.Columns.Add("id");
            dtt.Columns.Add("题目名称");
            dtt.Columns.Add("题目类型");
            dtt.Columns.Add("题目分类");
            dtt.Columns.Add("答案");
            dtt.Columns.Add("条线");
            dtt.Columns.Add("A");
            dtt.Columns.Add("B");
            dtt.Columns.Add("C");
            dtt.Columns.Add("D");
            dtt.Columns.Add("E");
            dtt.Columns.Add("F");
            dtt.Columns.Add("G");
            dtt.Columns.Add("H");
            dtt.Columns.Add("I");
            dtt.Columns.Add("J");
            dtt.Columns.Add("K");
            dtt.Columns.Add("L");
            dtt.Columns.Add("导入时间");
            dtt.Columns.Add("考试分类");
            dtt.Columns.Add("导入人工号");
            dtt.Columns.Add("导入人姓名");
            string kllx = kslx;
            string rq = DateTime.Now.ToString();
            for (int ii = 0; ii < ftt.Rows.Count; ii++)
            {
                string zmc = ftt.Rows[ii][0].ToString().Trim();
                if (zmc.Length > 0)
                {
                    try
                    {
                        string xz = zmc.Substring(0, 1).Trim();

                        // Lines starting with a letter are not options here, so they reach the
                        // question branch.
                        if (zmc.Substring(0, 2).Trim() == "答案")
                        {
                            xz = zmc.Substring(3, zmc.Length - 3).Trim().Replace(",", "").Replace("，", "");
                            if (xz == "正确")
                            {
                                xz = "A";
                            }
                            else
                            {
                                xz = "B";
                            }

                            dtt.Rows[dtt.Rows.Count - 1]["答案"] = xz;
                        }
                        else if (zmc.Substring(0, 2).Trim() == "题型")
                        {
                            continue;
                        }
                        else
                        {
                            string[] zfzz = zmc.Replace("、", ".").Replace("。", ".").Replace("．", ".").Split(new char[] { '.' });
                            string xh = "0";
                            if (zfzz.Length > 1)
                            {
                                xz = zmc.Substring(zfzz[0].ToString().Length + 1, zmc.Length - zfzz[0].ToString().Length - 1).ToString();
                                xh = zfzz[0].ToString().Trim();
                            }
                            else
                            {
                                xz = zmc.ToString();
                            }
                            dtt.Rows.Add(xh, xz, "", ftt.Rows[ii][1].ToString().Trim(), "", connect.gonggong.gonggcs.Txdm, "正确", "错误");
                            dtt.Rows[dtt.Rows.Count - 1]["题目类型"] = "判断";
                            dtt.Rows[dtt.Rows.Count - 1]["导入时间"] = rq;
                            dtt.Rows[dtt.Rows.Count - 1]["考试分类"] = kllx;
                            dtt.Rows[dtt.Rows.Count - 1]["导入人姓名"] = connect.gonggong.gonggcs.Xm;
                            dtt.Rows[dtt.Rows.Count - 1]["导入人工号"] = connect.gonggong.gonggcs.Gh;
                        }
                    }
                    catch { }
                }
            }
            return dtt;
        }
        /// <summary>
        /// Builds one question from each row of a table with columns 题目, 答案, 所属知识点 and 选项A to 选项F.
        /// There is no try here, so a missing column throws out of the method. Every row gets id
        /// "1" and 条线 "H", and options G to L stay empty.
        /// </summary>
        public static DataTable drxzths(string kslx, DataTable ftt)
        {
            DataTable dtt = new DataTable("pdt");
            dtt.Columns.Add("id");
            dtt.Columns.Add("题目名称");
            dtt.Columns.Add("题目类型");
            dtt.Columns.Add("题目分类");
            dtt.Columns.Add("答案");
            dtt.Columns.Add("条线");
            dtt.Columns.Add("A");
            dtt.Columns.Add("B");
            dtt.Columns.Add("C");
            dtt.Columns.Add("D");
            dtt.Columns.Add("E");
            dtt.Columns.Add("F");
            dtt.Columns.Add("G");
            dtt.Columns.Add("H");
            dtt.Columns.Add("I");
            dtt.Columns.Add("J");
            dtt.Columns.Add("K");
            dtt.Columns.Add("L");
            dtt.Columns.Add("导入时间");
            dtt.Columns.Add("考试分类");
            dtt.Columns.Add("导入人工号");
            dtt.Columns.Add("导入人姓名");
            string kllx = kslx;
            string rq = DateTime.Now.ToString();
            for (int ii = 0; ii < ftt.Rows.Count; ii++)
            {
                string xz = ftt.Rows[ii]["答案"].ToString();
                string zlx = "";
                // A one-character answer makes the question 单选, and any other length, including
                // empty, makes it 多选.
                if (xz.Length == 1)
                {
                    zlx = "单选";
                }
                else
                {
                    zlx = "多选";
                }
                // The 22 values follow the column order above, so adding or moving a column means
                // changing this call.
                dtt.Rows.Add("1", ftt.Rows[ii]["题目"].ToString(), zlx, ftt.Rows[ii]["所属知识点"].ToString(), xz, "H", ftt.Rows[ii]["选项A"].ToString(), ftt.Rows[ii]["选项B"].ToString(), ftt.Rows[ii]["选项C"].ToString(), ftt.Rows[ii]["选项D"].ToString(), ftt.Rows[ii]["选项E"].ToString(), ftt.Rows[ii]["选项F"].ToString(), "", "", "", "", "", "", rq, kllx, connect.gonggong.gonggcs.Gh, connect.gonggong.gonggcs.Xm);

            }
            return dtt;
        }
        #endregion
    }
}
