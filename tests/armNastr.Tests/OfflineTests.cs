/*
 * Checks rules that run without the database: cutting a map into tiles, the type FormAddReport
 * returns for each mode and combo choice, the Svod connection string built from a server.base
 * name, and the connection check against a port with nothing listening.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace armNastr.Tests
{
    /// <summary>Rules that need no database.</summary>
    public class OfflineTests
    {
        [Fact]
        public void CutMapWritesClippedTilesIntoPiecesFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "armNastrCut");
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "map.png");
            using (Bitmap b = new Bitmap(600, 300)) b.Save(file);

            // A 600x300 image cut into 250-pixel tiles gives columns 250, 250 and 100 and rows 250
            // and 50, so 6 tiles, with the last tile x2y1 at 100x50.
            Assert.True(MapManager.CutMap(file, 250));

            string[] tiles = Directory.GetFiles(file + ".pieces");
            Assert.Equal(6, tiles.Length);
            // The tiles go into a map.png.pieces folder, leaving only the source file in dir.
            Assert.Single(Directory.GetFiles(dir));
            using (Image edge = Image.FromFile(Path.Combine(file + ".pieces", "x2y1.jpg")))
                Assert.Equal(new Size(100, 50), edge.Size);
        }

        [Fact]
        public void FormAddReportGivesTypeOfChosenItemPerMode()
        {
            // mode, combo index, type handed back
            int[,] cases = { { 0, 2, 2 }, { 1, 0, 1 }, { 2, 1, 3 }, { 3, 4, 4 } };
            Ui.Run(() =>
            {
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    FormAddReport form = new FormAddReport(cases[i, 0], null);
                    form.Show();
                    Ui.Get<ComboBox>(form, "comboBox1").SelectedIndex = cases[i, 1];
                    Ui.Get<Button>(form, "button1").PerformClick();
                    Assert.Equal(cases[i, 2], form.type);
                    form.Dispose();
                }
            });
        }

        [Fact]
        public void SvodConnectionStringTakesServerAndBaseOrRefusesMalformed()
        {
            ConnectionStrings.Load();
            LoginManager.ParseCurrentConnectionString();
            LoginManager.Password = "secret";
            // "srv.svod" splits at the dot into server srv and catalog svod; the password comes
            // from LoginManager.Password.
            string built = LoginManager.BuildConnectionString("srv.svod");
            Assert.Contains("Data Source=srv", built);
            Assert.Contains("Initial Catalog=svod", built);
            Assert.Contains("Password=secret", built);

            Ui.Run(() =>
            {
                Ui.Answer(Ui.Ok);
                // A name with two dots is refused: null comes back and a message naming the value
                // is shown.
                Assert.Null(LoginManager.BuildConnectionString("srv.svod.extra"));
                Assert.Contains("srv.svod.extra", Ui.Seen[0]);
            });
        }

        [Fact]
        public void CheckConnectionFailsWhenNothingListens()
        {
            ConnectionStrings.Load();
            string saved = ConnectionStrings.Current;
            // Port 1 on localhost, with pooling off and a 3-second timeout, makes the check fail
            // quickly; finally puts the loaded string back for other tests.
            ConnectionStrings.Current = "Data Source=localhost,1;Initial Catalog=budget;User ID=u;Password=p;Pooling=false;Connect Timeout=3";
            try
            {
                Assert.Equal(ConnectResult.Failed, LoginManager.CheckConnection());
            }
            finally
            {
                ConnectionStrings.Current = saved;
            }
        }
    }
}
