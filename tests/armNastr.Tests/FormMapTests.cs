/*
 * Tests FormMap, which is opened over a FormMain and writes map settings into armNastr,
 * ArmColorCorr and armMapLevels. Prepare resets the tables, builds a fresh temp folder with a
 * centre folder and a 40x20 two-colour PNG, and points ArmRukPath at the centre. Each test then
 * loads that PNG through a file dialog answered by Ui. Click waits for the picture to load before
 * raising MouseDown at a chosen x, so x below 20 hits the Left colour and 20 or more hits Right.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;
using Xunit;

namespace armNastr.Tests
{
    public class FormMapTests
    {
        /// <summary>
        /// Colours as packed integers: 1*65536+2*256+3 = 66051 and 10*65536+20*256+30 = 660510; the
        /// district test finds ArmColorCorr rows by these values.
        /// </summary>
        const int Left = 66051, Right = 660510; // RGB (1,2,3) and (10,20,30)

        /// <summary>A mobile centre folder in ArmRukPath and a 40x20 map: left half Left, right half Right.</summary>
        static string Prepare(string name, out string map)
        {
            Db.Reset();
            string root = Path.Combine(Path.GetTempPath(), "armNastr" + name);
            // A folder left from an earlier run is removed so the stored-file and tile checks see
            // only this run's output.
            if (Directory.Exists(root)) Directory.Delete(root, true);
            string center = Directory.CreateDirectory(Path.Combine(root, "center")).FullName;
            map = Path.Combine(Directory.CreateDirectory(Path.Combine(root, "pictures")).FullName, "map.png");
            using (Bitmap b = new Bitmap(40, 20))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Each half is 20 pixels wide, so a click at x=5 reads the first colour and
                    // x=30 the second.
                    g.FillRectangle(new SolidBrush(Color.FromArgb(1, 2, 3)), 0, 0, 20, 20);
                    g.FillRectangle(new SolidBrush(Color.FromArgb(10, 20, 30)), 20, 0, 20, 20);
                }
                b.Save(map);
            }
            // Only ArmRukPath is set; the rest of armNastr keeps Db.Reset's values.
            SqlCommon.ExecuteNonQuery("update armNastr set ArmRukPath='" + center + "'");
            return center;
        }

        static FormMap OpenMap(FormMain main)
        {
            FormMap form = new FormMap(main);
            form.Show();
            return form;
        }

        static void Click(FormMap form, MouseButtons button, int x)
        {
            PictureBox picture = Ui.Get<PictureBox>(form, "pictureBox1");
            // The image may still be loading when Show returns, so the click waits until
            // pictureBox1 has one.
            Ui.WaitFor(() => picture.Image != null);
            // Every click lands at y=5, one click, no wheel delta; only the button and x vary.
            Ui.Call(form, "pictureBox1_MouseDown", new MouseEventArgs(button, 1, x, 5, 0));
        }

        [Fact]
        public void ServerMapIsStoredAndShownAgainOnReopen()
        {
            string center = Prepare("ServerMap", out string map);
            Ui.Run(() =>
            {
                FormMain main = new FormMain();
                FormMap form = OpenMap(main);
                Ui.Answer(Ui.PickFile(map));
                Ui.Get<ToolStripMenuItem>(form, "mnServerMap").PerformClick();
                // The server map is copied under Images/Maps inside the centre folder rather than
                // used from the pictures folder.
                string stored = Path.Combine(center, "Images", "Maps", "map.png");
                Assert.True(File.Exists(stored));
                form.Close();
                // Closing the map form must leave its FormMain shown.
                Assert.True(main.Visible);

                form = OpenMap(main);
                PictureBox picture = Ui.Get<PictureBox>(form, "pictureBox1");
                // On reopen the picture loads from the stored copy, so the saved setting is read
                // back.
                Assert.Equal(stored, Path.GetFullPath(picture.ImageLocation));
                Ui.WaitFor(() => picture.Image != null);
            });
            // map_server keeps the path relative to the centre folder, starting with a separator,
            // e.g. \Images\Maps\map.png on Windows.
            Assert.Equal(Path.DirectorySeparatorChar + Path.Combine("Images", "Maps", "map.png"), Db.Scalar("select map_server from armNastr"));
        }

        [Fact]
        public void ClickOnMapSetsDistrictOfColourWithBaseAndSvodDistrict()
        {
            Prepare("Districts", out string map);
            Ui.Run(() =>
            {
                FormMap form = OpenMap(new FormMain());
                Ui.Answer(Ui.PickFile(map));
                Ui.Get<ToolStripMenuItem>(form, "mnServerMap").PerformClick();

                // extra settings: separate district bases, Svod KS and its base
                Ui.Get<ToolStripMenuItem>(form, "mnRayBases").PerformClick();
                Ui.Get<ToolStripMenuItem>(form, "mnSvodUse").PerformClick();
                Ui.Answer(Ui.Text("localhost.svod"));
                Ui.Get<ToolStripMenuItem>(form, "mnSvodBase").PerformClick();

                // an empty district base stops the edit
                Ui.Answer(Ui.Text("Центр"), Ui.Choose(0), Ui.Text(" "));
                // Answers in order: district name, district pick, base name; a blank base ends the
                // edit, so no ArmColorCorr row is written.
                Click(form, MouseButtons.Left, 5);
                Assert.Equal("0", Db.Scalar("select count(*) from ArmColorCorr"));

                // The fourth answer picks the Svod district. Districts are listed by name, so
                // choice 1 gives corr 1 and choice 0 gives corr 2.
                Ui.Answer(Ui.Text("Центр"), Ui.Choose(1), Ui.Text("baseC"), Ui.Choose(1));
                Click(form, MouseButtons.Left, 5);
                Ui.Answer(Ui.Text("Север"), Ui.Choose(0), Ui.Text("baseN"), Ui.Choose(0));
                Click(form, MouseButtons.Left, 30);
                Ui.Answer(Ui.Text("Центр"), Ui.Choose(1), Ui.Text("baseC2"), Ui.Choose(0));
                // A second edit of the Left colour rewrites its row instead of adding one: the
                // count stays 2, Base becomes baseC2 and Svod choice 0 sets SvodCorr 2.
                Click(form, MouseButtons.Left, 5);

                Ui.Answer(Ui.Ok);
                // A middle click shows the colour's settings in a message, and the last one must
                // name the newest base.
                Click(form, MouseButtons.Middle, 5);
                Assert.Contains("База:baseC2", Ui.Seen[Ui.Seen.Count - 1]);

                Ui.Answer(Ui.Text("Центр-2"));
                // The rename lands on the Left colour, the last one clicked, and changes only its
                // Note.
                Ui.Call(form, "cmnRename_Click");
            });
            Assert.Equal("True", Db.Scalar("select RayBases from armNastr"));
            Assert.Equal("True", Db.Scalar("select SvodUse from armNastr"));
            Assert.Equal("2", Db.Scalar("select count(*) from ArmColorCorr"));
            // districts are listed by name: 0 Северный (link 2), 1 Центральный (link 1)
            Assert.Equal("1|2|baseC2|Центр-2", Db.Scalar("select concat(corr,'|',SvodCorr,'|',Base,'|',Note) from ArmColorCorr where Color=" + Left));
            // Север picked as choice 0 gives corr 2, and the Svod choice 0 gives SvodCorr 2; Note
            // keeps the typed name.
            Assert.Equal("2|2|baseN|Север", Db.Scalar("select concat(corr,'|',SvodCorr,'|',Base,'|',Note) from ArmColorCorr where Color=" + Right));
        }

        [Fact]
        public void MapLevelIsAddedSetAsMainAndDeleted()
        {
            string center = Prepare("Levels", out string map);
            Ui.Run(() =>
            {
                FormMap form = OpenMap(new FormMain());
                UltraListView levels = Ui.Get<UltraListView>(form, "ulvMapLevels");
                Ui.Answer(Ui.PickFile(map));
                // Adding a level cuts the stored copy into tiles in a map.png.pieces folder and
                // records the image size; a new level is not the main map.
                Ui.Get<ToolStripMenuItem>(form, "mniAddMapLevel").PerformClick();
                Assert.True(File.Exists(Path.Combine(center, "Images", "Maps", "map.png.pieces", "x0y0.jpg")));
                Assert.Equal("40|20", Db.Scalar("select concat(Width,'|',Height) from armMapLevels"));
                Assert.Equal("False", Db.Scalar("select MainMap from armMapLevels"));

                // Every level is selected before the set-main and delete commands run.
                foreach (UltraListViewItem item in levels.Items) levels.SelectedItems.Add(item);
                Ui.Get<ToolStripMenuItem>(form, "mniSetMainClientMap").PerformClick();
                Assert.Equal("True", Db.Scalar("select MainMap from armMapLevels"));
                // Making a level main also writes its path into map_client.
                Assert.EndsWith("map.png", Db.Scalar("select map_client from armNastr"));

                Ui.Get<ToolStripMenuItem>(form, "mniDelMapLevel").PerformClick();
                Assert.Equal(0, levels.Items.Count);
            });
            Assert.Equal("0", Db.Scalar("select count(*) from armMapLevels"));
            // Deleting the main level also clears map_client.
            Assert.Equal("", Db.Scalar("select map_client from armNastr"));
        }
    }
}
