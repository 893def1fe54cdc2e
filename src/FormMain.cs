/*
 * Edits settings kept in the armNastr table. On load, the first row fills the region box, the
 * document combo, the account-state box and the path editor. Apply writes each control back with
 * separate UPDATE statements. The path is checked as an existing directory on load and on
 * validation, and the result turns the map menu item on or off. Map and Reports hide this form and
 * open a new form that is given this one, and closing this form ends the application.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;
using log4net.Config;
using System.IO;

namespace armNastr
{
    public partial class FormMain : Form
    {
        public FormMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any close not caused by Application.Exit shuts the whole application down. The check
        /// skips the call when the close already comes from Application.Exit.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.ApplicationExitCall) Application.Exit();
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// On a null or empty result this returns before the browse button's handler is attached,
        /// so that button then does nothing and the controls keep their designer defaults.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            var dt = SqlCommon.ExecuteDataTable("select top 1 * from armNastr");
            if (dt == null)
            {
                ClientLogger.Error("Ошибка получения настроек из базы");
                return;
            }

            if (dt.Rows.Count == 0)
            {
                ClientLogger.Error("Ошибка получения настроек из базы");
                return;
            }

            var row = dt.Rows[0];
            tbRegion.Text = row["region"].ToString().Trim();

            // A blank ControlPanel value selects index 0, the first of the combo's two items.
            int item = 0;
            if (!String.IsNullOrEmpty(row["ControlPanel"].ToString().Trim()))
            {
                item = Convert.ToInt32(row["ControlPanel"].ToString().Trim());
            }

            // Only the assignment is guarded. A stored index outside 0..1 throws, the exception is
            // logged, and the combo stays unselected.
            try
            {
                cmbControlPanel.SelectedIndex = item;
            }
            catch (Exception ex)
            {
                ClientLogger.Error(ex);
            }

            // Apply stores 1 or -1, so only 1 reads back as checked.
            cbAccState.Checked = row["AccState"].ToString() == "1";

            ute1.Text = row["ArmRukPath"].ToString();
            (ute1.ButtonsRight[0] as Infragistics.Win.UltraWinEditors.EditorButton).Click += selectDir_Click;

            // An empty path turns the map item off without a message. A path that does not exist,
            // or that DirectoryInfo rejects as malformed, shows a message and turns it off.
            if (ute1.Text != "")
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(ute1.Text);

                    if (di.Exists)
                    {
                        mnMap.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show("Директория не существует");
                        mnMap.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    ClientLogger.Warn(ex.Message);
                    MessageBox.Show("Директория не существует");
                    mnMap.Enabled = false;
                }
            }
            else
            {
                mnMap.Enabled = false;
            }
        }

        private void selectDir_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ute1.Text = folderBrowserDialog1.SelectedPath;

                // A folder picked in the dialog turns the map item on without the existence check
                // used elsewhere.
                mnMap.Enabled = true;
            }
        }

        private void mnMap_Click(object sender, EventArgs e)
        {
            // Hiding, not closing, keeps FormClosing from ending the application while the map
            // form is open.
            Hide();

            FormMap frmMap = new FormMap(this);
            frmMap.Show();
        }

        private void mnReports_Click(object sender, EventArgs e)
        {
            Hide();

            FormReports frmRep = new FormReports(this);
            frmRep.Show();
        }

        private void tbRegion_Leave(object sender, EventArgs e)
        {
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            int iAccState = -1;
            if (cbAccState.Checked)
                iAccState = 1;

            // None of the updates has a WHERE clause, so each sets its column on every row of
            // armNastr, while load reads only the first row. Text values have single quotes
            // doubled, so a'b is sent as 'a''b', and numbers are inserted as they are.
            SqlCommon.ExecuteNonQuery(string.Format("update armNastr set region='{0}'", tbRegion.Text.Replace("'", "''")));
            SqlCommon.ExecuteNonQuery(string.Format("update armNastr set accState={0}", iAccState));
            SqlCommon.ExecuteNonQuery(string.Format("update armNastr set controlPanel={0}", cmbControlPanel.SelectedIndex));
            SqlCommon.ExecuteNonQuery(string.Format("update armNastr set ArmRukPath='{0}'", ute1.Text.Replace("'", "''")));

            MessageBox.Show("Настройки сохранены");
        }

        private void mnWeather_Click(object sender, EventArgs e)
        {
            // Weather opens modally and this form stays visible, unlike Map and Reports.
            FormWeather frm = new FormWeather();
            frm.ShowDialog();
        }

        /// <summary>
        /// e.Cancel is never set, so focus leaves the editor even when the path is rejected. Only
        /// the map item's state follows the check.
        /// </summary>
        private void ute1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (ute1.Text != "")
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(ute1.Text);
                    
                    if (di.Exists)
                    {
                        mnMap.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show("Директория не существует");
                        mnMap.Enabled = false;
                    }
                }
                catch (Exception ex)
                {
                    ClientLogger.Warn(ex.Message);
                    MessageBox.Show("Директория не существует");
                    mnMap.Enabled = false;
                }
            }
            else
            {
                mnMap.Enabled = false;
            }
        }
    }
}
