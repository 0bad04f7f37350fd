/*
 * Calls static helpers from the connect.* namespaces with small DataTables built in the test and
 * checks the tables or strings they return. Some helpers read the static sign-in fields of
 * gonggcs, so SignIn sets them first. Because those fields are static, a value changed in one test
 * stays for the next unless SignIn runs again.
 */
using System;
using System.Data;
using connect;
using connect.biaoge;
using connect.gonggong;
using connect.gonggong.people.zb;
using connect.gonggong.qita;
using connect.jixiao;
using connect.jixiao.jixiaohsdy;
using connect.kefu.gongs;
using connect.qita;
using connect.shij;
using Xunit;

namespace Libraries.Tests
{
    // The lowercase connect.* classes that are in the build.
    public class LegacyTests
    {
        /// <summary>
        /// Adding a column by name alone makes it a string column, so the helpers see every value
        /// as text.
        /// </summary>
        static DataTable Table(string[] cols, params object[][] rows)
        {
            var t = new DataTable();
            foreach (var c in cols) t.Columns.Add(c);
            foreach (var r in rows) t.Rows.Add(r);
            return t;
        }

        /// <summary>
        /// Every line gets the same category literal, which the importers copy into each question's
        /// category column.
        /// </summary>
        static DataTable Lines(params string[] lines)
        {
            var t = Table(new[] { "text", "category" });
            foreach (var l in lines) t.Rows.Add(l, "法规");
            return t;
        }

        /// <summary>
        /// The importers copy Txdm into the line column and Gh into the importer column of each
        /// row.
        /// </summary>
        static void SignIn()
        {
            gonggcs.Txdm = "C"; gonggcs.Gh = "B0001"; gonggcs.Xm = "张三"; gonggcs.Zbh = "C01"; gonggcs.Zb = "一组";
        }

        [Fact]
        public void DateHelpers()
        {
            // shito6 packs a date to yyyyMMdd. liutoshi takes yyyyMM and gives the first of that
            // month, and liutoshi2 takes yyyyMMdd. Both return culture-dependent short-date
            // strings, so the expected values use the same format.
            Assert.Equal("20121220", shijzh.shito6("2012-12-20"));
            Assert.Equal(new DateTime(2012, 12, 1).ToShortDateString(), shijzh.liutoshi("201212"));
            Assert.Equal(new DateTime(2012, 12, 20).ToShortDateString(), shijzh.liutoshi2("20121220"));
            Assert.Throws<FormatException>(() => shijzh.shito6("not a date"));
        }

        [Fact]
        public void ChoiceQuestionsAreParsedFromTextLines()
        {
            SignIn();
            // Traced: the option line before any question is dropped. "12、" opens question 12 with
            // options A, b and C, where lowercase b fills column B. The answer "A,C" is stored as
            // "AC", and two letters give the row 0 type. "3." has one answer letter and gets the
            // row 1 type. The unnumbered line becomes question "0" of a third type, and the empty
            // line ends the input: 3 rows.
            var t = daoruxt.xtbg("月考", Lines("A.orphan option", "题型：选择题", "12、Which two?", "A.One", "b.Two", "C.Three", "答案：A,C", "3.Pick one", "A.x", "答案：B", "Why so", ""));
            Assert.Equal(3, t.Rows.Count);
            DataRow r = t.Rows[0];
            Assert.Equal("12", r["id"]);
            Assert.Equal("Which two?", r["题目名称"]);
            Assert.Equal("One", r["A"]);
            Assert.Equal("Two", r["B"]);
            Assert.Equal("AC", r["答案"]);
            Assert.Equal("多选", r["题目类型"]);
            Assert.Equal("法规", r["题目分类"]);
            Assert.Equal("C", r["条线"]);
            Assert.Equal("月考", r["考试分类"]);
            Assert.Equal("B0001", r["导入人工号"]);
            Assert.Equal("单选", t.Rows[1]["题目类型"]);
            Assert.Equal("0", t.Rows[2]["id"]);
            Assert.Equal("简答", t.Rows[2]["题目类型"]);
        }

