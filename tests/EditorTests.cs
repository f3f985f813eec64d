/*
 * Drives a document's editor with simulated keystrokes and Edit menu clicks, then compares the
 * whole text, or its end, with the expected string. It checks indentation on Enter and braces,
 * clipboard and undo/redo through the menu, and which text a completion inserts depending on the
 * accepting key.
 */
using System.Linq;
using System.Windows.Forms;
using ILIDE;
using MyFormProject;
using Xunit;

public class EditorTests
{
	[Fact]
	public void EnterIndentsInsideBracesAndAClosingBraceStepsBack()
	{
		childo doc = CompletionTests.Document("");
		Ui.Type(doc.textEdit, ".method void M()\r{\rnop\r{\rret\r}\r}");
		// Each typed \r comes back as \r\n, and each open brace adds one tab of indent, so ret
		// sits two tabs deep.
		Assert.Equal(".method void M()\r\n{\r\n\tnop\r\n\t{\r\n\t\tret\r\n\t}\r\n}", doc.textEdit.Text);
	}

	[Fact]
	public void EditMenuCutsCopiesPastesUndoesAndRedoesInTheDocumentInFront()
	{
		childo doc = CompletionTests.Document("");
		MainForm main = (MainForm)doc.ParentForm;
		MenuItem edit = main.Menu.MenuItems[1];
		Ui.Type(doc.textEdit, "ldc.i4.1");
		TextBox area = doc.textEdit.ActiveTextAreaControl.TextArea;
		area.Select(0, 3);
		edit.MenuItems[0].PerformClick();
		Assert.Equal(".i4.1", doc.textEdit.Text);
		area.Select(doc.textEdit.Text.Length, 0);
		edit.MenuItems[2].PerformClick();
		Assert.Equal(".i4.1ldc", doc.textEdit.Text);
		area.Select(0, 4);
		edit.MenuItems[1].PerformClick();
		area.Select(0, 0);
		edit.MenuItems[2].PerformClick();
		Assert.Equal(".i4..i4.1ldc", doc.textEdit.Text);
		// Three undos reverse the second paste, the first paste and the cut, in that order.
		edit.MenuItems[4].PerformClick();
		edit.MenuItems[4].PerformClick();
		edit.MenuItems[4].PerformClick();
		Assert.Equal("ldc.i4.1", doc.textEdit.Text);
		edit.MenuItems[5].PerformClick();
		edit.MenuItems[5].PerformClick();
		Assert.Equal(".i4.1ldc", doc.textEdit.Text);
	}

	[Fact]
	public void ChosenCompletionIsInsertedByTheActionOfItsKey()
	{
		childo doc = CompletionTests.Document(".assembly extern mscorlib {}\r\n\t");
		Ui.Type(doc.textEdit, "call [mscorlib]Sys");
		Ui.Press(doc.textEdit, Keys.Enter);
		// Enter inserts the completion and then its own new line with the indent, while Insert
		// adds only the completion.
		Assert.EndsWith("\tcall [mscorlib]System\r\n\t", doc.textEdit.Text);
		Ui.Type(doc.textEdit, "[mscorlib]System.DBNu");
		Ui.Press(doc.textEdit, Keys.Insert);
		Assert.EndsWith("\t[mscorlib]System.DBNull", doc.textEdit.Text);
	}
}
