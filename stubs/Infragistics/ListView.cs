// Stand-in for Infragistics.Win.UltraWinListView: only the members that the forms call, built on a
// WinForms ListView in list view.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { List, Details }
    public enum SelectionType { Default, None, Single, Extended }
    public enum ColumnAutoSizeMode { None, Header, VisibleItems, AllItems }

    public class ItemSettings
    {
        readonly ListView view;
        internal ItemSettings(ListView view) { this.view = view; }

        public SelectionType SelectionType
        {
            get { return view.MultiSelect ? SelectionType.Extended : SelectionType.Single; }
            set { view.MultiSelect = value == SelectionType.Extended; }
        }
    }

    public class UltraListViewMainColumn
    {
        /// <summary>
        /// MainColumn settings are only stored in this stub and have no effect on the view, unlike
        /// Infragistics, where they control moving, sizing, sorting and the width of the main
        /// column.
        /// </summary>
        public DefaultableBoolean AllowMoving { get; set; }
        public DefaultableBoolean AllowSizing { get; set; }
        public DefaultableBoolean AllowSorting { get; set; }
        public ColumnAutoSizeMode AutoSizeMode { get; set; }
        public int Width { get; set; }
    }

    public class ViewSettingsDetails
    {
        public bool ColumnsShowSortIndicators { get; set; }
    }

    public class ViewSettingsList
    {
        readonly ListView view;
        internal ViewSettingsList(ListView view) { this.view = view; }

        /// <summary>The list shows its items' images from its own image list.</summary>
        public ImageList ImageList { get; set; }

        public Size ImageSize
        {
            get { return view.SmallImageList.ImageSize; }
            set { view.SmallImageList.ImageSize = value; }
        }

        public bool MultiColumn { get; set; }
    }

    public class Appearance
    {
        readonly UltraListViewItem item;
        Image image;
        internal Appearance(UltraListViewItem item) { this.item = item; }

        public Image Image
        {
            get { return image; }
            set { image = value; item.ShowImage(); }
        }
    }

    public class UltraListViewItem
    {
        internal readonly ListViewItem shown;
        internal UltraListView view;

        internal UltraListViewItem(string key, string text)
        {
            shown = new ListViewItem(text) { Name = key, Tag = this };
            Appearance = new Appearance(this);
        }

        public string Text
        {
            get { return shown.Text; }
            set { shown.Text = value; }
        }

        public object Tag { get; set; }
        public Appearance Appearance { get; private set; }
        public bool IsSelected { get { return shown.Selected; } }

        internal void ShowImage()
        {
            if (view == null || Appearance.Image == null) return;
            ImageList list = view.SmallImageList;
            string key = Appearance.Image.GetHashCode().ToString();
            if (!list.Images.ContainsKey(key)) list.Images.Add(key, Appearance.Image);
            shown.ImageKey = key;
        }
    }

    public class UltraListViewItemsCollection : IEnumerable
    {
        readonly UltraListView view;
        internal UltraListViewItemsCollection(UltraListView view) { this.view = view; }

        public int Count { get { return view.BaseItems.Count; } }

        public UltraListViewItem Add(string key, string text)
        {
            UltraListViewItem item = new UltraListViewItem(key, text) { view = view };
            view.BaseItems.Add(item.shown);
            return item;
        }

        public void Remove(UltraListViewItem item) { view.BaseItems.Remove(item.shown); }

        public void Clear() { view.BaseItems.Clear(); }

        public IEnumerator GetEnumerator()
        {
            List<UltraListViewItem> items = new List<UltraListViewItem>();
            foreach (ListViewItem shown in view.BaseItems) items.Add((UltraListViewItem)shown.Tag);
            return items.GetEnumerator();
        }
    }

    public class UltraListViewSelectedItemsCollection
    {
        readonly UltraListView view;
        internal UltraListViewSelectedItemsCollection(UltraListView view) { this.view = view; }

        public int Count { get { return view.BaseSelected.Count; } }

        public UltraListViewItem this[int index] { get { return (UltraListViewItem)view.BaseSelected[index].Tag; } }

        public void Add(UltraListViewItem item) { item.shown.Selected = true; }

        public void Clear()
        {
            foreach (ListViewItem shown in view.BaseItems) shown.Selected = false;
        }
    }

    public class UltraListView : ListView, ISupportInitialize
    {
        public UltraListView()
        {
            base.View = System.Windows.Forms.View.List;
            SmallImageList = new ImageList();
            HideSelection = false;
            Items = new UltraListViewItemsCollection(this);
            SelectedItems = new UltraListViewSelectedItemsCollection(this);
            ItemSettings = new ItemSettings(this);
            MainColumn = new UltraListViewMainColumn();
            ViewSettingsDetails = new ViewSettingsDetails();
            ViewSettingsList = new ViewSettingsList(this);
        }

        internal ListView.ListViewItemCollection BaseItems { get { return base.Items; } }
        internal ListView.SelectedListViewItemCollection BaseSelected { get { return base.SelectedItems; } }

        public new UltraListViewItemsCollection Items { get; private set; }
        public new UltraListViewSelectedItemsCollection SelectedItems { get; private set; }
        /// <summary>
        /// View is only stored here: the underlying ListView stays in List view, so Details has no
        /// effect, unlike Infragistics, where it switches the control to details view.
        /// </summary>
        public new UltraListViewStyle View { get; set; }
        public ItemSettings ItemSettings { get; private set; }
        public UltraListViewMainColumn MainColumn { get; private set; }
        public ViewSettingsDetails ViewSettingsDetails { get; private set; }
        public ViewSettingsList ViewSettingsList { get; private set; }
        /// <summary>
        /// ShowGroups hides ListView.ShowGroups and is only stored, so no groups are ever shown,
        /// unlike Infragistics, where it turns on grouping.
        /// </summary>
        public new bool ShowGroups { get; set; }
        public DefaultableBoolean GroupHeadersVisible { get; set; }

        public UltraListViewItem ItemFromPoint(Point point)
        {
            ListViewItem shown = GetItemAt(point.X, point.Y);
            return shown == null ? null : (UltraListViewItem)shown.Tag;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
