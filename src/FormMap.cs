/*
 * Configures an interactive map for the ARM settings. The user loads a server map image in which
 * each district is painted in its own colour, then clicks pixels to bind each colour to a district
 * record in armColorCorr. It also manages the client map levels stored in armMapLevels and a few
 * flags in armNastr. Map images are copied under armRukPath plus pathForMap, and the database
 * stores only the path relative to armRukPath. The mouse-down handler on the picture box records
 * the clicked colour in shared fields, and the context-menu handlers then read those fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.Data;
using System.IO;

namespace armNastr
{
    public partial class FormMap : Form
    {
        /// <summary>
        /// Keeps the calling form so it can be shown again when this form closes.
        /// </summary>
        public FormMap(FormMain fm)
        {
            InitializeComponent();
            parent = fm;
        }
        /// <summary>
        /// Родительская форма
        /// </summary>
        private FormMain parent;

        /// <summary>
        /// Stays empty until FormMap_Load reads it from armNastr; every file path on this form is
        /// built by prefixing it.
        /// </summary>
        string armRukPath = "";
        /// <summary>
        /// Begins and ends with a separator, for example \Images\Maps\ on Windows, so armRukPath +
        /// pathForMap + file name forms a full path.
        /// </summary>
        string pathForMap = Path.DirectorySeparatorChar + "Images" + Path.DirectorySeparatorChar + "Maps" + Path.DirectorySeparatorChar;

        /// <summary>
        /// Экранирование кавычек для подстановки в SQL
        /// </summary>
        private static string EscapeSql(string s)
        {
            // Doubles single quotes so a value can sit inside a '...' literal in the SQL strings
            // built below; null passes through as null.
            return s == null ? null : s.Replace("'", "''");
        }
   
       /// <summary>
        /// Закрывание формы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMap_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Shows the parent form again when this one closes.
            parent.Show();
            // Disposing the bitmap releases the lock that Bitmap.FromFile holds on the server map
            // file.
            if (mapSrv != null) mapSrv.Dispose();
        }

        /// <summary>
        /// Загрузка серверной карты
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnServerMap_Click(object sender, EventArgs e)
        {
            if (openServerMap.ShowDialog() == DialogResult.OK)
            {
                FileInfo mapFile;
                try
                {
                    mapFile = new FileInfo(openServerMap.FileName);

                    DirectoryInfo di = new DirectoryInfo( armRukPath + pathForMap );
                    if (!di.Exists) di.Create();

                    // The previous map lets go of its file first, which may be the one copied over.
                    if (mapSrv != null) mapSrv.Dispose();
                    mapSrv = null;

                    // Compares the paths case-insensitively and skips the copy when the chosen
                    // file already sits in the maps folder, which would otherwise mean copying a
                    // file onto itself.
                    if (mapFile.FullName.ToLower() != (armRukPath + pathForMap + mapFile.Name).ToLower())
                        mapFile.CopyTo(armRukPath + pathForMap + mapFile.Name, true);
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка копировании файла карты", ex);
                    MessageBox.Show("Ошибка копировании файла карты:" + ex.Message);
                    return;
                }

                // mapFile is always assigned here, because the catch block returns.
                pictureBox1.ImageLocation = armRukPath + pathForMap + mapFile.Name;

                // mapSrv is the copy whose pixels are sampled; the picture box loads its own image
                // from ImageLocation.
                mapSrv = (Bitmap)Bitmap.FromFile(armRukPath + pathForMap + mapFile.Name);
                // Stores the path relative to armRukPath, for example \Images\Maps\city.bmp.
                SqlCommon.ExecuteNonQuery(String.Format("update armNastr set map_server='{0}'", EscapeSql(pathForMap + mapFile.Name)));
            }
        }
        
        private void FormMap_Load(object sender, EventArgs e)
        {
            String clientMap = SqlCommon.GetScalar("select top 1 map_client from armNastr");
            String serverMap = SqlCommon.GetScalar("select top 1 map_server from armNastr");
            armRukPath = SqlCommon.GetScalar("select top 1 ArmRukPath from armNastr");

            // Without a root folder or a server map, the form stays empty: no levels are listed
            // and the menu flags are not restored.
            if (String.IsNullOrEmpty(armRukPath.Trim())) return;
            if (String.IsNullOrEmpty(serverMap.Trim())) return;

            // Stored paths start with a separator, so this join yields a doubled separator, which
            // FileInfo tolerates.
            FileInfo mapFile = new FileInfo(armRukPath + "/" + serverMap);
            if (mapFile.Exists) 
            {
                openServerMap.FileName = mapFile.FullName;
                // The server map is shown first, and the client map below replaces it when its
                // file exists, so the client map takes priority on screen.
                pictureBox1.ImageLocation = openServerMap.FileName;
                mapSrv = (Bitmap)Bitmap.FromFile(openServerMap.FileName);
            }

            mapFile = new FileInfo(armRukPath + "/" + clientMap);
            if (mapFile.Exists)
            {
                openClientMap.FileName = mapFile.FullName;
                pictureBox1.ImageLocation = openClientMap.FileName;
            }

            // Each row becomes a list item whose key is the link column and whose text is the file
            // name alone, taken from the last / or \ onward.
            DataTable dt = SqlCommon.ExecuteDataTable("select * from armMapLevels");
            ulvMapLevels.Items.Clear();

            String k;
            int index;

            Infragistics.Win.UltraWinListView.UltraListViewItem item;

            foreach (DataRow r in dt.Rows)
            {
                k = r["name"].ToString();
                index = k.LastIndexOfAny(new char[]{ '/', '\\' });
                if (index > -1) k = k.Substring(index + 1);
                item = ulvMapLevels.Items.Add(r["link"].ToString(), k);
                // MainMap marks the main client map. It gets image 1 and Tag true, and the delete
                // and set-main handlers read that Tag.
                if ((Boolean)r["MainMap"])
                {
                    item.Appearance.Image = imageList1.Images[1];
                    item.Tag = true;
                }
                else
                {
                    item.Appearance.Image = imageList1.Images[0];
                    item.Tag = false;
                }
            }
            // The flags are stored as the strings produced by bool.ToString, so only "True" turns
            // a check on. Setting mnSvodUse.Checked also raises CheckedChanged, which re-enables
            // the Svod base item.
            mnRayBases.Checked = (SqlCommon.GetScalar("select top 1 RayBases from armnastr") == "True");
            mnSvodUse.Checked = (SqlCommon.GetScalar("select top 1 SvodUse from armnastr") == "True");
        }

        /// <summary>
        /// Stays null until a server map is loaded; the click and context-menu handlers use null to
        /// mean that no map is configured.
        /// </summary>
        Bitmap mapSrv;
        /// <summary>
        /// Filled by pictureBox1_MouseDown with the last clicked pixel and its packed colour;
        /// contextMenuStrip1_Opening and cmnRename_Click read color from here.
        /// </summary>
        int x, y, color;

        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the district note and base bound to a colour, or a "not configured" message when
        /// the note is empty.
        /// </summary>
        private void viewRayName(int color)
        {
            string c = SqlCommon.GetScalar( String.Format("select note from armColorCorr where color={0}",color));
            string b = SqlCommon.GetScalar(String.Format("select Base from armColorCorr where color={0}", color));
            if (String.IsNullOrEmpty(c))
            {
                MessageBox.Show("Данный район пока не настроен");
                return;
                
            }
            MessageBox.Show("Район:" + c + "\r\nБаза:" + b);
        }

        /// <summary>
        /// Runs a chain of dialogs, and cancelling any of them returns without writing anything.
        /// The chain asks for a district name, then a district from FormRayons, which may replace
        /// the name with corr_name. Depending on the flags it then asks for a base and a Svod
        /// district. At the end it inserts or updates the armColorCorr row for the colour.
        /// </summary>
        private void setColorCorr(int color)
        {
            string strbase = "";
            // -1 means the colour has no named row yet; FormRayons receives this value as the
            // current selection.
            int cor = -1;
            string c = SqlCommon.GetScalar(String.Format("select note from armColorCorr where color={0}", color));
            if (!String.IsNullOrEmpty(c))
            {
                cor = Convert.ToInt32(SqlCommon.GetScalar(String.Format("select corr from armColorCorr where color={0}", color)));
            }
            FormRayName fr = new FormRayName(c);
            if (fr.ShowDialog() == DialogResult.OK)
            {
                c = fr.result;
            }
            else
            {
                return;
            }
            int rayon = 0;
            int svodRayon = 0;

            FormRayons frs = new FormRayons( cor, c );
            if (frs.ShowDialog() == DialogResult.OK)
            {
                rayon = frs.result;
                c = frs.corr_name;
            }
            else
            {
                return;
            }
            // With separate bases turned off, strbase stays "" and the Base column is written
            // empty.
            if (mnRayBases.Checked)
            {
                strbase = SqlCommon.GetScalar(String.Format("select Base from armColorCorr where color={0}", color));

                fr = new FormRayName(strbase);
                fr.Text = "Введите базу района";
                if (fr.ShowDialog() != DialogResult.OK || fr.result.Trim() == "")
                {
                    return;
                }
                else
                {
                    strbase = fr.result.Trim();
                }
            }

            if (mnSvodUse.Checked)
            {
                string svodbase = SqlCommon.GetScalar("select top 1 SvodBase from armnastr");
                System.Data.SqlClient.SqlConnection s = LoginManager.checkOtherBaseConnection(svodbase);
                // When checkOtherBaseConnection returns null, the Svod step is skipped silently
                // and svodRayon stays 0.
                if (s != null)
                {
                    if (cor != -1)
                    {
                        // Reads svodCorr only when the colour already had a named row, from which
                        // cor was read above; a missing row would give 0 instead of -1.
                        cor = Convert.ToInt32(SqlCommon.GetScalar(String.Format("select svodCorr from armColorCorr where color={0}", color)));
                    }
                    frs = new FormRayons(cor, s);
                    if (frs.ShowDialog() == DialogResult.OK)
                    {
                        svodRayon = frs.result;
                    }
                    else
                    {
                        return;
                    }
                }
            }


            // Performs an upsert: the count decides between insert and update, keyed on the
            // colour.
            String count = SqlCommon.GetScalar("select count(*) from ArmColorCorr where color=" + color.ToString());
            if (count == "0")
            {
                SqlCommon.ExecuteNonQuery(String.Format("insert into ArmColorCorr(Color,corr,SvodCorr,Base,Note)values({0},{1},{2},'{3}','{4}')", color, rayon, svodRayon, EscapeSql(strbase), EscapeSql(c)));
            }
            else
            {
                SqlCommon.ExecuteNonQuery(String.Format("update ArmColorCorr set corr={1},SvodCorr={2},Base='{3}',Note='{4}' where Color={0}", color, rayon, svodRayon, EscapeSql(strbase), EscapeSql(c)));
            }
        }

        private void mnSvodUse_CheckedChanged(object sender, EventArgs e)
        {
            // Editing the Svod base only makes sense while Svod use is on.
            mnSvodBase.Enabled = mnSvodUse.Checked;
        }

        private void mnSvodBase_Click(object sender, EventArgs e)
        {
            string strbase = SqlCommon.GetScalar("select top 1 SvodBase from armnastr");
                FormRayName fr = new FormRayName(strbase);
                fr.Text = "Введите базу Свод КС";
                // Cancel or blank input keeps the stored Svod base unchanged.
                if (fr.ShowDialog() != DialogResult.OK || fr.result.Trim() == "")
                {
                    return;
                }
                else
                {
                    strbase = fr.result.Trim();
                    SqlCommon.ExecuteNonQuery(String.Format("update armnastr set SvodBase='{0}'", EscapeSql(strbase)));
                }
        }

        private void mnRayBases_Click(object sender, EventArgs e)
        {
            // With CheckOnClick, ToolStripMenuItem toggles Checked before raising Click, so this
            // saves the new state.
            SqlCommon.ExecuteNonQuery(String.Format("update armnastr set RayBases='{0}'", mnRayBases.Checked.ToString()));
        }

        private void mnSvodUse_Click(object sender, EventArgs e)
        {
            SqlCommon.ExecuteNonQuery(String.Format("update armnastr set SvodUse='{0}'", mnSvodUse.Checked.ToString()));
        }
        /// <summary>
        /// Вызов формы настроек
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnMapMenu_Click(object sender, EventArgs e)
        {
            FormMenu fm = new FormMenu();
            if (fm.ShowDialog() == DialogResult.OK)
            {
                MessageBox.Show("Сохранено!");
            }

        }

        private void cmnRename_Click(object sender, EventArgs e)
        {
            // Rename acts on the colour from the last mouse-down, which means nothing without a
            // server map.
            if (mapSrv == null)
            {
                MessageBox.Show("Не настроена серверная карта");
                return;
            }

            string c = SqlCommon.GetScalar( String.Format("select note from armColorCorr where color={0}", color));
            if (String.IsNullOrEmpty(c))
            {
                MessageBox.Show("Данный район пока не настроен");
                return;

            }
            FormRayName fr = new FormRayName(c);
            fr.Text = "Введите новый псевдоним района";
            if (fr.ShowDialog() == DialogResult.OK)
            {
                c = fr.result;
                SqlCommon.ExecuteNonQuery(String.Format("update armColorCorr set note='{1}' where color={0}", color, EscapeSql(c)));
            }

        }

        /// <summary>
        /// Runs after the right-button MouseDown has stored color. It cancels the menu when that
        /// colour has no note, so rename is offered only for districts that are already named.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            if (mapSrv == null)
            {
                return;
            }

            string c = SqlCommon.GetScalar( String.Format("select note from armColorCorr where color={0}", color));
            if (String.IsNullOrEmpty(c))
            {
                e.Cancel = true;

            }
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (mapSrv == null)
            {
                MessageBox.Show("Не настроена серверная карта");
                    return;

            }

            // Scales picture coordinates to server-map pixels using the width ratio on both axes.
            // For example, with a map 2000 wide shown at 1000, a click at (300, 120) samples (600,
            // 240).
            x = Convert.ToInt32((double)e.X * mapSrv.Width / pictureBox1.Image.Width);
            y = Convert.ToInt32((double)e.Y * mapSrv.Width / pictureBox1.Image.Width);
            // Clicks outside the bitmap, for example on a displayed image larger than the map, are
            // ignored.
            if (x < 0 || y < 0 || x >= mapSrv.Width || y >= mapSrv.Height)
            {
                return;
            }

            Color c = mapSrv.GetPixel(x, y);
            // Packs RGB into one integer, R*65536 + G*256 + B. For example, (1, 2, 3) gives 66051.
            // This is the key used in armColorCorr.
            color = c.R * 256 * 256 + c.G * 256 + c.B;

            // A right click only records the colour for the context menu. A left click edits the
            // binding, and a middle click shows it.
            if (e.Button == MouseButtons.Left)
            {
                setColorCorr(color);
            }

            if (e.Button == MouseButtons.Middle)
            {
                viewRayName(color);
            }
        }

        private void mniAddMapLevel_Click(object sender, EventArgs e)
        {
            OpenFileDialog op = new OpenFileDialog();
            if (op.ShowDialog(this) == DialogResult.OK)
            {
                FileInfo fileInfo;
                int width = 0;
                int height = 0;
                try
                {
                    fileInfo = new FileInfo(op.FileName);
                    // Reads the size and then disposes the image, because Image.FromFile keeps the
                    // file locked and the copy below could otherwise fail.
                    Image im = Image.FromFile(fileInfo.FullName);
                    width = im.Width;
                    height = im.Height;
                    im.Dispose();

                    DirectoryInfo di = new DirectoryInfo(armRukPath + pathForMap);
                    if (!di.Exists) di.Create();

                    if (fileInfo.FullName.ToLower() != (armRukPath + pathForMap + fileInfo.Name).ToLower())
                        fileInfo.CopyTo(armRukPath + pathForMap + fileInfo.Name, true);

                    // Runs after the copy, so it works on the file inside the maps folder.
                    MapManager.CutMap(armRukPath + pathForMap + fileInfo.Name, 250);
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка копировании файла карты", ex);
                    MessageBox.Show("Ошибка копировании файла карты:" + ex.Message);
                    return;
                }

                // The list key and text are the bare file name, while the database row stores the
                // path with pathForMap in front.
                Infragistics.Win.UltraWinListView.UltraListViewItem item = ulvMapLevels.Items.Add(fileInfo.Name, fileInfo.Name);
                item.Appearance.Image = imageList1.Images[0];
                item.Tag = false;

                SqlCommon.ExecuteNonQuery(String.Format("insert into armMapLevels(name,Width,Height,MainMap) values('{0}',{1},{2},'False')",
                    EscapeSql(pathForMap + fileInfo.Name), width, height));
            }
        }

        private void mniDelMapLevel_Click(object sender, EventArgs e)
        {
            if (ulvMapLevels.SelectedItems.Count == 0)
            {
                return;
            }

            // Rebuilds the stored name as pathForMap plus the item text and doubles its quotes for
            // the SQL literal.
            SqlCommon.ExecuteNonQuery(String.Format("delete from armMapLevels where name = '{0}'", pathForMap +  ulvMapLevels.SelectedItems[0].Text.Replace("'", "''" )));

            // If the deleted level was the main client map, the client setting is cleared and the
            // server map is shown instead.
            if ((Boolean)ulvMapLevels.SelectedItems[0].Tag)
            {
                SqlCommon.ExecuteNonQuery("update armNastr set map_client=''");
                openClientMap.FileName = "";
                pictureBox1.ImageLocation = openServerMap.FileName;
            }
            
            // A failure to delete the file is ignored; the database row is already gone.
            try
            {
                FileInfo fi = new FileInfo( armRukPath + pathForMap + ulvMapLevels.SelectedItems[0].Text);
                fi.Delete();
            }
            catch
            {
            }

            // Removed last, because every step above reads SelectedItems[0].
            ulvMapLevels.Items.Remove(ulvMapLevels.SelectedItems[0]);
        }

        private void mniSetMainClientMap_Click(object sender, EventArgs e)
        {

            if (ulvMapLevels.SelectedItems.Count == 0)
            {
                return;
            }

            // A single batch clears every MainMap flag, marks the selected level and records it in
            // armNastr, so at most one level stays main.
            SqlCommon.ExecuteNonQuery(String.Format("update armMapLevels set MainMap='False' where MainMap='True'\r\n"
                + "update armMapLevels set MainMap='True' where name = '{0}'\r\n" + 
                "update armNastr set map_client='{0}'", pathForMap + ulvMapLevels.SelectedItems[0].Text.Replace("'", "''")));

            // Mirrors the database in the list: only the selected item gets image 1 and Tag true.
            foreach ( Infragistics.Win.UltraWinListView.UltraListViewItem item in ulvMapLevels.Items)
            {
                if ( ulvMapLevels.SelectedItems[0] == item ) 
                {
                    item.Appearance.Image = imageList1.Images[1];
                    item.Tag = true;
                }
                else
                {
                    item.Appearance.Image = imageList1.Images[0];
                    item.Tag = false;
                }
            }

            openClientMap.FileName = armRukPath + pathForMap + ulvMapLevels.SelectedItems[0].Text;
            pictureBox1.ImageLocation = openClientMap.FileName;
           
        }

        private void ulvMapLevels_MouseDown(object sender, MouseEventArgs e)
        {
            // Selects the item under the cursor on any mouse button, so a right click opens
            // contextMenuStrip2 with the item that was clicked.
            Infragistics.Win.UltraWinListView.UltraListViewItem current = ulvMapLevels.ItemFromPoint(new Point(e.X, e.Y));
            if (current != null && !current.IsSelected)
            {
                ulvMapLevels.SelectedItems.Clear();
                ulvMapLevels.SelectedItems.Add(current);
            }
        }
    }
}