        [Fact]
        public void TrueFalseQuestionsMapTheAnswerToAOrB()
        {
            SignIn();
            // The two answer words map to A and B, and every row gets the same fixed pair of
            // option texts.
            var t = daoruxt.drpd("周考", Lines("1.Sky is blue", "答案：正确", "2.Fire is cold", "答案：错的"));
            Assert.Equal(2, t.Rows.Count);
            Assert.Equal("A", t.Rows[0]["答案"]);
            Assert.Equal("正确", t.Rows[0]["A"]);
            Assert.Equal("错误", t.Rows[0]["B"]);
            Assert.Equal("判断", t.Rows[0]["题目类型"]);
            Assert.Equal("B", t.Rows[1]["答案"]);
        }

        [Fact]
        public void SheetQuestionsAreReadByColumnName()
        {
            SignIn();
            string[] cols = { "题目", "答案", "所属知识点", "选项A", "选项B", "选项C", "选项D", "选项E", "选项F" };
            // Columns are read by name. An answer letter gives the row 0 type and an empty answer
            // the row 1 type. The line column is "H" here rather than SignIn's Txdm. A table
            // lacking the option columns makes the DataRow indexer throw ArgumentException.
            var t = daoruxt.drxzths("年考", Table(cols, new object[] { "Q1", "B", "k1", "a", "b", "c", "d", "e", "f" }, new object[] { "Q2", "", "k2", "a", "b", "", "", "", "" }));
            Assert.Equal("单选", t.Rows[0]["题目类型"]);
            Assert.Equal("b", t.Rows[0]["B"]);
            Assert.Equal("H", t.Rows[0]["条线"]);
            Assert.Equal("多选", t.Rows[1]["题目类型"]);
            Assert.Throws<ArgumentException>(() => daoruxt.drxzths("年考", Table(new[] { "题目", "答案" }, new object[] { "Q", "A" })));
        }

        [Fact]
        public void AttendanceSheetIsUnpivotedAndTallied()
        {
            var sheet = Table(new[] { "组别编号", "组别", "姓名", "新工号", "2013-01-02", "2013-01-03", "2013-01-04", "2013-01-05" },
                new object[] { "C01", "一 组", "李四", "W001", "8", "年假0.5", "休息日", "自创假" });
            // Unpivots one row per date column: 4 dates give 4 rows. "2013-01-02" becomes
            // "20130102", and the space inside the group name is removed.
            var days = gongszh.kefszh1(sheet);
            Assert.Equal(4, days.Rows.Count);
            Assert.Equal(new object[] { "C01", "武汉", "一组", "李四", "W001", "20130102", "8", DBNull.Value, "一组", "C01", DBNull.Value }, days.Rows[0].ItemArray);

            // Tallies each day row. The label carrying 0.5 gives 4 in its leave column, 0.5 × 8,
            // with AP 0; the plain "8" gives AP 8.
            var tally = gongszh.kefszh2(days);
            Assert.Equal("8", tally.Rows[0]["AP"]);
            Assert.Equal("4", tally.Rows[1]["年假"]);
            Assert.Equal("0", tally.Rows[1]["AP"]);
            Assert.Equal("0", tally.Rows[2]["AP"]);       // 休息日: all zero
            Assert.Equal("8", tally.Rows[3]["AP"]);       // unknown label counts as attendance
            Assert.Equal("1", tally.Rows[0]["在册人数"]);
        }

        [Fact]
        public void FormulasAreEvaluatedAgainstARow()
        {
            var t = Table(new[] { "score", "calls", "empty" }, new object[] { "7", "120", "" });
            DataRow row = t.Rows[0];
            // Bracketed names are replaced by the row's values and if(cond,a,b) is evaluated, in
            // any letter case and nested. [score]+[calls] gives 7 + 120 = 127.
            Assert.Equal("10", jiafgsjd.gstosz(row, "if([score]>5,10,20)"));
            Assert.Equal("3", jiafgsjd.gstosz(row, "IF([score]>5,if([calls]>200,2,3),1)"));
            Assert.Equal("20", jiafgsjd.gstosz(row, "if([empty]>0,10,20)"));   // empty counts as 0
            Assert.Equal("127", jiafgsjd.gstosz(row, "[score]+[calls]"));
            string spaced = null;   // a space before the parenthesis
            // Runs on a background thread so a formula that never finishes cannot keep the process
            // alive; Join(5000) turns that into a failed assertion instead.
            var run = new System.Threading.Thread(() => spaced = jiafgsjd.gstosz(row, "if ([score]>5,10,20)")) { IsBackground = true };
            run.Start();
            Assert.True(run.Join(5000), "formula loop did not end");
            Assert.Equal("10", spaced);
            Assert.Equal("score high", jiafgsjd.gstosz(row, "score &high"));   // & marks text
            // dgpd gives the comparison result as text, so 120 >= 120 gives "True".
            Assert.Equal("True", jiafgsjd.dgpd(row, "[calls]>=120"));
            Assert.Equal("0", jiafgsjd.dgpd(row, "[score]+"));                 // cannot be computed
        }

