/*
 * Drives three forms on the single UI thread of Ui.Run against rows inserted by SQL, and checks
 * what each one shows or hands back: the type combo of FormAddReport, the quoted lists of
 * FormAccess and the filtered tree of FormMenu. Modal windows that the forms open are answered by
 * answers queued beforehand with Ui.Answer, in the order the windows appear, and any window left
 * without an answer is cancelled.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace armNastr.Tests
{
    /// <summary>Rules that the jobs rest on.</summary>
    public class RulesTests
    {
        [Fact]
        public void FormAddReportShowsStoredTypeWhenEditingAndHandsItBack()
        {
            Db.Reset();
            SqlCommon.ExecuteNonQuery("insert into armReportsFromCP(Note,value,Type) values('Свод','s',5)\n"
                + "insert into armMenu(path,Note,orders,type) values('v','Вариант',0,4)\ninsert into armMenu(path,Note,orders) values('d','Без типа',1)\n"
                + "insert into armMenu(path,Note,orders,type) values('http://budget','Ссылка',2,3)");
            // Keys are read back after the inserts, so each form is opened with the link that the
            // database assigned.
            string report = Db.Scalar("select link from armReportsFromCP");
            string variant = Db.Scalar("select link from armMenu where Note='Вариант'");
            string untyped = Db.Scalar("select link from armMenu where Note='Без типа'");
            string link = Db.Scalar("select link from armMenu where Note='Ссылка'");
            // mode, record, index shown and type handed back; mode 2 lists only file and link
            object[,] cases = { { 3, report, 5, 5 }, { 0, variant, 4, 4 }, { 0, untyped, 1, 1 }, { 2, link, 1, 3 } };
            Ui.Run(() =>
            {
                for (int i = 0; i < cases.GetLength(0); i++)
                {
                    // The last case shows that index and type can differ: in mode 2 the link
                    // record sits at index 1 of the shorter list, yet pressing button1 still hands
                    // back its stored type 3.
                    FormAddReport form = new FormAddReport((int)cases[i, 0], (string)cases[i, 1]);
                    form.Show();
                    Assert.Equal((int)cases[i, 2], Ui.Get<ComboBox>(form, "comboBox1").SelectedIndex);
                    // form.type is read only after this click, while the shown index is checked
                    // before it.
                    Ui.Get<Button>(form, "button1").PerformClick();
                    Assert.Equal((int)cases[i, 3], form.type);
                    form.Dispose();
                }
            });
        }

        [Fact]
        public void FormAccessQuotesCheckedNamesForSql()
        {
            FormMenuTests.Districts();
            Ui.Run(() =>
            {
                FormAccess form = new FormAccess(null);
                form.Show();
                CheckedListBox users = Ui.Get<CheckedListBox>(form, "clbUsers"), corrs = Ui.Get<CheckedListBox>(form, "clbCorrs");
                users.SetItemChecked(0, true);
                users.SetItemChecked(1, true);
                // If the first click opens a modal window, this queued OK answers it; the form
                // itself must not end with OK while nothing in clbCorrs is checked.
                Ui.Answer(Ui.Ok);
                Ui.Get<Button>(form, "button1").PerformClick();
                Assert.NotEqual(DialogResult.OK, form.DialogResult);
                corrs.SetItemChecked(0, true);
                Ui.Get<Button>(form, "button1").PerformClick();
                // Each checked name comes back in single quotes, joined by commas, with the
                // apostrophe in o'brien doubled.
                Assert.Equal("'ivanov','o''brien'", form.users);
                Assert.Equal("'Север'", form.corrs);
            });
        }

        [Fact]
        public void FormMenuFiltersItemsByUserAndDistrict()
        {
            FormMenuTests.Districts();
            Ui.Run(() =>
            {
                FormMenuTests.BuildAndSave();
                // two link items, not permitted; the first has a sub-item permitted to ivanov only
                SqlCommon.ExecuteNonQuery("insert into armMenu(path,Note,orders,type) values('http://budget','Ссылка',5,3)\n"
                    + "insert into armMenu(path,Note,orders,type) values('http://budget/2','Ссылка2',6,3)\n"
                    + "insert into armMenu(path,Note,orders,topitem,type) select 'a.xls','Подссылка',0,link,1 from armMenu where Note='Ссылка'\n"
                    + "insert into armMenuAccess(link_up,color,userID) select link,1,1 from armMenu where Note='Подссылка'");
                FormMenu form = new FormMenu();
                form.Show();
                UltraTree tree = Ui.Get<UltraTree>(form, "ultraTree1");
                ComboBox user = Ui.Get<ComboBox>(form, "comboBox1"), district = Ui.Get<ComboBox>(form, "comboBox2");
                // With ivanov selected, the permitted sub-item Подссылка still does not show,
                // because its parent Ссылка is not permitted.
                user.SelectedIndex = Index(user, "ivanov");
                Assert.Equal("Раздел/Файл", FormMenuTests.Tree(tree));
                user.SelectedIndex = Index(user, "o'brien");
                district.SelectedIndex = Index(district, "Центр");
                Assert.Equal("Раздел", FormMenuTests.Tree(tree));
                district.SelectedIndex = Index(district, "Север");
                Assert.Equal("Раздел/Документ", FormMenuTests.Tree(tree));

                // an item added under a filter keeps the items that the filter hides
                Ui.Answer(FormMenuTests.Item(0, "Новый"));
                // The handler opens a dialog that the queued item answers; the new item is added
                // while o'brien and Север still filter the tree.
                Ui.Call(form, "mnAdd_Click");
                // With index 0 in both boxes every item shows, so the new item must sit beside the
                // ones that the filter hid.
                user.SelectedIndex = 0;
                district.SelectedIndex = 0;
                Assert.Equal("Раздел/Документ/Файл Ссылка/Подссылка Ссылка2 Новый", FormMenuTests.Tree(tree));
                // Saving through button1 under the queued OK must leave the full tree unchanged.
                Ui.Answer(Ui.Ok);
                Ui.Get<Button>(form, "button1").PerformClick();
                Assert.Equal("Раздел/Документ/Файл Ссылка/Подссылка Ссылка2 Новый", FormMenuTests.Tree(tree));
            });
        }

        /// <summary>
        /// Finds an entry by its displayed text and returns -1 when it is absent; assigning -1 to
        /// SelectedIndex clears the selection.
        /// </summary>
        static int Index(ComboBox box, string text)
        {
            for (int i = 0; i < box.Items.Count; i++)
                if (box.GetItemText(box.Items[i]) == text) return i;
            return -1;
        }
    }
}
