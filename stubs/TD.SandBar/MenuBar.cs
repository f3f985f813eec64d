// Stand-in for TD.SandBar (not served by any registry here): a hidden bar that hands right-click
// menus to controls, built on Windows Forms' ContextMenu. The renderers only name a look.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandBar
{
	public class MenuBar : Control
	{
		public List<ToolbarItemBase> Buttons = new List<ToolbarItemBase>();
		public Guid Guid;
		public ImageList ImageList;
		public RendererBase Renderer;

		/// <summary>Makes the menu the right-click menu of the control and of all it holds.</summary>
		public void SetSandBarMenu(Control control, ContextMenuBarItem menu)
		{
			control.ContextMenu = menu.Menu;
			foreach (Control child in control.Controls)
				SetSandBarMenu(child, menu);
		}
	}

	public class RendererBase
	{
	}

	public class WhidbeyRenderer : RendererBase
	{
	}

	public class Office2002Renderer : RendererBase
	{
	}

	public class ToolbarItemBase
	{
	}

	public class MenuPopupEventArgs : EventArgs
	{
	}

	public class MenuItemBase : ToolbarItemBase
	{
		public delegate void BeforePopupEventHandler(object sender, MenuPopupEventArgs e);
	}

	public class ContextMenuBarItem : MenuItemBase
	{
		internal readonly ContextMenu Menu = new ContextMenu();
		public List<MenuButtonItem> MenuItems = new List<MenuButtonItem>();
		public event BeforePopupEventHandler BeforePopup;

		public ContextMenuBarItem()
		{
			Menu.Popup += delegate
			{
				Menu.MenuItems.Clear();
				foreach (MenuButtonItem item in MenuItems)
					Menu.MenuItems.Add(item.Item);
				if (BeforePopup != null)
					BeforePopup(this, new MenuPopupEventArgs());
			};
		}
	}

	public class MenuButtonItem : MenuItemBase
	{
		internal readonly MenuItem Item = new MenuItem();
		public Image Image;
		public int ImageIndex;
		public event EventHandler Activate;

		public MenuButtonItem()
		{
			Item.Click += delegate(object sender, EventArgs e)
			{
				if (Activate != null)
					Activate(this, e);
			};
		}

		public string Text
		{
			get { return Item.Text; }
			set { Item.Text = value; }
		}

		public bool Enabled
		{
			get { return Item.Enabled; }
			set { Item.Enabled = value; }
		}
	}
}
