/*
 * Hosts WinForms controls from the connect.* libraries in real forms and pumps messages so their
 * events run. The date-range test checks the default dates and that moving one picker past the
 * other drags the other along. The file-dialog test answers a modal dialog from a timer, because
 * the call blocks until the dialog closes. The menu test checks the built items and what clicking
 * one does.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using connect.gonggong.wenjian;
using connect.kongjian;
using connect.qita.menu;
using Xunit;

namespace Libraries.Tests
{
    // The WinForms classes of ConnectLegacy; they need a display (xvfb-run).
    public class LegacyFormsTests
    {
        [Fact]
        public void DateRangeStartsThisMonthAndKeepsStartBeforeEnd()
        {
            using (var form = new Form())
            {
                var range = new onlydate();
                form.Controls.Add(range);
                form.Show();
                // Pending messages are pumped so the shown control has run its setup before its
                // dates are read.
                Application.DoEvents();
                DateTime today = DateTime.Today;
                Assert.Equal(new DateTime(today.Year, today.Month, 1), range.qsrq.Value.Date);
                Assert.Equal(today, range.zzrq.Value.Date);

                // The start is moved 5 days past the end (today), so the end follows to the same
                // date; below, an end 40 days back pulls the start with it.
                range.qsrq.Value = today.AddDays(5);
                Assert.Equal(today.AddDays(5), range.zzrq.Value.Date);
                range.zzrq.Value = today.AddDays(-40);
                Assert.Equal(today.AddDays(-40), range.qsrq.Value.Date);
            }
        }

        /// <summary>
        /// A 300 ms timer is started before dwwjlj opens its modal dialog, and its ticks run inside
        /// that dialog's message loop. Each tick takes the last open form, stops the timer, then
        /// either closes it (typed null, a cancel) or types the path into the visible editable
        /// combo box and clicks the button whose text, with '&amp;' removed, is Open.
        /// </summary>
        static string PickFile(string typed)
        {
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault();
                // If the dialog is not up yet, the tick just waits for the next interval.
                if (dialog == null) return;
                timer.Stop();
                if (typed == null) { dialog.Close(); return; }
                var all = dialog.Controls.Cast<Control>().SelectMany(Descendants).ToList();
                all.OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle == ComboBoxStyle.DropDown).Text = typed;
                all.OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            };
            timer.Start();
            try { return dakwj.dwwjlj("Excel (*.xls)|*.xls|All (*.*)|*.*"); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Yields the control itself and then all its children recursively, depth first.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control c)
        {
            return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(Descendants));
        }

        [Fact]
        public void FileDialogGivesThePickedPathOrEmptyOnCancel()
        {
            // A unique temp name keeps runs apart; the file is written so the dialog picks a path
            // that exists.
            string file = Path.Combine(Path.GetTempPath(), "libtests-" + Guid.NewGuid().ToString("N") + ".xls");
            File.WriteAllText(file, "x");
            try
            {
                Assert.Equal(file, PickFile(file));
                Assert.Equal("", PickFile(null));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void MenuItemOpensAFormFromAnAbsentAssembly()
        {
            MenuStrip menu = CreateMenu.CreateMenu1(null);
            Assert.Equal(new[] { "sdfdsf", "Sdf" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            var exit = (ToolStripMenuItem)((ToolStripMenuItem)menu.Items[0]).DropDownItems[0];
            Assert.Equal("退出", exit.Tag);
            // the forms assembly it loads is not in the repository
            Assert.Throws<FileNotFoundException>(() => exit.PerformClick());
        }
    }
}
