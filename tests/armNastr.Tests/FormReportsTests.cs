/*
 * Tests FormReports, opened over a FormMain, through its report list, the extra-bases dialog and
 * the document-fields dialog. Dialogs are answered in advance by handlers, and some of these hand
 * out further answers for the dialogs they open in turn. Results are read from armReportsFromCP,
 * armNastr and armDocFields.
 */
using System.Windows.Forms;
using Xunit;

namespace armNastr.Tests
{
    public class FormReportsTests
    {
        [Fact]
        public void ReportItemIsAddedEditedAndDeleted()
        {
            Db.Reset();
            Ui.Run(() =>
            {
                FormMain main = new FormMain();
                FormReports form = new FormReports(main);
                form.Show();
                ListBox list = Ui.Get<ListBox>(form, "listBox1");
                // Choice 1 is saved as Type 3.
                Ui.Answer(FormMenuTests.Item(1, "Ссылка на отчет", "http://report"));
                Ui.Get<Button>(form, "btnAdd").PerformClick();
                Assert.Equal("3|http://report", Db.Scalar("select concat(Type,'|',value) from armReportsFromCP"));

                // Edit and delete act on the selected list item, so it is selected before each.
                list.SelectedIndex = 0;
                Ui.Answer(f =>
                {
                    Assert.Equal("Ссылка на отчет", Ui.Get<TextBox>(f, "textBox1").Text);
                    // The edit dialog shows the saved Type 3 at index 3; choosing index 2 then
                    // saves Type 2.
                    Assert.Equal(3, Ui.Get<ComboBox>(f, "comboBox1").SelectedIndex);
                    FormMenuTests.Item(2, "Файл отчета", "report.xls")(f);
                });
                Ui.Get<Button>(form, "btnEdit").PerformClick();
                Assert.Equal("Файл отчета|2|report.xls", Db.Scalar("select concat(Note,'|',Type,'|',value) from armReportsFromCP"));

                list.SelectedIndex = 0;
                Ui.Get<Button>(form, "btnDel").PerformClick();
                Assert.Equal(0, list.Items.Count);
                form.Close();
                // Closing the reports form leaves its FormMain shown.
                Assert.True(main.Visible);
            });
            Assert.Equal("0", Db.Scalar("select count(*) from armReportsFromCP"));
        }

        [Fact]
        public void ExtraBaseIsAddedWithItsReportFolderAndDeleted()
        {
            Db.Reset();
            Ui.Run(() =>
            {
                FormReports reports = new FormReports(new FormMain());
                reports.Show();
                // a base that does not answer: FormSelectArm closes with Cancel, nothing is added
                Ui.Answer(f =>
                {
                    // Answers for the dialog that btnAdd opens: a base name and Ok. A base that
                    // does not answer adds no row.
                    Ui.Answer(Ui.Text("localhost.nosuchbase"), Ui.Ok);
                    Ui.Get<Button>(f, "btnAdd").PerformClick();
                    Assert.Equal(0, Ui.Get<DataGridView>(f, "dataGridView1").Rows.Count);
                    // For localhost.svod, Choose(0) picks its report folder, which is saved as
                    // SVOD_REPORTS.
                    Ui.Answer(Ui.Text("localhost.svod"), Ui.Choose(0));
                    Ui.Get<Button>(f, "btnAdd").PerformClick();
                    Ui.Get<Button>(f, "button1").PerformClick();
                });
                Ui.Get<ToolStripMenuItem>(reports, "mnBases").PerformClick();
                // BKSBase and ArmForReports are parallel comma lists: entry 0 is the current base,
                // empty, with ARM_REPORTS, and entry 1 is localhost.svod with SVOD_REPORTS.
                Assert.Equal(",localhost.svod", Db.Scalar("select BKSBase from armNastr"));
                Assert.Equal("ARM_REPORTS,SVOD_REPORTS", Db.Scalar("select ArmForReports from armNastr"));

                Ui.Answer(f =>
                {
                    DataGridView grid = Ui.Get<DataGridView>(f, "dataGridView1");
                    // Row 0 is the added base, shown with its folder's title; the current base has
                    // no row.
                    Assert.Equal("Отчеты свода", grid.Rows[0].Cells[1].Value);
                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    Ui.Get<Button>(f, "btnDel").PerformClick();
                    Ui.Get<Button>(f, "button1").PerformClick();
                });
                Ui.Get<ToolStripMenuItem>(reports, "mnBases").PerformClick();
            });
            // Removing the entry drops both its base and its folder.
            Assert.Equal("", Db.Scalar("select BKSBase from armNastr"));
            Assert.Equal("ARM_REPORTS", Db.Scalar("select ArmForReports from armNastr"));
        }

        [Fact]
        public void DocumentFieldsOfCurrentAndExtraBaseAreShownAndMoved()
        {
            Db.Reset();
            // a code with no base entry is read from the current base
            SqlCommon.ExecuteNonQuery("update armNastr set BKSBase='', ArmForReports='SVOD_REPORTS,ARM_REPORTS'");
            Ui.Run(() =>
            {
                FormReports reports = new FormReports(new FormMain());
                reports.Show();
                Ui.Answer(f =>
                {
                    // The combo lists two documents when both codes read the current base.
                    Assert.Equal(2, Ui.Get<ComboBox>(f, "comboBox1").Items.Count);
                    f.Close();
                });
                Ui.Get<ToolStripMenuItem>(reports, "mnDocFields").PerformClick();
                // The setting changes while FormReports stays open, and the next dialog reads the
                // new value.
                SqlCommon.ExecuteNonQuery("update armNastr set BKSBase=',localhost.svod', ArmForReports='ARM_REPORTS,SVOD_REPORTS'");
                Ui.Answer(f =>
                {
                    ComboBox docs = Ui.Get<ComboBox>(f, "comboBox1");
                    Assert.Equal(3, docs.Items.Count); // two of the current base, one of localhost.svod
                    // PAYMENT starts with two hidden fields; button1 moves the selected one into
                    // the shown list.
                    docs.SelectedValue = "PAYMENT";
                    ListView hidden = Ui.Get<ListView>(f, "listView1"), shown = Ui.Get<ListView>(f, "listView2");
                    Assert.Equal(2, hidden.Items.Count);
                    hidden.Items["SUM"].Selected = true;
                    Ui.Get<Button>(f, "button1").PerformClick();
                    Assert.Equal("SUM", shown.Items[0].Name);
                    Assert.Single(hidden.Items);
                    f.Close();
                });
                Ui.Get<ToolStripMenuItem>(reports, "mnDocFields").PerformClick();
            });
            // Only the moved field is stored, under its document code.
            Assert.Equal("PAYMENT|SUM", Db.Scalar("select concat(DocCode,'|',Field) from armDocFields"));
        }
    }
}
