namespace armNastr
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinTree;
    /// <summary>
    /// Summary description for FormMenu.
    /// </summary>
    public class FormMenu : System.Windows.Forms.Form
    {
        /// <summary>
        /// Edits are made on these in-memory tables and reach the database only through
        /// button1_Click.
        /// </summary>
        DataTable access;
        DataTable colorRay;
        DataTable users;
        DataTable dt;
        Image folder, ade, file, url, variant, svod, other;
        /// <summary>
        /// Temporary keys for items and access rows added before saving. They count down from -1,
        /// so they never clash with database links, which button1_Click takes as above -1.
        /// </summary>
        int maxNewlink = -1, maxNewlinkAccess = -1;
        /// <summary>
        /// Maps a temporary item key, as a string, to the database link read after its insert.
        /// </summary>
        Hashtable newLinks;

        DataTable menuValues = new DataTable();		
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Infragistics.Win.UltraWinTree.UltraTree ultraTree1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem mnAdd;
        private System.Windows.Forms.ToolStripMenuItem mnSubAdd;
        private System.Windows.Forms.ToolStripMenuItem mnDown;
        private System.Windows.Forms.ToolStripMenuItem mnUp;
        private System.Windows.Forms.ToolStripMenuItem mnDel;
        private System.Windows.Forms.ToolStripMenuItem mnRename;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ToolStripMenuItem mnAccess;
        private System.Windows.Forms.Button button3;

        public FormMenu()
        {
            InitializeComponent();
        }
        private void ultraTree1_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {

        }

        private void contextMenuStrip1_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {

        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no active node, only adding a root is offered.
            foreach (ToolStripItem item in new ToolStripItem[] { mnDown, mnUp, mnDel, mnRename, mnAccess })
                item.Visible = ultraTree1.ActiveNode != null;
            if (ultraTree1.ActiveNode == null)
            {
                this.contextMenuStrip1.Items["mnAdd"].Visible = true;
                this.contextMenuStrip1.Items["mnSubAdd"].Visible = false;
                return;
            }
            // Child nodes get no add items, and sub-items can be added only under a root, so the
            // menu builds at most two levels.
            if (ultraTree1.ActiveNode.Parent != null)
            {
                this.contextMenuStrip1.Items["mnSubAdd"].Visible = false;
                this.contextMenuStrip1.Items["mnAdd"].Visible = false;
                return;
            }
            this.contextMenuStrip1.Items["mnSubAdd"].Visible = true;
            this.contextMenuStrip1.Items["mnAdd"].Visible = true;
        }

        private void ultraTree1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Right-click makes the node under the cursor active so the context menu acts on
                // it; on empty space the active node becomes null.
                this.ultraTree1.SelectedNodes.Clear();
                this.ultraTree1.ActiveNode = this.ultraTree1.GetNodeFromPoint(e.X, e.Y);
            }

        }

        private void FormMenu_Load(object sender, System.EventArgs e)
        {
            // Reset on every load, including the one after a save, so link mappings never outlive
            // the data they were made for.
            newLinks = new Hashtable();
            LoadImages();
            dt = SqlCommon.ExecuteDataTable("select  0 as deleted,* from armMenu order by topitem,orders");
            access = SqlCommon.ExecuteDataTable("select 0 as updated,0 as deleted,* from armMenuaccess order by link_up,color,userID");
            colorRay = SqlCommon.ExecuteDataTable("select * from ArmColorCorr order by Note");
            // A leading catch-all row; BuildMenu treats index 0 as no district filter. The values
            // must follow the column order of ArmColorCorr.
            object[] values = new object[5] { -1, 0, 0, "", "Все районы" };
            DataRow drr = colorRay.NewRow();
            drr.ItemArray = values;
            colorRay.Rows.InsertAt(drr, 0);
            comboBox2.DataSource = colorRay;
            comboBox2.DisplayMember = "Note";
            comboBox2.ValueMember = "color";
            users = SqlCommon.ExecuteDataTable("select distinct s_users.uid,s_users.Name,s_users.loginame from armMenuaccess,s_users where s_users.uid=armMenuaccess.userId");
            // Likewise for users: uid 0 at index 0 means no user filter.
            values = new object[3] { 0, "Все пользователи", "Все пользователи" };
            drr = users.NewRow();
            drr.ItemArray = values;
            users.Rows.InsertAt(drr, 0);
            comboBox1.DataSource = users;
            comboBox1.DisplayMember = "loginame";
            comboBox1.ValueMember = "uid";
            comboBox1.SelectedIndex = 0;
            comboBox2.SelectedIndex = 0;
            // Builds the tree from dt, then rewrites dt from the tree, so row order and orders
            // follow the tree before any edit.
            BuildMenu();
            RenewDtFromTree();
            menuValues = SqlCommon.ExecuteDataTable("select link_up,color,value from ArmMenuRayonsValues");
        }
        /// <summary>
        /// Each image loads on its own, so a missing file leaves only that field null.
        /// getPictureFromType then returns null and callers add no image. Paths are relative to the
        /// working directory.
        /// </summary>
        private void LoadImages()
        {
            try
            {
                folder = Image.FromFile("images//folder.ico");
            }
            catch (Exception e)
            {
                ClientLogger.Error(e);
            }
            try
            {
                ade = Image.FromFile("images//ade.ico");
            }
            catch (Exception e)
            {
                ClientLogger.Error(e);
            }
            try
            {
                file = Image.FromFile("images//file.ico");
            }
            catch (Exception e)
            {
                ClientLogger.Error(e);
            }
            try
            {
                url = Image.FromFile("images//url.ico");
            }
            catch (Exception e)
            {
                ClientLogger.Error(e);
            }
            try
            {
                variant = Image.FromFile("images//variant.ico");
            }
            catch (Exception e)
            {

                ClientLogger.Error(e);
            }
            try
            {
                svod = Image.FromFile("images//svod.ico");
            }
            catch (Exception e)
            {
                ClientLogger.Error(e);
            }
            try
            {
                other = Image.FromFile("images//other.ico");
            }
            catch (Exception e)
            {
                ClientLogger.Error(e);
            }
        }
        /// <summary>
        /// Makes dt follow the tree after each edit: shown rows in tree preorder, unshown rows kept
        /// in place, and orders renumbered.
        /// </summary>
        private void RenewDtFromTree()
        {
            // Rows that the tree does not show (hidden by the filter, or deleted before the filter
            // changed) are kept, each after the row that it followed.
            ArrayList kept = new ArrayList();
            string after = null;
            foreach (DataRow dr in dt.Rows)
            {
                // A row has no node when the user or district filter hid it, when BuildMenu
                // skipped it as deleted, or when its parent node was missing.
                if (ultraTree1.GetNodeByKey(dr["link"].ToString()) == null)
                    kept.Add(new object[] { after, dr.ItemArray });
                after = dr["link"].ToString();
            }
            dt.Rows.Clear();
            foreach (UltraTreeNode node in ultraTree1.Nodes)
            {
                saveUTN(node);
            }
            foreach (object[] k in kept)
            {
                DataRow dr = dt.NewRow();
                dr.ItemArray = (object[])k[1];
                // Kept rows are put back in their original order, so a kept row whose predecessor
                // was also kept finds it already back in dt. Example: rows A, B, C with B hidden
                // give kept = (A, B); the tree writes A, C, and B goes back after A, restoring A,
                // B, C. A row with no predecessor goes to index 0.
                dt.Rows.InsertAt(dr, k[0] == null ? 0 : dt.Rows.IndexOf(dt.Select("link=" + k[0])[0]) + 1);
            }
            // The order of each item is counted again among all its siblings, shown or not.
            Hashtable orders = new Hashtable();
            // Roots group under the empty string, since a DBNull topitem prints as empty. Example:
            // three children of item 7, one hidden by the filter, get orders 0, 1, 2 by their
            // place in dt. This overrides the Index that saveUTN wrote.
            foreach (DataRow dr in dt.Rows)
            {
                string parent = dr["topitem"].ToString();
                int n = orders[parent] == null ? 0 : (int)orders[parent];
                dr["orders"] = n;
                orders[parent] = n + 1;
            }
        }
        /// <summary>
        /// Appends the node and then its subtree in preorder, so every parent row comes before its
        /// children. button1_Click relies on this to have a new parent's database link in newLinks
        /// before its children are inserted, and BuildMenu relies on it to find the parent node.
        /// </summary>
        private void saveUTN(UltraTreeNode utn)
        {
            // Values go by position in dt's column order, which starts with the computed deleted
            // column. Position 2 is left null.
            object[] values = new object[8];
            // A hidden node, or a direct child of one, is written with deleted = 1. This is how
            // mnDel reaches button1_Click.
            if (utn.Visible && (utn.Parent == null || utn.Parent.Visible)) values[0] = 0;
            else
                values[0] = 1;
            values[1] = utn.Key;
            // Every node needs a Tag, since ToString is called on it here.
            values[3] = utn.Tag.ToString();
            values[4] = utn.Text;
            values[5] = utn.Index;
            if (utn.Parent == null)
            {
                values[6] = null;
            }
            else
                values[6] = utn.Parent.Key;
            // A node without an image passes null, which matches the first image field that failed
            // to load, or else gives 6.
            values[7] = getTypeFromPicture(utn.LeftImages.Count > 0 ? utn.LeftImages[0] as Image : null);
            dt.Rows.Add(values);
            foreach (UltraTreeNode node in utn.Nodes)
            {
                saveUTN(node);
            }
        }
        private void BuildMenu()
        {
            // The combo boxes raise SelectedIndexChanged while FormMenu_Load binds them; this
            // returns until both hold items.
            if (comboBox1.Items.Count == 0 || comboBox2.Items.Count == 0) return;
            string reqUsColor;
            string user = "", color = "";
            // Index 0 is the catch-all row inserted in FormMenu_Load, so it adds no condition.
            if (comboBox1.SelectedIndex > 0)
            {
                user = "userID=" + comboBox1.SelectedValue.ToString();
            }
            if (comboBox2.SelectedIndex > 0)
            {
                color = "color=" + comboBox2.SelectedValue.ToString();
            }
            if (user != "")
            {
                if (color != "")
                {
                    reqUsColor = user + " and " + color;
                }
                else reqUsColor = user;
            }
            else reqUsColor = color;
            DataRow[] drs = null;
            if (reqUsColor != "")
            {
                drs = access.Select(reqUsColor);
            }
            // This also drops the placeholder nodes set up in InitializeComponent.
            ultraTree1.Nodes.Clear();
            foreach (DataRow drn in dt.Rows)
            {
                // Deleted rows get no node; RenewDtFromTree keeps them in dt because of that.
                if (Convert.ToInt32(drn["deleted"]) != 0) continue;
                bool hidden = true;
                int i = 0;
                if (drs != null)
                {
                    while (hidden && i < drs.Length)
                    {
                        if (drs[i]["link_up"].ToString() == drn["link"].ToString() && Convert.ToInt32(drs[i]["deleted"]) == 0)  // нашли для текущего отчета, обработали
                        {
                            hidden = false;
                        }
                        else i++;
                        if (i >= drs.Length) { break; }
                    }
                }
                else hidden = false;
                string type = "1";
                // A null type counts as 1.
                if (drn["type"] != DBNull.Value) type = drn["type"].ToString().Trim();
                // With no filter (drs null) every row is shown. With a filter, a row is shown only
                // if it has an undeleted access row for it. Type "0" rows (folder image) are
                // always shown, so their children still have a node to attach to.
                if ((!hidden) || (type == "0"))
                {
                    UltraTreeNode utn = new UltraTreeNode(drn["link"].ToString(), drn["Note"].ToString());
                    utn.Tag = drn["path"].ToString();
                    utn.LeftImages.Clear();
                    Image img = null;
                    if (drn["type"] == DBNull.Value)
                        img = getPictureFromType(1);
                    else
                        img = getPictureFromType(Convert.ToInt32(drn["type"]));
                    if (img != null) utn.LeftImages.Add(img);
                    // A child is added only when its parent's node already exists, so the parent
                    // row must come earlier in dt. Otherwise the row is left out of the tree.
                    if (drn["topItem"] == DBNull.Value)
                        ultraTree1.Nodes.Add(utn);
                    else if (ultraTree1.GetNodeByKey(drn["topItem"].ToString()) != null)
                        ultraTree1.GetNodeByKey(drn["topItem"].ToString()).Nodes.Add(utn);
                }
            }
        }

        private void mnAdd_Click(object sender, System.EventArgs e)
        {
            FormAddReport form = new FormAddReport(0, null);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The new node takes the next temporary negative key.
                UltraTreeNode utn = new UltraTreeNode(maxNewlink.ToString(), form.title);
                maxNewlink--;
                utn.Tag = form.value;
                utn.LeftImages.Clear();
                Image img = getPictureFromType(form.type);
                if (img != null) utn.LeftImages.Add(img);
                ultraTree1.Nodes.Add(utn);
                RenewDtFromTree();
            }
        }

        private void mnSubAdd_Click(object sender, System.EventArgs e)
        {
            FormAddReport form = new FormAddReport(1, null);
            if (form.ShowDialog() == DialogResult.OK)
            {
                UltraTreeNode utn = new UltraTreeNode(maxNewlink.ToString(), form.title);
                maxNewlink--;
                utn.Tag = form.value;
                utn.LeftImages.Clear();
                Image img = getPictureFromType(form.type);
                if (img != null) utn.LeftImages.Add(img);
                ultraTree1.ActiveNode.Nodes.Add(utn);
                RenewDtFromTree();
            }
        }

        private void mnDown_Click(object sender, System.EventArgs e)
        {
            // Repositioning after the next sibling moves the node one step down; RenewDtFromTree
            // then renumbers orders.
            if (ultraTree1.ActiveNode.HasSibling(NodePosition.Next))
                ultraTree1.ActiveNode.Reposition(ultraTree1.ActiveNode.GetSibling(NodePosition.Next), NodePosition.Next);
            RenewDtFromTree();
        }

        private void mnUp_Click(object sender, System.EventArgs e)
        {
            if (ultraTree1.ActiveNode.HasSibling(NodePosition.Previous))
                ultraTree1.ActiveNode.Reposition(ultraTree1.ActiveNode.GetSibling(NodePosition.Previous), NodePosition.Previous);
            RenewDtFromTree();
        }

        private void mnDel_Click(object sender, System.EventArgs e)
        {
            // Hiding rather than removing lets saveUTN flag the row and its direct children as
            // deleted. button1_Click then deletes them along with their access rows.
            ultraTree1.ActiveNode.Visible = false;
            RenewDtFromTree();
        }

        private void mnRename_Click(object sender, System.EventArgs e)
        {
            FormAddReport form = new FormAddReport(0, ultraTree1.ActiveNode.Key);
            if (form.ShowDialog() == DialogResult.OK)
            {
                ultraTree1.ActiveNode.Text = form.title;
                ultraTree1.ActiveNode.Tag = form.value;
                ultraTree1.ActiveNode.LeftImages.Clear();
                Image img = getPictureFromType(form.type);
                if (img != null) ultraTree1.ActiveNode.LeftImages.Add(img);
                RenewDtFromTree();
            }
        }
        private Image getPictureFromType(int type)
        {
            switch (type)
            {
                case 0: return folder;
                case 1: return ade;
                case 2: return file;
                case 3: return url;
                case 4: return variant;
                case 5: return svod;
                default: return other;
            }
        }
        /// <summary>
        /// Compares by reference with the images from LoadImages, so only images handed out by
        /// getPictureFromType map back to a type. Any type from 6 upward comes back as 6.
        /// </summary>
        private int getTypeFromPicture(Image pict)
        {
            if (pict == folder) return 0;
            if (pict == ade) return 1;
            if (pict == file) return 2;
            if (pict == url) return 3;
            if (pict == variant) return 4;
            if (pict == svod) return 5;
            return 6;
        }
        /// <summary>
        /// Trims and doubles single quotes for use inside a quoted SQL literal.
        /// </summary>
        private static string SqlText(object value)
        {
            return value.ToString().Trim().Replace("'", "''");
        }
        private void button1_Click(object sender, System.EventArgs e)
        {
            foreach (DataRow drn in dt.Rows)
            {
                if (Convert.ToInt32(drn["deleted"]) != 0)
                {
                    SqlCommon.ExecuteNonQuery(string.Format("delete from armMenu where link={0}", drn["link"].ToString().Trim()));
                    SqlCommon.ExecuteNonQuery(string.Format("delete from armMenuAccess where link_up={0}", drn["link"].ToString().Trim()));
                    continue;
                }
                // Links above -1 belong to rows already in armMenu. Negative links are temporary
                // keys from maxNewlink, and newLinks maps them to the database link once they are
                // inserted.
                if (Convert.ToInt32(drn["link"]) > -1 || newLinks[drn["link"].ToString()] != null)
                {
                    if (Convert.ToInt32(drn["link"]) > -1)
                    {
                        if (drn["topitem"] == DBNull.Value)
                        {
                            SqlCommon.ExecuteNonQuery(string.Format("update armMenu set path='{0}',note='{1}',orders={2},topitem=null,type={3} where link={4}",
                                    SqlText(drn["path"]),
                                    SqlText(drn["note"]),
                                    drn["orders"].ToString().Trim(),
                                    drn["type"].ToString().Trim(),
                                    drn["link"].ToString().Trim()));
                            continue;
                        }
                        // A negative topitem is the temporary key of a parent added before this
                        // save. It is replaced by the database link in newLinks, which is present
                        // only because parent rows come first in dt.
                        if (Convert.ToInt32(drn["topitem"]) > -1)
                        {
                            SqlCommon.ExecuteNonQuery(string.Format("update armMenu set path='{0}',note='{1}',orders={2},topitem={3},type={4} where link={5}",
                                SqlText(drn["path"]),
                                SqlText(drn["note"]),
                                drn["orders"].ToString().Trim(),
                                drn["topitem"].ToString().Trim(),
                                drn["type"].ToString().Trim(),
                                drn["link"].ToString().Trim()));
                            continue;
                        }
                        else
                        {
                            SqlCommon.ExecuteNonQuery(string.Format("update armMenu set path='{0}',note='{1}',orders={2},topitem={3},type={4} where link={5}",
                                SqlText(drn["path"]),
                                SqlText(drn["note"]),
                                drn["orders"].ToString().Trim(),
                                newLinks[drn["topitem"].ToString().Trim()],
                                drn["type"].ToString().Trim(),
                                drn["link"].ToString().Trim()));
                            continue;
                        }
                    }
                    else
                    {
                        if (drn["topitem"] == DBNull.Value)
                        {
                            SqlCommon.ExecuteNonQuery(string.Format("update armMenu set path='{0}',note='{1}',orders={2},topitem=null,type={3} where link={4}",
                                    SqlText(drn["path"]),
                                    SqlText(drn["note"]),
                                    drn["orders"].ToString().Trim(),
                                    drn["type"].ToString().Trim(),
                                    newLinks[drn["link"].ToString()]));
                            continue;
                        }
                        if (Convert.ToInt32(drn["topitem"]) > -1)
                        {
                            SqlCommon.ExecuteNonQuery(string.Format("update armMenu set path='{0}',note='{1}',orders={2},topitem={3},type={4} where link={5}",
                                SqlText(drn["path"]),
                                SqlText(drn["note"]),
                                drn["orders"].ToString().Trim(),
                                drn["topitem"].ToString().Trim(),
                                drn["type"].ToString().Trim(),
                                newLinks[drn["link"].ToString()]));
                            continue;
                        }
                        else
                        {
                            SqlCommon.ExecuteNonQuery(string.Format("update armMenu set path='{0}',note='{1}',orders={2},topitem={3},type={4} where link={5}",
                                SqlText(drn["path"]),
                                SqlText(drn["note"]),
                                drn["orders"].ToString().Trim(),
                                newLinks[drn["topitem"].ToString().Trim()],
                                drn["type"].ToString().Trim(),
                                newLinks[drn["link"].ToString()]));
                            continue;
                        }
                    }
                }
                else
                {
                    if (drn["topitem"] == DBNull.Value)
                    {
                        SqlCommon.ExecuteNonQuery(string.Format("insert into armMenu(path,note,orders,type)values('{0}','{1}',{2},{3})",
                                SqlText(drn["path"]),
                                SqlText(drn["note"]),
                                drn["orders"].ToString().Trim(),
                                drn["type"].ToString().Trim()));
                    }
                    else
                        if (Convert.ToInt32(drn["topitem"]) > -1)
                    {
                        SqlCommon.ExecuteNonQuery(string.Format("insert into armMenu(path,note,orders,topitem,type)values('{0}','{1}',{2},{3},{4})",
                            SqlText(drn["path"]),
                            SqlText(drn["note"]),
                            drn["orders"].ToString().Trim(),
                            drn["topitem"].ToString().Trim(),
                            drn["type"].ToString().Trim()));
                    }
                    else
                    {
                        SqlCommon.ExecuteNonQuery(string.Format("insert into armMenu(path,note,orders,topitem,type)values('{0}','{1}',{2},{3},{4})",
                            SqlText(drn["path"]),
                            SqlText(drn["note"]),
                            drn["orders"].ToString().Trim(),
                            newLinks[drn["topitem"].ToString().Trim()],
                            drn["type"].ToString().Trim()));
                    }
                    // The inserted row is taken to be the one with the largest link. Its link is
                    // stored as text under the temporary key for the child, access and
                    // district-value rows that point at it.
                    string max = SqlCommon.GetScalar("select max(link) from armMenu");
                    newLinks.Add(drn["link"].ToString(), max);
                }
            }
            // Runs after the armMenu loop so that access rows pointing at new menu items find
            // their database link in newLinks.
            foreach (DataRow drn in access.Rows)
            {
                if (Convert.ToInt32(drn["deleted"]) != 0)
                {
                    SqlCommon.ExecuteNonQuery(string.Format("delete from armMenuAccess where link={0}", drn["link"].ToString().Trim()));
                    continue;
                }
                // Access rows with links above -1 exist in the database and are written only when
                // marked updated. Negative ones were added through maxNewlinkAccess.
                if (Convert.ToInt32(drn["link"]) > -1)
                {
                    if (Convert.ToInt32(drn["updated"]) != 0)
                        SqlCommon.ExecuteNonQuery(string.Format("update armMenuaccess set link_up={0},color={1},userID={2}",
                            drn["link_up"].ToString().Trim(),
                            drn["color"].ToString().Trim(),
                            drn["userID"].ToString().Trim()));
                    continue;
                }
                if (Convert.ToInt32(drn["link_up"]) > -1)
                {
                    SqlCommon.ExecuteNonQuery(string.Format("insert into armMenuaccess(link_up,color,userID)values({0},{1},{2})",
                            drn["link_up"].ToString().Trim(),
                            drn["color"].ToString().Trim(),
                            drn["userID"].ToString().Trim()));
                    continue;
                }
                SqlCommon.ExecuteNonQuery(string.Format("insert into armMenuaccess(link_up,color,userID)values({0},{1},{2})",
                        newLinks[drn["link_up"].ToString()],
                        drn["color"].ToString().Trim(),
                        drn["userID"].ToString().Trim()));
            }
            // Writes by the pair (link_up, color): it counts matching rows and inserts when there
            // are none. A negative link_up is the temporary key of a new item and is mapped
            // through newLinks.
            foreach (DataRow drn in menuValues.Rows)
            {
                if (Convert.ToInt32(drn["link_up"]) > -1)
                {
                    string c = SqlCommon.GetScalar(string.Format("select count(*) from ArmMenuRayonsValues where link_up={0} and color={1}",
                        drn["link_up"].ToString().Trim(),
                        drn["color"].ToString().Trim()));
                    if (c == "0")
                    {
                        SqlCommon.ExecuteNonQuery(string.Format("insert into ArmMenuRayonsValues(link_up,color,value)values({0},{1},'{2}')",
                            drn["link_up"].ToString().Trim(),
                            drn["color"].ToString().Trim(),
                            SqlText(drn["value"])));
                    }
                    else
                    {
                        SqlCommon.ExecuteNonQuery(string.Format("update ArmMenuRayonsValues set link_up={0},color={1},value='{2}' where link_up={0} and color={1}",
                            drn["link_up"].ToString().Trim(),
                            drn["color"].ToString().Trim(),
                            SqlText(drn["value"])));
                    }
                }
                else
                {
                    SqlCommon.ExecuteNonQuery(string.Format("insert into ArmMenuRayonsValues(link_up,color,value)values({0},{1},'{2}')",
                            newLinks[drn["link_up"].ToString()],
                            drn["color"].ToString().Trim(),
                            SqlText(drn["value"])));
                }
            }
            MessageBox.Show("Меню запомнено!");
            // Reloads everything from the database, which also empties newLinks. maxNewlink keeps
            // counting down, so temporary keys stay unique across saves.
            FormMenu_Load(sender, e);
        }

        private void comboBox2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BuildMenu();
        }

        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            BuildMenu();
        }

        private void button2_Click(object sender, System.EventArgs e)
        {
            if (ultraTree1.SelectedNodes.Count == 0)
            {
                MessageBox.Show("Выберите элементы, на которые задаете разрешения");
                return;
            }
            FormAccess form = new FormAccess(null);
            if (form.ShowDialog() == DialogResult.OK)
            {
                DataTable usersF = null;
                if (form.users != "")
                {
                    usersF = SqlCommon.ExecuteDataTable(string.Format(
                                            "select * from s_users where loginame in ({0})", form.users));
                }
                DataTable corrsF = null;
                if (form.corrs != "")
                {
                    corrsF = SqlCommon.ExecuteDataTable(string.Format(
                                            "select * from armcolorcorr where note in ({0})", form.corrs));
                }

                // Each selected node gets one access row per chosen user and district pair,
                // skipping triples that already exist. Example: 2 nodes, 3 users and 2 districts
                // give up to 12 rows.
                foreach (UltraTreeNode ut in ultraTree1.SelectedNodes)
                {
                    foreach (DataRow drU in usersF.Rows)
                    {
                        foreach (DataRow drC in corrsF.Rows)
                        {
                            DataRow[] drs = access.Select(string.Format("link_up={0} and color={1} and userID={2}", ut.Key, drC["color"], drU["uid"]));
                            if (drs.Length == 0)
                            {
                                // Layout follows access: updated, deleted, link, link_up, color,
                                // userID.
                                object[] values = new object[6];
                                values[0] = 0;
                                values[1] = 0;
                                values[2] = maxNewlinkAccess;
                                maxNewlinkAccess--;
                                values[3] = ut.Key;
                                values[4] = drC["color"];
                                values[5] = drU["uid"];
                                access.Rows.Add(values);
                            }
                        }
                        // Users new to access are added to the filter table so comboBox1 can offer
                        // them.
                        DataRow[] drsU = users.Select(string.Format("uid={0}", drU["uid"]));
                        if (drsU.Length == 0)
                        {
                            object[] values = new object[3];
                            values[0] = drU["uid"];
                            values[1] = drU["name"];
                            values[2] = drU["loginame"];
                            users.Rows.Add(values);
                        }
                    }
                }
                BuildMenu();
            }
        }

        private void mnAccess_Click(object sender, System.EventArgs e)
        {
            DataRow[] drs = access.Select(string.Format("link_up={0}", ultraTree1.ActiveNode.Key));
            FormAccess form = new FormAccess(drs);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // All current permissions of the node are marked deleted first. Those still chosen
                // in the dialog are revived below, so the node's access rows end up exactly as
                // selected.
                foreach (DataRow dr in drs)
                {
                    dr["deleted"] = 1;
                }
                DataTable usersF = null;
                if (form.users != "")
                {
                    usersF = SqlCommon.ExecuteDataTable(string.Format(
                                            "select * from s_users where loginame in ({0})", form.users));
                }
                DataTable corrsF = null;
                if (form.corrs != "")
                {
                    corrsF = SqlCommon.ExecuteDataTable(string.Format(
                                            "select * from armcolorcorr where note in ({0})", form.corrs));
                }

                foreach (DataRow drU in usersF.Rows)
                {
                    foreach (DataRow drC in corrsF.Rows)
                    {
                        drs = access.Select(string.Format("link_up={0} and color={1} and userID={2}", ultraTree1.ActiveNode.Key, drC["color"], drU["uid"]));
                        if (drs.Length == 0)
                        {
                            object[] values = new object[6];
                            values[0] = 0;
                            values[1] = 0;
                            values[2] = maxNewlinkAccess;
                            maxNewlinkAccess--;
                            values[3] = ultraTree1.ActiveNode.Key;
                            values[4] = drC["color"];
                            values[5] = drU["uid"];
                            access.Rows.Add(values);
                        }
                        else
                        {
                            foreach (DataRow dr in drs)
                                dr["deleted"] = 0;
                        }
                    }
                    DataRow[] drsU = users.Select(string.Format("uid={0}", drU["uid"]));
                    if (drsU.Length == 0)
                    {
                        object[] values = new object[3];
                        values[0] = drU["uid"];
                        values[1] = drU["name"];
                        values[2] = drU["loginame"];
                        users.Rows.Add(values);
                    }
                }
                BuildMenu();
            }
        }

        private void button3_Click(object sender, System.EventArgs e)
        {
            if (ultraTree1.ActiveNode == null)
            {
                MessageBox.Show("Выберите элемент, для которого задаете значения");
                return;
            }
            DataRow[] drs = access.Select(string.Format("link_up={0}", ultraTree1.ActiveNode.Key));
            FormMenuRayonsValues form = new FormMenuRayonsValues(drs, ultraTree1.ActiveNode.Text, menuValues);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // With no values yet, the dialog result replaces the table. Otherwise rows are
                // merged by (color, link_up), overwriting matches.
                if (menuValues.Rows.Count == 0)
                {
                    menuValues = form.result;
                    return;
                }
                foreach (DataRow drN in form.result.Rows)
                {
                    DataRow[] drs1 = menuValues.Select(string.Format("color={0} and link_up={1}",
                        drN["color"].ToString().Trim(), drN["link_up"].ToString().Trim()));
                    if (drs1.Length == 0)
                    {
                        menuValues.Rows.Add(drN.ItemArray);
                    }
                    else
                    {
                        drs1[0]["link_up"] = drN["link_up"];
                        drs1[0]["color"] = drN["color"];
                        drs1[0]["value"] = drN["value"];
                    }
                }
            }
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMenu));
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode5 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode1 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.UltraTreeNode ultraTreeNode2 = new Infragistics.Win.UltraWinTree.UltraTreeNode();
            Infragistics.Win.UltraWinTree.Override @override5 = new Infragistics.Win.UltraWinTree.Override();
            this.ultraTree1 = new Infragistics.Win.UltraWinTree.UltraTree();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSubAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mnUp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnDel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnRename = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAccess = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTree1
            // 
            this.ultraTree1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraTree1.ContextMenuStrip = this.contextMenuStrip1;
            this.ultraTree1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ultraTree1.Location = new System.Drawing.Point(17, 78);
            this.ultraTree1.Margin = new System.Windows.Forms.Padding(4);
            this.ultraTree1.Name = "ultraTree1";
            this.ultraTree1.NodeConnectorColor = System.Drawing.SystemColors.ControlDark;
            ultraTreeNode1.Text = "Node1";
            ultraTreeNode2.Text = "Node2";
            ultraTreeNode5.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode1,
            ultraTreeNode2});
            ultraTreeNode5.Text = "Node0";
            this.ultraTree1.Nodes.AddRange(new Infragistics.Win.UltraWinTree.UltraTreeNode[] {
            ultraTreeNode5});
            @override5.SelectionType = Infragistics.Win.UltraWinTree.SelectType.Extended;
            this.ultraTree1.Override = @override5;
            this.ultraTree1.Size = new System.Drawing.Size(701, 380);
            this.ultraTree1.TabIndex = 0;
            this.ultraTree1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ultraTree1_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnAdd,
            this.mnSubAdd,
            this.mnDown,
            this.mnUp,
            this.mnDel,
            this.mnRename,
            this.mnAccess});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(199, 158);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // mnAdd
            // 
            this.mnAdd.Name = "mnAdd";
            this.mnAdd.Size = new System.Drawing.Size(198, 22);
            this.mnAdd.Text = "Добавить элемент";
            this.mnAdd.Click += new System.EventHandler(this.mnAdd_Click);
            // 
            // mnSubAdd
            // 
            this.mnSubAdd.Name = "mnSubAdd";
            this.mnSubAdd.Size = new System.Drawing.Size(198, 22);
            this.mnSubAdd.Text = "Добавить подэлемент";
            this.mnSubAdd.Click += new System.EventHandler(this.mnSubAdd_Click);
            // 
            // mnDown
            // 
            this.mnDown.Name = "mnDown";
            this.mnDown.Size = new System.Drawing.Size(198, 22);
            this.mnDown.Text = "Сместить вниз";
            this.mnDown.Click += new System.EventHandler(this.mnDown_Click);
            // 
            // mnUp
            // 
            this.mnUp.Name = "mnUp";
            this.mnUp.Size = new System.Drawing.Size(198, 22);
            this.mnUp.Text = "Сместить вверх";
            this.mnUp.Click += new System.EventHandler(this.mnUp_Click);
            // 
            // mnDel
            // 
            this.mnDel.Name = "mnDel";
            this.mnDel.Size = new System.Drawing.Size(198, 22);
            this.mnDel.Text = "Удалить";
            this.mnDel.Click += new System.EventHandler(this.mnDel_Click);
            // 
            // mnRename
            // 
            this.mnRename.Name = "mnRename";
            this.mnRename.Size = new System.Drawing.Size(198, 22);
            this.mnRename.Text = "Редактировать";
            this.mnRename.Click += new System.EventHandler(this.mnRename_Click);
            // 
            // mnAccess
            // 
            this.mnAccess.Name = "mnAccess";
            this.mnAccess.Size = new System.Drawing.Size(198, 22);
            this.mnAccess.Text = "Разрешения";
            this.mnAccess.Click += new System.EventHandler(this.mnAccess_Click);
            // 
            // comboBox1
            // 
            this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(119, 13);
            this.comboBox1.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(589, 24);
            this.comboBox1.TabIndex = 0;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // comboBox2
            // 
            this.comboBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Location = new System.Drawing.Point(119, 46);
            this.comboBox2.Margin = new System.Windows.Forms.Padding(4);
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.Size = new System.Drawing.Size(589, 24);
            this.comboBox2.TabIndex = 3;
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.comboBox2_SelectedIndexChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(622, 465);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(92, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "Запомнить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(4, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "Пользователь";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Район";
            // 
            // button2
            // 
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Location = new System.Drawing.Point(10, 465);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(197, 26);
            this.button2.TabIndex = 6;
            this.button2.Text = "Настройка разрешений";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button3.Location = new System.Drawing.Point(222, 465);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(228, 26);
            this.button3.TabIndex = 7;
            this.button3.Text = "Особые значения для районов";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // FormMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 494);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox2);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.ultraTree1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormMenu";
            this.Text = "Настройка меню";
            this.Load += new System.EventHandler(this.FormMenu_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTree1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
