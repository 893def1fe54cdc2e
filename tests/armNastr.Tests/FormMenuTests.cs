/*
 * Tests FormMenu, which edits a two-level menu tree and saves it to armMenu, with per-user and
 * per-district permissions in armMenuAccess and per-district values in ArmMenuRayonsValues.
 * Helpers answer the dialogs the form opens: Item fills FormAddReport, Access ticks FormAccess
 * rows by position, and an inline handler fills the values grid. Districts seeds two ArmColorCorr
 * rows, and BuildAndSave builds and saves a known tree. The tests then reopen the form, check that
 * the tree is read back and check the rows, including that deleting a section removes its children
 * and their permissions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTree;
using Xunit;

namespace armNastr.Tests
{
    public class FormMenuTests
    {
        /// <summary>Answers FormAddReport: item type, title and value.</summary>
        public static Action<Form> Item(int index, string title, string value = "")
        {
            // Returns a handler instead of acting at once, so it can be handed to Ui.Answer before
            // the action that opens the dialog; FormReportsTests reuses it.
            return f =>
            {
                Ui.Get<ComboBox>(f, "comboBox1").SelectedIndex = index;
                Ui.Get<TextBox>(f, "textBox1").Text = title;
                Ui.Get<UltraTextEditor>(f, "ute1").Text = value;
                Ui.Get<Button>(f, "button1").PerformClick();
            };
        }

        /// <summary>Answers FormAccess: checks the users and districts at these places.</summary>
        static Action<Form> Access(int[] users, int[] districts)
        {
            return f =>
            {
                CheckedListBox u = Ui.Get<CheckedListBox>(f, "clbUsers"), d = Ui.Get<CheckedListBox>(f, "clbCorrs");
                // Every row is set, not only the listed ones, so any tick not asked for is
                // cleared.
                for (int i = 0; i < u.Items.Count; i++) u.SetItemChecked(i, Array.IndexOf(users, i) >= 0);
                for (int i = 0; i < d.Items.Count; i++) d.SetItemChecked(i, Array.IndexOf(districts, i) >= 0);
                Ui.Get<Button>(f, "button1").PerformClick();
            };
        }

        /// <summary>Two districts: Север (0) and Центр (1) in FormAccess's order.</summary>
        public static void Districts()
        {
            Db.Reset();
            // Color equals Corr for both rows, so armMenuAccess.color names the district. Position
            // 0 in FormAccess is Color 2 and position 1 is Color 1.
            SqlCommon.ExecuteNonQuery("insert into ArmColorCorr(Color,Corr,SvodCorr,Base,Note) values(1,1,0,'','Центр')\n"
                + "insert into ArmColorCorr(Color,Corr,SvodCorr,Base,Note) values(2,2,0,'','Север')");
        }

        static FormMenu Open()
        {
            FormMenu form = new FormMenu();
            form.Show();
            return form;
        }

        public static string Tree(UltraTree tree)
        {
            // Yields text such as "Раздел/Документ/Файл": each visible top node with its visible
            // children joined by slashes, top nodes joined by spaces, and "" for an empty tree.
            List<string> shown = new List<string>();
            foreach (UltraTreeNode n in tree.Nodes)
            {
                if (!n.Visible) continue;
                string s = n.Text;
                foreach (UltraTreeNode c in n.Nodes) if (c.Visible) s += "/" + c.Text;
                shown.Add(s);
            }
            return string.Join(" ", shown);
        }

        static UltraTreeNode Node(UltraTree tree, string text)
        {
            // Looks only two levels deep, top node before its children, and returns the first
            // match or null; titles here are unique.
            foreach (UltraTreeNode n in tree.Nodes)
            {
                if (n.Text == text) return n;
                foreach (UltraTreeNode c in n.Nodes) if (c.Text == text) return c;
            }
            return null;
        }

        /// <summary>Builds: Раздел / Документ, Файл (Ссылка deleted); Файл for ivanov in both
        /// districts with special values; Документ for o'brien in Север. Saves it twice.</summary>
        public static void BuildAndSave()
        {
            FormMenu form = Open();
            UltraTree tree = Ui.Get<UltraTree>(form, "ultraTree1");
            // Two top items are added, then two sub-items under Раздел; the later tree check
            // records the order after the moves.
            Ui.Answer(Item(0, "Раздел"));
            Ui.Call(form, "mnAdd_Click");
            Ui.Answer(Item(3, "Ссылка", "http://budget"));
            Ui.Call(form, "mnAdd_Click");
            tree.ActiveNode = Node(tree, "Раздел");
            Ui.Answer(Item(1, "Файл", "report.xls"));
            Ui.Call(form, "mnSubAdd_Click");
            Ui.Answer(Item(0, "Документ", "*.doc"));
            Ui.Call(form, "mnSubAdd_Click");
            tree.ActiveNode = Node(tree, "Документ");
            // Up puts Документ above Файл inside Раздел, and Down puts Раздел below Ссылка, giving
            // "Ссылка Раздел/Документ/Файл".
            Ui.Call(form, "mnUp_Click");
            tree.ActiveNode = Node(tree, "Раздел");
            Ui.Call(form, "mnDown_Click");
            Assert.Equal("Ссылка Раздел/Документ/Файл", Tree(tree));
            tree.ActiveNode = Node(tree, "Ссылка");
            Ui.Call(form, "mnDel_Click");
            Assert.Equal("Раздел/Документ/Файл", Tree(tree));

            tree.ActiveNode = Node(tree, "Файл");
            // Файл, the active node, gets user 0 in both districts, which is saved as two
            // armMenuAccess rows with userID 1.
            Ui.Answer(Access(new[] { 0 }, new[] { 0, 1 }));
            Ui.Call(form, "mnAccess_Click");
            // button2 grants access to the selected nodes, so the selection is reset to Документ
            // alone; user 1 and district 0 give one row with userID 2 and color 2, three rows in
            // all.
            tree.SelectedNodes.Clear();
            tree.SelectedNodes.Add(Node(tree, "Документ"));
            Ui.Answer(Access(new[] { 1 }, new[] { 0 }));
            Ui.Get<Button>(form, "button2").PerformClick();

            // The values grid has one row per district, hence two rows; v1 and v2 are stored for
            // Файл, still the active node.
            Ui.Answer(f =>
            {
                DataGridView grid = Ui.Get<DataGridView>(f, "dataGridView1");
                Assert.Equal(2, grid.Rows.Count);
                grid.Rows[0].Cells[1].Value = "v1";
                grid.Rows[1].Cells[1].Value = "v2";
                Ui.Get<Button>(f, "button1").PerformClick();
            });
            Ui.Get<Button>(form, "button3").PerformClick();

            // Two Ok answers for two saves; saving twice must not duplicate rows, as the later
            // counts of 3 show.
            Ui.Answer(Ui.Ok, Ui.Ok);
            Ui.Get<Button>(form, "button1").PerformClick();
            Ui.Get<Button>(form, "button1").PerformClick();
            Assert.Equal("Меню запомнено!", Ui.Seen[Ui.Seen.Count - 1]);
            Assert.Equal("Раздел/Документ/Файл", Tree(tree));
            // The calling tests then open a new FormMenu, which must show the saved tree.
            form.Dispose();
        }

        [Fact]
        public void MenuIsBuiltWithPermissionsAndValuesAndShownAgain()
        {
            Districts();
            Ui.Run(() =>
            {
                BuildAndSave();
                FormMenu form = Open();
                UltraTree tree = Ui.Get<UltraTree>(form, "ultraTree1");
                Assert.Equal("Раздел/Документ/Файл", Tree(tree));

                // cancelling FormAccess keeps the item's permissions
                tree.ActiveNode = Node(tree, "Файл");
                // Cancelling the dialog must keep Файл's two permission rows, which are counted
                // after the run.
                Ui.Answer(Ui.Cancel);
                Ui.Call(form, "mnAccess_Click");

                // a right click on no item offers nothing that acts on an item
                Ui.Call(form, "ultraTree1_MouseDown", new MouseEventArgs(MouseButtons.Right, 1, 5, 300, 0));
                Ui.Call(form, "contextMenuStrip1_Opening", new System.ComponentModel.CancelEventArgs());
                Assert.False(Ui.Get<ToolStripMenuItem>(form, "mnDel").Available);
                Assert.True(Ui.Get<ToolStripMenuItem>(form, "mnAdd").Available);
                Ui.Answer(Ui.Ok, Ui.Ok);
                // With no item chosen, button3 shows a message instead of the values dialog; the
                // second Ok answers the save.
                Ui.Get<Button>(form, "button3").PerformClick();
                Assert.Equal("Выберите элемент, для которого задаете значения", Ui.Seen[Ui.Seen.Count - 1]);
                Ui.Get<Button>(form, "button1").PerformClick();
            });
            Assert.Equal("3", Db.Scalar("select count(*) from armMenu"));
            Assert.Equal("0", Db.Scalar("select count(*) from armMenu where Note='Ссылка'"));
            // Файл sits second under Раздел after the Up move, and its orders is 1.
            Assert.Equal("1", Db.Scalar("select orders from armMenu where Note='Файл'"));
            // Combo choice 1 was saved as type 2, so the choice index and the stored type differ.
            Assert.Equal("2|report.xls", Db.Scalar("select concat(type,'|',path) from armMenu where Note='Файл'"));
            // A sub-item's topitem holds its parent's link.
            Assert.Equal(Db.Scalar("select link from armMenu where Note='Раздел'"), Db.Scalar("select topitem from armMenu where Note='Документ'"));
            Assert.Equal("2", Db.Scalar("select count(*) from armMenuAccess a, armMenu m where a.link_up=m.link and m.Note='Файл' and a.userID=1"));
            Assert.Equal("1", Db.Scalar("select count(*) from armMenuAccess a, armMenu m where a.link_up=m.link and m.Note='Документ' and a.userID=2 and a.color=2"));
            Assert.Equal("3", Db.Scalar("select count(*) from armMenuAccess"));
            Assert.Equal("v1,v2", Db.Scalar("select string_agg(value, ',' order by value) from ArmMenuRayonsValues v, armMenu m where v.link_up=m.link and m.Note='Файл'"));
        }

        [Fact]
        public void DeletedSectionTakesItsSubItemsAndTheirPermissionsAlong()
        {
            Districts();
            Ui.Run(() =>
            {
                BuildAndSave();
                FormMenu form = Open();
                UltraTree tree = Ui.Get<UltraTree>(form, "ultraTree1");
                tree.ActiveNode = Node(tree, "Раздел");
                // Deleting the section takes its children with it; one Ok answers the save.
                Ui.Call(form, "mnDel_Click");
                Ui.Answer(Ui.Ok);
                Ui.Get<Button>(form, "button1").PerformClick();
                form.Dispose();
                // A fresh FormMenu shows an empty tree.
                Assert.Equal("", Tree(Ui.Get<UltraTree>(Open(), "ultraTree1")));
            });
            Assert.Equal("0", Db.Scalar("select count(*) from armMenu"));
            // The children's permissions are gone too.
            Assert.Equal("0", Db.Scalar("select count(*) from armMenuAccess"));
        }
    }
}
