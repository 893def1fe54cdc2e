/*
 * Checks FormMain against the armNastr row. The test seeds the region, control panel and centre
 * path, opens the form and checks that the controls show them. It then edits the controls and
 * applies, and reads the saved row after the UI run ends. A path to a folder that does not exist,
 * fed to the path editor's validation, must report the missing directory and disable the map menu
 * item.
 */
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Xunit;

namespace armNastr.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void MainSettingsLoadSaveAndCheckThePath()
        {
            Db.Reset();
            string center = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "armNastrMain")).FullName;
            // ArmRukPath names a folder that exists, and mnMap starts enabled; AccState keeps -1
            // from Db.Reset, which the checkbox shows unchecked.
            SqlCommon.ExecuteNonQuery("update armNastr set region='Старый', ControlPanel=1, ArmRukPath='" + center + "'");
            Ui.Run(() =>
            {
                FormMain form = new FormMain();
                form.Show();
                Assert.Equal("Старый", Ui.Get<TextBox>(form, "tbRegion").Text);
                Assert.Equal(1, Ui.Get<ComboBox>(form, "cmbControlPanel").SelectedIndex);
                Assert.False(Ui.Get<CheckBox>(form, "cbAccState").Checked);
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "mnMap").Enabled);

                // The apostrophe must survive saving, since the region is read back unchanged
                // after the run.
                Ui.Get<TextBox>(form, "tbRegion").Text = "Область д'Ор";
                Ui.Get<ComboBox>(form, "cmbControlPanel").SelectedIndex = 0;
                Ui.Get<CheckBox>(form, "cbAccState").Checked = true;
                // The Ok answer is given before the click so the confirmation box is answered;
                // Seen[0] holds its text.
                Ui.Answer(Ui.Ok);
                Ui.Get<Button>(form, "btnApply").PerformClick();
                Assert.Equal("Настройки сохранены", Ui.Seen[0]);

                UltraTextEditor path = Ui.Get<UltraTextEditor>(form, "ute1");
                path.Text = Path.Combine(center, "missing");
                Ui.Answer(Ui.Ok);
                // The handler is called by name with a fresh CancelEventArgs instead of moving
                // focus.
                Ui.Call(form, "ute1_Validating", new System.ComponentModel.CancelEventArgs());
                Assert.Equal("Директория не существует", Ui.Seen[1]);
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "mnMap").Enabled);
            });
            Assert.Equal("Область д'Ор", Db.Scalar("select region from armNastr"));
            Assert.Equal("0", Db.Scalar("select ControlPanel from armNastr"));
            Assert.Equal("1", Db.Scalar("select AccState from armNastr"));
            // ArmRukPath still holds the first folder, so the rejected path was not saved.
            Assert.Equal(center, Db.Scalar("select ArmRukPath from armNastr"));
        }
    }
}
