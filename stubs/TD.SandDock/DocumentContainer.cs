// Stand-in for TD.SandDock (not served by any registry here): the documents are the tabs of a
// TabControl.
using System.Drawing;
using System.Windows.Forms;

namespace TD.SandDock
{
	public class DocumentContainer : TabControl
	{
		public DocumentContainer()
		{
			ImageList = new ImageList();
		}

		public DockControl ActiveDocument
		{
			get { return (DockControl)SelectedTab; }
		}

		public void AddDocument(DockControl document)
		{
			if (document.TabImage != null)
			{
				ImageList.Images.Add(document.TabImage);
				document.ImageIndex = ImageList.Images.Count - 1;
			}
			TabPages.Add(document);
			document.Activate();
		}
	}

	public class DockControl : TabPage
	{
		public Image TabImage;

		public DockControl(Control content, string text) : base(text)
		{
			content.Dock = DockStyle.Fill;
			Controls.Add(content);
		}

		public void Activate()
		{
			((TabControl)Parent).SelectedTab = this;
		}
	}
}
