/*
 * Runs a console demo that calls each library in turn and prints one line per check. The checks
 * are a discovery message built and parsed back, a setting read from a temporary config file, a
 * case-insensitive search, the strings of two property ids, a job's enabled flag and the current
 * culture, and three DataTable conversions. Up to three arguments replace the default date,
 * culture and score. The date is also written as a config value, a property id name and a column
 * name, so that one argument changes several outputs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Connect.Client.Utilities;
using Connect.Content;
using Connect.Indexing.Lucene;
using Connect.Scheduler;
using Connect.Shared.ResourcesAndLocale;
using Connectivity.Request.VDrive.Services;
using connect.biaoge;
using connect.jixiao;
using connect.kefu.gongs;

namespace LibrariesExample
{
    class Program
    {
        /// <summary>
        /// An empty subclass, so IsEnabled shows JobBase's own default.
        /// </summary>
        class ReportJob : JobBase { }

        // Usage: LibrariesExample.exe [date] [culture] [score]
        static void Main(string[] args)
        {
            // Arguments are read by position, so giving a score also means giving a date and a
            // culture before it.
            string date = args.Length > 0 ? args[0] : "2013-01-02";
            string culture = args.Length > 1 ? args[1] : "fr-FR";
            string score = args.Length > 2 ? args[2] : "7";

            // ConnectivityRequestVDrive: a discovery announcement written and read back
            var discovery = new DiscoveryMulticast(new Dictionary<string, string> { { "ServerPort", "50300" } });
            // The HelloMessage is built with the ServerPort entry and parsed straight back; every
            // key and value that comes back is printed.
            foreach (var item in discovery.ParseMessage(discovery.CreateMessage(DiscoveryMulticast.HelloMessage)))
                Console.WriteLine("ConnectivityRequestVDrive announcement {0} = {1}", item.Key, item.Value);

            // elraRo: a setting read from a chosen config file
            string config = Path.Combine(Path.GetTempPath(), "LibrariesExample.config");
            // The steps run in order: write the file, point ConfigUtil at it, read the setting,
            // then delete the file. The read needs the file to be in place.
            File.WriteAllText(config, "<configuration><appSettings><add key=\"date\" value=\"" + date + "\" /></appSettings></configuration>");
            ConfigUtil.SetConfigurationFile(config);
            Console.WriteLine("elraRo setting date = {0}", ConfigUtil.GetApplicationSetting("date"));
            File.Delete(config);

            // ConnectContent: case-insensitive search
            Console.WriteLine("ConnectContent \"{0}\" contains \"-01-\": {1}", date, date.ContainsCaseInsensitive("-01-"));

            // ConnectIndexing: the property ids a search asks for
            var ids = new PropertyIdsToReturn(new[] { new PropertyId("system", "Name"), new PropertyId("system", date) });
            // The second id uses the date as its name, so the date argument changes this line too.
            Console.WriteLine("ConnectIndexing property ids: {0}", string.Join(", ", ids.PropertyIdsAsStrings));

            // ConnectScheduler and ConnectSharedResourcesAndLocale: a job is on unless its setting says otherwise; it takes the application culture
            ApplicationCulture.CurrentUICulture = culture;
            var job = new ReportJob();
            Console.WriteLine("ConnectScheduler job enabled: {0}", job.IsEnabled);
            // N1 prints one decimal place with group separators, as the thread's current culture
            // writes them.
            Console.WriteLine("ConnectSharedResourcesAndLocale culture {0}: {1}", ApplicationCulture.CurrentUICulture, 1234.5.ToString("N1"));

            // ConnectLegacy: question import, attendance reshaping, formula
            var lines = new DataTable();
            lines.Columns.Add("text");
            lines.Columns.Add("category");
            // Five rows in one category: a numbered question line, options A to C, and a last line
            // that names A and C.
            lines.Rows.Add("1、Which are colours?", "general");
            lines.Rows.Add("A.Red", "general");
            lines.Rows.Add("B.Nine", "general");
            lines.Rows.Add("C.Blue", "general");
            lines.Rows.Add("答案：A,C", "general");
            // Only the first row of the result is printed, read by the column names below.
            DataRow question = daoruxt.xtbg("test", lines).Rows[0];
            Console.WriteLine("ConnectLegacy question {0} \"{1}\" answer {2} ({3})", question["id"], question["题目名称"], question["答案"], question["题目类型"]);

            var sheet = new DataTable();
            // The date argument becomes the last column's name, and the row's value sits under it.
            foreach (string c in new[] { "组别编号", "组别", "姓名", "新工号", date })
                sheet.Columns.Add(c);
            sheet.Rows.Add("C01", "Team 1", "Li", "W001", "年假0.5");
            // The output of kefszh1 feeds kefszh2, and the first row of each is printed.
            DataTable days = gongszh.kefszh1(sheet);
            DataRow tally = gongszh.kefszh2(days).Rows[0];
            Console.WriteLine("ConnectLegacy attendance {0} {1}: annual leave {2} h, AP {3} h", days.Rows[0]["工号"], days.Rows[0]["时间"], tally["年假"], tally["AP"]);

            var row = new DataTable();
            row.Columns.Add("score");
            // The score is stored as text. The default of 7 is above the formula's 5, so it
            // exercises the if's first branch.
            row.Rows.Add(score);
            Console.WriteLine("ConnectLegacy if([score]>5,10,20) with score {0}: {1}", score, jiafgsjd.gstosz(row.Rows[0], "if([score]>5,10,20)"));
        }
    }
}
