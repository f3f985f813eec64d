// Stand-in for ICSharpCode.TextEditor.Document (not served by any registry here): the text of a
// TextArea, its lines, positions and selection.
using System.Collections.Generic;
using System.Drawing;

namespace ICSharpCode.TextEditor.Document
{
	public enum IndentStyle
	{
		None,
		Auto,
		Smart
	}

	public class TextEditorProperties
	{
		public bool AutoInsertCurlyBracket;
		public IndentStyle IndentStyle = IndentStyle.Auto;
		public bool EnableFolding;
	}

	/// <summary>Indents a line after a character has been typed on it (Enter gives '\n').</summary>
	public interface IFormattingStrategy
	{
		void FormatLine(TextArea textArea, int line, int caretOffset, char charTyped);
	}

	/// <summary>
	/// This stub's IDocument has only these nine members; the library's interface has many more,
	/// such as Remove, Replace and an undo stack.
	/// </summary>
	public interface IDocument
	{
		string TextContent { get; set; }
		int TextLength { get; }
		IFormattingStrategy FormattingStrategy { get; set; }
		TextEditorProperties TextEditorProperties { get; }
		string GetText(int offset, int length);
		void Insert(int offset, string text);
		LineSegment GetLineSegment(int line);
		Point OffsetToPosition(int offset);
		int PositionToOffset(Point position);
	}

	/// <summary>A line: where it starts and its length without the line end.</summary>
	public class LineSegment
	{
		/// <summary>
		/// Only the start and the length are kept here, while the library's LineSegment also
		/// carries the length of the line end and the total length.
		/// </summary>
		public int Offset;
		public int Length;
	}

	class DefaultDocument : IDocument
	{
		readonly TextArea area;
		readonly TextEditorProperties properties = new TextEditorProperties();

		public DefaultDocument(TextArea area)
		{
			this.area = area;
		}

		public IFormattingStrategy FormattingStrategy { get; set; }

		public TextEditorProperties TextEditorProperties
		{
			get { return properties; }
		}

		public string TextContent
		{
			get { return area.Text; }
			set { area.Load(value); }
		}

		public int TextLength
		{
			get { return area.Text.Length; }
		}

		public string GetText(int offset, int length)
		{
			return area.Text.Substring(offset, length);
		}

		public void Insert(int offset, string text)
		{
			area.Select(offset, 0);
			area.SelectedText = text;
		}

		/// <summary>Starts of every line; the last entry is one past the text's end.</summary>
		List<int> LineStarts()
		{
			string text = area.Text;
			List<int> starts = new List<int> { 0 };
			for (int i = 0; i < text.Length; i++)
			{
				if (text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				if (text[i] == '\n' || text[i] == '\r')
					starts.Add(i + 1);
			}
			starts.Add(text.Length + 1);
			return starts;
		}

		public LineSegment GetLineSegment(int line)
		{
			string text = area.Text;
			List<int> starts = LineStarts();
			int end = starts[line + 1] - 1;
			while (end > starts[line] && (text[end - 1] == '\n' || text[end - 1] == '\r'))
				end--;
			return new LineSegment { Offset = starts[line], Length = end - starts[line] };
		}

		public Point OffsetToPosition(int offset)
		{
			List<int> starts = LineStarts();
			int line = 0;
			while (line + 2 < starts.Count && starts[line + 1] <= offset)
				line++;
			return new Point(offset - starts[line], line);
		}

		public int PositionToOffset(Point position)
		{
			LineSegment segment = GetLineSegment(position.Y);
			return segment.Offset + System.Math.Min(position.X, segment.Length);
		}
	}

	public interface ISelection
	{
		int Offset { get; }
		int Length { get; }
		int EndOffset { get; }
	}

	public class DefaultSelection : ISelection
	{
		readonly int offset;
		readonly int endOffset;

		public DefaultSelection(IDocument document, Point startPosition, Point endPosition)
			: this(document.PositionToOffset(startPosition), document.PositionToOffset(endPosition))
		{
		}

		internal DefaultSelection(int offset, int endOffset)
		{
			this.offset = offset;
			this.endOffset = endOffset;
		}

		public int Offset
		{
			get { return offset; }
		}

		public int Length
		{
			get { return endOffset - offset; }
		}

		public int EndOffset
		{
			get { return endOffset; }
		}
	}

	public class SelectionManager
	{
		readonly TextArea area;

		internal SelectionManager(TextArea area)
		{
			this.area = area;
		}

		public string SelectedText
		{
			get { return area.SelectedText; }
		}

		/// <summary>The current selection, or none.</summary>
		public List<ISelection> SelectionCollection
		{
			get
			{
				List<ISelection> selections = new List<ISelection>();
				if (area.SelectionLength > 0)
					selections.Add(new DefaultSelection(area.SelectionStart, area.Caret.Offset));
				return selections;
			}
		}

		public void RemoveSelectedText()
		{
			area.SelectedText = "";
		}

		public void ClearSelection()
		{
			area.Select(area.Caret.Offset, 0);
		}

		public void SetSelection(ISelection selection)
		{
			area.Select(selection.Offset, selection.Length);
		}
	}
}
