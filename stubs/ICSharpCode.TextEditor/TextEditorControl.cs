// Stand-in for ICSharpCode.TextEditor (not served by any registry here): a plain-text editor on a
// Windows Forms TextBox. Colouring, folding and the visible markers are drawing only: their
// settings are kept and change nothing else.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Gui.CompletionWindow;

namespace ICSharpCode.TextEditor
{
	public class TextEditorControl : UserControl
	{
		readonly TextAreaControl area = new TextAreaControl();
		public Encoding Encoding;
		public string Highlighting;
		public bool ShowEOLMarkers;
		public bool ShowSpaces;
		public bool ShowTabs;
		public bool ShowVRuler;

		public TextEditorControl()
		{
			area.Dock = DockStyle.Fill;
			Controls.Add(area);
		}

		public TextAreaControl ActiveTextAreaControl
		{
			get { return area; }
		}

		public IDocument Document
		{
			get { return area.Document; }
		}

		public TextEditorProperties TextEditorProperties
		{
			get { return Document.TextEditorProperties; }
		}

		public override string Text
		{
			get { return Document.TextContent; }
			set { Document.TextContent = value; }
		}

		public void SetHighlighting(string name)
		{
			Highlighting = name;
		}

		public void Undo()
		{
			area.TextArea.Step(-1);
		}

		public void Redo()
		{
			area.TextArea.Step(1);
		}
	}

	public class TextAreaControl : Panel
	{
		readonly TextArea textArea = new TextArea();

		public TextAreaControl()
		{
			textArea.Dock = DockStyle.Fill;
			Controls.Add(textArea);
		}

		public TextArea TextArea
		{
			get { return textArea; }
		}

		public IDocument Document
		{
			get { return textArea.Document; }
		}

		public Caret Caret
		{
			get { return textArea.Caret; }
		}

		public SelectionManager SelectionManager
		{
			get { return textArea.SelectionManager; }
		}

		public new void ScrollToCaret()
		{
			textArea.ScrollToCaret();
		}
	}

	/// <summary>
	/// The editing surface. Its KeyPress event is raised before the typed character enters the
	/// text; the character is then inserted here, with the indentation and brace rules.
	/// </summary>
	public class TextArea : TextBox
	{
		readonly List<string> history = new List<string> { "" };
		int step;
		bool replaying;
		internal CompletionWindow Completion;
		public readonly IDocument Document;
		public readonly Caret Caret;
		public readonly SelectionManager SelectionManager;

		public TextArea()
		{
			Multiline = true;
			AcceptsReturn = true;
			AcceptsTab = true;
			WordWrap = false;
			MaxLength = int.MaxValue;
			ScrollBars = ScrollBars.Both;
			Document = new DefaultDocument(this);
			Caret = new Caret(this);
			SelectionManager = new SelectionManager(this);
		}

		public void InsertString(string text)
		{
			SelectedText = text;
		}

		/// <summary>Replaces the whole text and starts a new undo history.</summary>
		internal void Load(string text)
		{
			replaying = true;
			Text = text;
			replaying = false;
			history.Clear();
			history.Add(Text);
			step = 0;
		}

		/// <summary>Undoes (-1) or redoes (1) one change.</summary>
		internal void Step(int direction)
		{
			int target = step + direction;
			if (target < 0 || target >= history.Count)
				return;
			string before = Text;
			step = target;
			replaying = true;
			Text = history[step];
			replaying = false;
			int same = 0;
			while (same < before.Length && same < Text.Length && before[same] == Text[same])
				same++;
			Select(same, 0);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if (!replaying && Text != history[step])
			{
				history.RemoveRange(step + 1, history.Count - step - 1);
				history.Add(Text);
				step++;
			}
			// The TextBox redraws only the changed line; the lines after it may have moved.
			Invalidate();
			base.OnTextChanged(e);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			return Completion != null || keyData == Keys.Tab || keyData == Keys.Enter || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (Completion != null && Completion.ProcessKey(e.KeyCode))
			{
				e.Handled = true;
				e.SuppressKeyPress = true;
				return;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			CompletionWindow completion = Completion;
			if (completion != null)
			{
				if (completion.ProcessChar(e.KeyChar))
				{
					e.Handled = true;
					return;
				}
			}
			else
			{
				base.OnKeyPress(e);
			}
			if (e.Handled || ReadOnly || (e.KeyChar < ' ' && e.KeyChar != '\r' && e.KeyChar != '\t'))
				return;
			e.Handled = true;
			TypeChar(e.KeyChar);
		}

		internal void TypeChar(char c)
		{
			TextEditorProperties properties = Document.TextEditorProperties;
			IFormattingStrategy strategy = properties.IndentStyle == IndentStyle.Smart ? Document.FormattingStrategy : null;
			int line = Caret.Line;
			if (c == '\r')
			{
				InsertString("\r\n");
				if (properties.IndentStyle == IndentStyle.Auto)
				{
					LineSegment previous = Document.GetLineSegment(line);
					string text = Document.GetText(previous.Offset, previous.Length);
					InsertString(text.Substring(0, text.Length - text.TrimStart(' ', '\t').Length));
				}
				else if (strategy != null)
				{
					strategy.FormatLine(this, line + 1, Caret.Offset, '\n');
				}
				return;
			}
			InsertString(c.ToString());
			if (c == '{' && properties.AutoInsertCurlyBracket)
			{
				InsertString("}");
				Select(SelectionStart - 1, 0);
			}
			if (strategy != null)
				strategy.FormatLine(this, line, Caret.Offset, c);
		}
	}

	public class Caret
	{
		readonly TextArea area;

		internal Caret(TextArea area)
		{
			this.area = area;
		}

		public int Offset
		{
			get { return area.SelectionStart + area.SelectionLength; }
		}

		public int Line
		{
			get { return Position.Y; }
		}

		/// <summary>Column (X) and line (Y) of the caret; setting it moves the caret.</summary>
		public Point Position
		{
			get { return area.Document.OffsetToPosition(Offset); }
			set
			{
				int offset = area.Document.PositionToOffset(value);
				if (offset != Offset)
					area.Select(offset, 0);
			}
		}
	}
}

namespace ICSharpCode.TextEditor.Actions
{
	// The program names this namespace and uses nothing from it.
	class NamespaceMarker
	{
	}
}

namespace ICSharpCode.TextEditor.Util
{
	// The program names this namespace and uses nothing from it.
	class NamespaceMarker
	{
	}
}
