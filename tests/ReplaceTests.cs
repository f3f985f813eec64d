/*
 * Tests the Find/Replace window linked to a document's text area, using its find, replace and
 * replace-all buttons. Linked sets the search and replacement text and puts the caret at the
 * start, so every search begins at offset 0. The scope radio buttons and the case check box are
 * set through their fields before each click.
 */
using System.Windows.Forms;
using ILIDE;
using Xunit;

public class ReplaceTests
{
	/// <summary>A Find/Replace window linked to a document of that text, caret at its start.</summary>
	static frmReplace Linked(childo doc, string find, string replaceWith)
	{
		frmReplace replace = new frmReplace();
		replace.Show();
		replace.Link(doc.textEdit.ActiveTextAreaControl);
		((TextBox)Ui.Field(replace, "txtBuscar")).Text = find;
		((TextBox)Ui.Field(replace, "txtReemplazar")).Text = replaceWith;
		doc.textEdit.ActiveTextAreaControl.TextArea.Select(0, 0);
		return replace;
	}

	[Fact]
	public void FindNextSelectsEachMatchThenSaysThereAreNoMore()
	{
		childo doc = CompletionTests.Document("ldstr FOO\r\nldstr foo");
		TextBox area = doc.textEdit.ActiveTextAreaControl.TextArea;
		frmReplace replace = Linked(doc, "foo", "bar");
		// Matching ignores case unless chkCase is checked, so the first match is FOO at offset 6,
		// after "ldstr ".
		Ui.Click(replace, "button1");
		Assert.Equal(6, area.SelectionStart);
		Assert.Equal("FOO", area.SelectedText);
		Ui.Click(replace, "button1");
		Assert.Equal("foo", area.SelectedText);
		// After the last match, one more search opens a message box instead of wrapping around.
		Assert.Equal(new[] { "There are no more matches." }, Ui.Run(() => Ui.Click(replace, "button1"), Ui.Press("OK")));
		((RadioButton)Ui.Field(replace, "rdoCursor")).Checked = true;
		Assert.Equal(new[] { "There are no more matches." }, Ui.Run(() => Ui.Click(replace, "button1"), Ui.Press("OK")));

		((CheckBox)Ui.Field(replace, "chkCase")).Checked = true;
		((TextBox)Ui.Field(replace, "txtBuscar")).Text = "FOO";
		((RadioButton)Ui.Field(replace, "rdoSel")).Checked = true;
		// Offsets 11 to 20 cover the second line, "ldstr foo", which has no case-sensitive match
		// for FOO.
		area.Select(11, 9);
		Assert.Equal(new[] { "The text was not found." }, Ui.Run(() => Ui.Click(replace, "button1"), Ui.Press("OK")));
		// Offsets 0 to 9 cover the first line, whose FOO starts at 6.
		area.Select(0, 9);
		Ui.Click(replace, "button1");
		Assert.Equal(6, area.SelectionStart);
	}

	[Fact]
	public void ReplaceChangesTheSelectedMatchAndSelectsTheNext()
	{
		childo doc = CompletionTests.Document("ldstr FOO\r\nldstr foo");
		frmReplace replace = Linked(doc, "foo", "bar");
		Ui.Click(replace, "button1");
		// Replace changes the match that is selected and then selects the next one.
		Ui.Click(replace, "button2");
		Assert.Equal("ldstr bar\r\nldstr foo", doc.textEdit.Text);
		Assert.Equal("foo", doc.textEdit.ActiveTextAreaControl.TextArea.SelectedText);
	}

	[Fact]
	public void ReplaceAllChangesEveryMatch()
	{
		childo doc = CompletionTests.Document("ldstr FOO\r\nldstr foo");
		frmReplace replace = Linked(doc, "foo", "bar");
		((RadioButton)Ui.Field(replace, "rdoDoc")).Checked = true;
		// Replace all opens one message box, answered with OK.
		Ui.Run(() => Ui.Click(replace, "button3"), Ui.Press("OK"));
		Assert.Equal("ldstr bar\r\nldstr bar", doc.textEdit.Text);
	}
}
