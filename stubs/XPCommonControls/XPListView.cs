// Stand-in for mdobler.XPCommonControls (not served by any registry here): a ListView that
// groups its items under the distinct texts of one column.
using System.Windows.Forms;

namespace mdobler.XPCommonControls
{
	public class XPListView : ListView
	{
		public bool AutoGroupMode;
		public string EmptyAutoGroupText = "";

		public bool ShowInGroups
		{
			get { return ShowGroups; }
			set { ShowGroups = value; }
		}

		public void AutoGroupByColumn(int column)
		{
			Groups.Clear();
			foreach (ListViewItem item in Items)
			{
				string key = column < item.SubItems.Count ? item.SubItems[column].Text : "";
				if (key == "")
					key = EmptyAutoGroupText;
				item.Group = Groups[key] ?? Groups.Add(key, key);
			}
		}
	}

	public class XPListViewItem : ListViewItem
	{
		public XPListViewItem()
		{
		}

		public XPListViewItem(string[] subItems, int imageIndex, int groupIndex) : base(subItems, imageIndex)
		{
		}
	}
}
