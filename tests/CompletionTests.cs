/*
 * Drives code completion through a shown main window. Document opens a tab of IL with the caret at
 * its end. Offered types text, takes the first text of each entry in the list, then closes the
 * list with Escape. The facts check where the list stands in a scrolled editor, and that it offers
 * names from the document, from its assemblies and through an assembly alias.
 */
using System.Linq;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using ILIDE;
using MyFormProject;
using Xunit;

public class CompletionTests
{
	const string Source =
		".assembly extern mscorlib as ms\r\n{\r\n}\r\n.assembly Demo {}\r\n" +
		".data Label = int32(5)\r\n" +
		".namespace Demo\r\n{\r\n\t.class public Program extends [mscorlib]System.Object\r\n\t{\r\n" +
		"\t\t.field public static int32 count\r\n" +
		"\t\t.method public static void Run() cil managed\r\n\t\t{\r\n\t\t\tret\r\n\t\t}\r\n\t}\r\n}\r\n" +
		".method public static void Start() cil managed\r\n{\r\n\tret\r\n}\r\n";

	/// <summary>A document of a running main window, loaded with the text, caret at its end.</summary>
	public static childo Document(string text)
	{
		MainForm main = new MainForm();
		main.Show();
		childo doc = new childo();
		doc.Text = "doc";
		main.AddDocument(doc);
		doc.textEdit.Document.TextContent = text;
		doc.textEdit.ActiveTextAreaControl.TextArea.Select(text.Length, 0);
		return doc;
	}

	static string[] Offered(childo doc, string typed)
	{
		Ui.Type(doc.textEdit, typed);
		// SingleOrDefault: when no list is open the answer is empty, and two open lists would fail
		// the test.
		CompletionWindow list = doc.textEdit.Controls.OfType<CompletionWindow>().SingleOrDefault();
		if (list == null)
			return new string[0];
		string[] offered = list.Items.Cast<ICompletionData>().Select(d => d.Text[0]).ToArray();
		// Escape closes the list and leaves the typed text, so each call starts with no list open.
		Ui.Press(doc.textEdit, Keys.Escape);
		return offered;
	}

	[Fact]
	public void TheListIsSeenAtTheEndOfALongScrolledDocument()
	{
		// Two hundred lines put the caret far below the first screen, so placing the list must
		// allow for the scroll.
		childo doc = Document(".assembly extern mscorlib {}\r\n" + string.Concat(Enumerable.Repeat("\tnop\r\n", 200)));
		doc.textEdit.ActiveTextAreaControl.TextArea.ScrollToCaret();
		Ui.Type(doc.textEdit, "call [mscorlib]");
		CompletionWindow list = doc.textEdit.Controls.OfType<CompletionWindow>().Single();
		Assert.True(doc.textEdit.ClientRectangle.Contains(list.Bounds), list.Bounds + " outside " + doc.textEdit.ClientRectangle);
	}

	[Fact]
	public void CompletionOffersWhatTheDocumentAndItsAssembliesDeclare()
	{
		childo doc = Document(Source);
		Assert.Contains("System", Offered(doc, "[mscorlib]"));
		Assert.Contains("Console", Offered(doc, "System."));
		Assert.Contains("WriteLine", Offered(doc, "Console::"));
		// The leading \r starts a new line, so this text does not run on from what was typed
		// before.
		Assert.Contains("Resize", Offered(doc, "\r[mscorlib]System.Array::"));
		Assert.Contains("System", Offered(doc, "\r[ms]"));
		Assert.Contains("Program", Offered(doc, "\rDemo."));
		string[] members = Offered(doc, "Program::");
		Assert.Contains("Run", members);
		Assert.Contains("count", members);
		Assert.Contains("Start", Offered(doc, "\rcall ::"));
		Assert.Contains("Label", Offered(doc, "\r.field int32 x at "));
	}
}
