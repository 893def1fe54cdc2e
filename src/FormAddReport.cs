/*
 * Dialog that collects one item's type, title and value. The constructor trims the type list by
 * mode, so that the list index plus an offset gives a stored type code. The selection handler
 * shows the matching value editor. When a key is given, Load fills the fields from an armMenu or
 * armReportsFromCP row. The save button turns the choice back into a type code and exposes it,
 * with the title and value, as public fields for the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace armNastr
{
    public partial class FormAddReport : Form
    {
        private int mode; //0- меню,1 - предварительное, 2 - отчет,3 - элемент ref
        /// <summary>
        /// Set by the constructor; 0 means a new item, because a null key stores 0 and Load then
        /// skips the database read.
        /// </summary>
        private int link;//ссылка на запись в бд
        /// <summary>
        /// Results read by the caller after the dialog returns OK; type holds the stored type code,
        /// not the list index.
        /// </summary>
        public string title;
        public string value;
        public int type;
        public FormAddReport(int mode,string key)
        {
            InitializeComponent();
            this.mode = mode;
            // Dropping "Раздел меню" shifts every index by one, which the +mode offset in the
            // handlers undoes, so index 0 maps to type 1.
            if (mode ==1)
            {
                comboBox1.Items.RemoveAt(0);
            }
            if (mode ==2)
            {
                // After two removals at 0 the list is Файл, Ссылка, Вариант, Отчет Свод-КС, and
                // two removals at 2 drop the last two, so indexes 0 and 1 plus offset 2 give types
                // 2 and 3.
                comboBox1.Items.RemoveAt(0);
                comboBox1.Items.RemoveAt(0);
                comboBox1.Items.RemoveAt(2);
                comboBox1.Items.RemoveAt(2);
            }
            if (key!=null)
            {
                // Convert.ToInt32 throws FormatException for a non-numeric key.
                link = Convert.ToInt32(key);
            }
            else
            {
                link = 0;
            }
            
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the value and its buttons on every change leaves at most one "..." button
            // and no value carried over from the previous type.
            ute1.Text = "";
            ute1.ButtonsRight.Clear();
            Infragistics.Win.UltraWinEditors.EditorButton ueb;
            // Mode 3 keeps all six items and so needs offset 0; the real mode is put back at the
            // end of the handler.
            int realMode = mode;
            if (mode == 3)//для справочника нет отчета
            {
                mode = 0;
            }
            // The case number is the type code, e.g. mode 1 with index 1 ("Файл") gives case 2.
            switch (comboBox1.SelectedIndex + mode)
            {
                case 0://Раздел меню
                    ute1.Visible = false;
                    lbl1.Visible = false;
                    break;
                case 1://Предварительное - маска файла
                    lbl1.Text = "Маска файла";
                    ute1.Visible = true;
                    lbl1.Visible = true;
                    break;
                case 2://Предварительное - файл
                    ueb = new Infragistics.Win.UltraWinEditors.EditorButton();
                    ueb.Text = "...";
                    ueb.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(openFile_Click);
                    ute1.ButtonsRight.Add(ueb);
                    lbl1.Text = "Файл";
                    ute1.Visible = true;
                    lbl1.Visible = true;
                    break;
                case 3://ссылка
                    lbl1.Text = "Ссылка";
                    ute1.Visible = true;
                    lbl1.Visible = true;
                    break;
                case 4://Вариант
                    ueb = new Infragistics.Win.UltraWinEditors.EditorButton();
                    ueb.Text = "...";
                    ute1.ButtonsRight.Add(ueb);
                    ueb.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(selectVariant_Click);
                    lbl1.Text = "Вариант";
                    ute1.Visible = true;
                    lbl1.Visible = true;
                    break;
               case 5://Отчет Свод-КС

                    ueb = new Infragistics.Win.UltraWinEditors.EditorButton();
                    ueb.Text = "...";
                    ueb.Click += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(selectSvodReport_Click);
                    ute1.ButtonsRight.Add(ueb);
                    lbl1.Text = "Отчет Свод-КС";
                    ute1.Visible = true;
                    lbl1.Visible = true;
                    break;
            }
            mode = realMode;
        }

        private void FormAddReport_Load(object sender, EventArgs e)
        {
            // Selecting index 0 first runs the handler, so the editor matches the default type
            // even for a new item.
            comboBox1.SelectedIndex = 0;
            if (link != 0)//редактирование
            {
                this.Text = "Редактирование элемента";
                DataTable tbl;
                if (mode !=3)
                {
                    tbl = SqlCommon.ExecuteDataTable("select top 1 * from armMenu where link=" + link.ToString());
                }
                else
                {
                    tbl = SqlCommon.ExecuteDataTable("select top 1 * from armReportsFromCP where link=" + link.ToString());
                }
                // With no row found, only the title changes and the form otherwise stays as for a
                // new item.
                if (tbl == null || tbl.Rows == null || tbl.Rows.Count == 0)
                {
                    return;
                }
                DataRow dr = tbl.Rows[0];
                int t;
                if (dr["Type"] == DBNull.Value)
                {
                    // A null Type is read as type 1.
                    t = 1;
                }
                else
                {
                    t = Convert.ToInt32(dr["Type"]);
                }
                // This is the inverse of the save mapping: mode 2 with Type 3 selects index 1. The
                // selection fires the handler, which clears ute1, so the value must be loaded
                // after it.
                comboBox1.SelectedIndex = mode == 3 ? t : t - mode;
                textBox1.Text = dr["Note"].ToString();
                if (mode == 3)
                {
                    ute1.Text = dr["value"].ToString();
                }
                else
                {
                    ute1.Text = dr["path"].ToString();
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (mode != 3)
            {
                // The type code is the index plus the mode offset, e.g. mode 1 with index 0 saves
                // 1; mode 3 uses the index as is, matching Load.
                type = comboBox1.SelectedIndex + mode;
            }
            else
            {
                type = comboBox1.SelectedIndex;
            }
            title = textBox1.Text;
            value = ute1.Text;
            // Setting DialogResult closes a modally shown form, after which the caller reads
            // title, value and type.
            DialogResult = DialogResult.OK;
        }

        private void openFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Only a confirmed choice replaces the value; cancelling leaves it as it was.
                ute1.Text = openFileDialog1.FileName;
            }
        }

        private void selectVariant_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Эта возможность пока не реализована");
        }

        private void selectSvodReport_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Эта возможность пока не реализована");
        }
    }
}
