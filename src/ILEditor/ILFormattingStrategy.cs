using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;

namespace ILEditor
{
	/// <summary>
	/// IL indentation: a new line keeps the previous line's indentation, one tab more after a line
	/// that opens a "{"; a "}" typed at the start of a line goes one step back.
	/// </summary>
	public class ILFormattingStrategy : IFormattingStrategy
	{
		/// <summary>The leading white space of the line.</summary>
		public string GetIndentation(TextArea textArea, int lineNumber)
		{
			LineSegment line = textArea.Document.GetLineSegment(lineNumber);
			string text = textArea.Document.GetText(line.Offset, line.Length);
			return text.Substring(0, text.Length - text.TrimStart(' ', '\t').Length);
		}

		public void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped)
		{
			IDocument document = textArea.Document;
			if (charTyped == '\n' && line > 0)
			{
				LineSegment previous = document.GetLineSegment(line - 1);
				string indentation = GetIndentation(textArea, line - 1);
				if (document.GetText(previous.Offset, previous.Length).TrimEnd().EndsWith("{"))
					indentation += "\t";
				textArea.InsertString(indentation);
			}
			else if (charTyped == '}')
			{
				LineSegment current = document.GetLineSegment(line);
				string before = document.GetText(current.Offset, caretOffset - 1 - current.Offset);
				if (before.Length == 0 || before.Trim().Length > 0)
					return;
				int step = before.EndsWith("\t") ? 1 : System.Math.Min(4, before.Length);
				int start = caretOffset - 1 - step;
				textArea.SelectionManager.SetSelection(new DefaultSelection(document,
					document.OffsetToPosition(start), document.OffsetToPosition(start + step)));
				textArea.SelectionManager.RemoveSelectedText();
				textArea.Caret.Position = document.OffsetToPosition(caretOffset - step);
			}
		}
	}
}
