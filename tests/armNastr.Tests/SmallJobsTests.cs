/*
 * Checks that the weather address typed into FormMain's dialog is stored and shown again on
 * reopening, that a log level set through ClientLogger takes effect, and that a logged error
 * reaches armNastr.log together with its exception.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace armNastr.Tests
{
    /// <summary>Weather and the log.</summary>
    public class SmallJobsTests
    {
        [Fact]
        public void WeatherAddressIsSavedAndShownAgain()
        {
            Db.Reset();
            // Filled in by the second answer inside the dialog, and asserted only after Ui.Run
            // returns.
            string shownAgain = null;
            Ui.Run(() =>
            {
                FormMain main = new FormMain();
                main.Show();
                // One answer for each of the two clicks on mnWeather: the first types the address
                // and applies it, and the second reads the box of the reopened dialog and then
                // closes it.
                Ui.Answer(f =>
                {
                    Ui.Get<TextBox>(f, "tbWeather").Text = "http://weather.local/?city=Омск";
                    Ui.Get<Button>(f, "btnApply").PerformClick();
                }, f =>
                {
                    shownAgain = Ui.Get<TextBox>(f, "tbWeather").Text;
                    f.Close();
                });
                Ui.Get<ToolStripMenuItem>(main, "mnWeather").PerformClick();
                Ui.Get<ToolStripMenuItem>(main, "mnWeather").PerformClick();
            });
            Assert.Equal("http://weather.local/?city=Омск", Db.Scalar("select Weather from armNastr"));
            Assert.Equal("http://weather.local/?city=Омск", shownAgain);
        }

        [Fact]
        public void LogLevelSetInLogConfigTakesEffect()
        {
            Ui.Run(() =>
            {
                try
                {
                    ClientLogger.LogLevel = "ERROR";
                    // The getter may not report the new level at once, so the message loop is
                    // pumped until it does, for up to 20 seconds.
                    Ui.WaitFor(() => ClientLogger.LogLevel == "ERROR");
                }
                finally
                {
                    // log4net may still be reading the file that it has just applied
                    System.Threading.Thread.Sleep(1000);
                    // Set back in finally, so later tests log at DEBUG even if setting ERROR
                    // failed.
                    ClientLogger.LogLevel = "DEBUG";
                    Ui.WaitFor(() => ClientLogger.LogLevel == "DEBUG");
                }
            });
        }

        [Fact]
        public void LoggedErrorReachesTheLogFile()
        {
            // The GUID makes the mark unique, so an entry left by an earlier run cannot pass the
            // check.
            string mark = "ошибка " + Guid.NewGuid();
            ClientLogger.Error(mark, new InvalidOperationException("причина"));
            string log;
            // ReadWrite sharing keeps the open from failing while the logger still holds the file
            // for writing.
            using (FileStream fs = new FileStream("armNastr.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                log = new StreamReader(fs).ReadToEnd();
            Assert.Contains(mark, log);
            Assert.Contains("причина", log);
        }
    }
}