        [Fact]
        public void ScoreColumnsAreSummedAndDropped()
        {
            var items = Table(new[] { "考核项" }, new object[] { "a" }, new object[] { "b" });
            var result = Table(new[] { "name", "a", "b", "总分" }, new object[] { "x", "1.5", "-", "" }, new object[] { "y", "2", "3", "" });
            // Sums the item columns into the total per row, skipping "-": row x gives 1.5 and row
            // y gives 2 + 3 = 5. q2 then drops the item columns, leaving name and total.
            tjjfx.ysdfx(items, result);
            Assert.Equal("1.5", result.Rows[0]["总分"]);
            Assert.Equal("5", result.Rows[1]["总分"]);
            tjjfx.q2(items, result);
            Assert.Equal(new[] { "name", "总分" }, new[] { result.Columns[0].ColumnName, result.Columns[1].ColumnName });
            Assert.Equal(2, result.Columns.Count);

            // Each known label maps to an aggregate expression around the field; two different
            // labels both give count, and an unknown label gives "".
            Assert.Equal("sum(x)", tjjfx.gs("求和", "x"));
            Assert.Equal("count(x)", tjjfx.gs("计数", "x"));
            Assert.Equal("max(x)", tjjfx.gs("最大值", "x"));
            Assert.Equal("avg(x)", tjjfx.gs("平均值", "x"));
            Assert.Equal("count(x)", tjjfx.gs("组计数", "x"));
            Assert.Equal("", tjjfx.gs("其他", "x"));
        }

        [Fact]
        public void GroupConditionsAreBuiltFromSlashLists()
        {
            // Splits on '/' and joins one left(col,3) test per part with "or", doubling the single
            // quote in C'2; an empty list gives "". zbbhqf2 trims " D" and uses prefix like
            // patterns instead.
            Assert.Equal("left(组别号,3)='C01' or left(组别号,3)='C''2'", zbbhcl.zbbhqf("组别号", "C01/C'2"));
            Assert.Equal("", zbbhcl.zbbhqf("组别号", ""));
            Assert.Equal("teamno like 'C01%' or teamno like 'D%'", zbbhcl.zbbhqf2("teamno", "C01/ D"));
        }

        [Fact]
        public void StaffIdsAreNormalised()
        {
            // In these cases the second argument picks the length: 0 gives a 5-character id, while
            // 1 and the default give the 7-character B001657 for the same input. "B12" is shorter
            // than either and comes back unchanged.
            Assert.Equal("B0123", ghczyh.gonghzh("B012300x"));
            Assert.Equal("B001657", ghczyh.gonghzh("B0016578g"));
            Assert.Equal("B12", ghczyh.gonghzh("B12"));                       // too short: unchanged
            Assert.Equal("B0123", ghczyh.gonghzh("B0123008g", 0));
            Assert.Equal("B1657", ghczyh.gonghzh("B0016578g", 0));
            Assert.Equal("B001657", ghczyh.gonghzh("B0016578g", 1));
            Assert.Equal("B1234", gonghjh.gonghzh("B1012340g", 0));
        }

        [Fact]
        public void CurrentGroupIsFoundInTheTree()
        {
            SignIn();
            var tree = Table(new[] { "TypeName" }, new object[] { "|--(C)总部" }, new object[] { "   |--(C01)一组" });
            // Returns the TypeName of the row for the signed-in group code, here (C01), with its
            // leading spaces kept; for C09, which has no row, it returns "".
            Assert.Equal("   |--(C01)一组", czydqzb.dqzbhm(tree));
            gonggcs.Zbh = "C09";
            Assert.Equal("", czydqzb.dqzbhm(tree));
        }
    }
}
