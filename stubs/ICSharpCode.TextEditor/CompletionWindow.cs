// Stand-in for ICSharpCode.TextEditor.Gui.CompletionWindow (not served by any registry here): a
// list of completion entries shown at the caret.
using System.Drawing;
using System.Windows.Forms;

namespace ICSharpCode.TextEditor.Gui.CompletionWindow
{
	public interface ICompletionData
	{
		string[] Text { get; }
		string Description { get; }
		int ImageIndex { get; }
		void InsertAction(TextEditorControl control);
		void TabAction(TextEditorControl control);
		void EnterAction(TextEditorControl control);
	}

	public interface ICompletionDataProvider
	{
		ImageList ImageList { get; }
		ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped);
	}

	/// <summary>
	/// Enter, Tab and Insert (or a double-click) run the chosen entry's EnterAction, TabAction and
	/// InsertAction in place of what was typed while it was open; Escape closes it. Letters and
	/// digits go into the text and select the entry that is what was typed, else the first starting
	/// with it; any other character ends it through CompletionFinished.
	/// </summary>
	public class CompletionWindow : ListBox
	{
		public delegate void CompletionFinishedHandler(char typed);
		public event CompletionFinishedHandler CompletionFinished;

		readonly TextEditorControl control;
		readonly string fileName;
		readonly ICompletionDataProvider provider;
		string typed = "";

		public CompletionWindow(TextEditorControl control, string fileName, ICompletionDataProvider provider)
		{
			this.control = control;
			this.fileName = fileName;
			this.provider = provider;
			DrawMode = DrawMode.OwnerDrawFixed;
			ItemHeight = 18;
			Size = new Size(320, 160);
			DoubleClick += delegate { Choose(Keys.Insert); };
		}

		TextArea Area
		{
			get { return control.ActiveTextAreaControl.TextArea; }
		}

		public void ShowCompletionWindow(char charTyped)
		{
			ICompletionData[] data = provider.GenerateCompletionData(fileName, Area, charTyped);
			if (data == null || data.Length == 0)
				return;
			Items.AddRange(data);
			SelectedIndex = 0;
			Point caret = Area.GetPositionFromCharIndex(System.Math.Max(0, Area.Caret.Offset - 1));
			// Mono adds the scroll offset to GetPositionFromCharIndex where it should take it away;
			// the first character, at the top left when nothing is scrolled, shows that offset.
			Point origin = Area.GetPositionFromCharIndex(0);
			caret.Offset(-2 * origin.X, -2 * origin.Y);
			Point below = control.PointToClient(Area.PointToScreen(new Point(caret.X, caret.Y + Area.Font.Height)));
			// Where there is no room below the caret's line, the list stands above it.
			if (below.Y + Height > control.ClientSize.Height)
				below.Y = System.Math.Max(0, below.Y - Area.Font.Height - Height);
			below.X = System.Math.Max(0, System.Math.Min(below.X, control.ClientSize.Width - Width));
			Location = below;
			if (Area.Completion != null)
				Area.Completion.Close();
			Area.Completion = this;
			control.Controls.Add(this);
			BringToFront();
			Area.Focus();
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (e.Index < 0)
				return;
			e.DrawBackground();
			ICompletionData data = (ICompletionData)Items[e.Index];
			ImageList images = provider.ImageList;
			if (images != null && data.ImageIndex >= 0 && data.ImageIndex < images.Images.Count)
				e.Graphics.DrawImage(images.Images[data.ImageIndex], e.Bounds.Left, e.Bounds.Top);
			TextRenderer.DrawText(e.Graphics, data.Description, e.Font, new Point(e.Bounds.Left + 18, e.Bounds.Top), e.ForeColor);
		}

		internal void Close()
		{
			if (Area.Completion == this)
				Area.Completion = null;
			control.Controls.Remove(this);
			Dispose();
		}

		void Choose(Keys key)
		{
			ICompletionData data = (ICompletionData)SelectedItem;
			Close();
			if (data == null)
				return;
			// The chosen entry takes the place of what was typed while the list was open.
			Area.Select(Area.Caret.Offset - typed.Length, typed.Length);
			if (key == Keys.Enter)
				data.EnterAction(control);
			else if (key == Keys.Tab)
				data.TabAction(control);
			else
				data.InsertAction(control);
			Area.Focus();
		}

		internal bool ProcessKey(Keys key)
		{
			switch (key)
			{
				case Keys.Up:
				case Keys.Down:
					SelectedIndex = System.Math.Max(0, System.Math.Min(Items.Count - 1, SelectedIndex + (key == Keys.Up ? -1 : 1)));
					return true;
				case Keys.Enter:
				case Keys.Tab:
				case Keys.Insert:
					Choose(key);
					return true;
				case Keys.Escape:
					Close();
					return true;
			}
			return false;
		}

		/// <summary>Takes a typed character; false when it ended the list.</summary>
		internal bool ProcessChar(char c)
		{
			if (char.IsLetterOrDigit(c))
			{
				typed += c;
				Area.InsertString(c.ToString());
				int first = -1;
				for (int i = 0; i < Items.Count; i++)
				{
					string text = ((ICompletionData)Items[i]).Text[0];
					if (string.Equals(text, typed, System.StringComparison.OrdinalIgnoreCase))
					{
						first = i;
						break;
					}
					if (first < 0 && text.StartsWith(typed, System.StringComparison.OrdinalIgnoreCase))
						first = i;
				}
				if (first >= 0)
					SelectedIndex = first;
				return true;
			}
			Close();
			if (CompletionFinished != null)
				CompletionFinished(c);
			return false;
		}
	}
}
