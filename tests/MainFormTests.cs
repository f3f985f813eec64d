/*
 * Tests the main window's menus, project creation, opening, saving, properties and closing by
 * driving its dialogs and message boxes through Ui. NewProject fills the File > New dialog and
 * returns the document it opens, so later tests can build projects on disk in a fresh temporary
 * folder. Modal windows are answered in the order they appear: Ui.Run fails a test when a
 * different number of windows opens than answers are given. Menu entries are reached by index, so
 * reordering the menus changes which command each test clicks.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ILIDE;
using MyFormProject;
using Xunit;

public class MainFormTests
{
	/// <summary>File > New's dialog makes a project of the kind at that index.</summary>
	public static childo NewProject(MainForm main, string folder, string name, int kind)
	{
		// The dialog is shown without being modal, so its fields can be set directly before the
		// click.
		frmNew dialog = new frmNew(main.dCon, main);
		dialog.Show();
		((TextBox)Ui.Field(dialog, "txtNombre")).Text = name;
		((TextBox)Ui.Field(dialog, "txtCarpeta")).Text = folder;
		((ListView)Ui.Field(dialog, "listView1")).Items[kind].Selected = true;
		// Creating the project opens its source in a new document, which the test then reads back
		// as the window's active document.
		Ui.Click(dialog, "button1");
		return main.ActiveDocument;
	}

	[Fact]
	public void MainWindowHasItsMenusAndAbout()
	{
		MainForm main = new MainForm();
		main.Show();
		Assert.Equal(new[] { "&File", "&Edit", "&Project", "&Tools", "&Window", "&Help" },
			main.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
		// The Help menu's first item opens a modal window; the answer reads its first control's
		// text and closes it.
		var said = Ui.Run(() => main.Menu.MenuItems[5].MenuItems[0].PerformClick(),
			f => { string t = f.Controls[0].Text; f.Close(); return t; });
		Assert.Equal("ILIDE#", said[0]);
	}

	[Fact]
	public void NewMakesAConsoleProjectAndOpensIt()
	{
		MainForm main = new MainForm();
		main.Show();
		string folder = Ui.NewFolder();
		// Kind index 1 yields a source with .entrypoint, and the tab is named after the project.
		childo doc = NewProject(main, folder, "Hello", 1);
		Assert.True(File.Exists(Path.Combine(folder, "Hello.ilproj")));
		Assert.Equal(File.ReadAllText(Path.Combine(folder, "Hello.il")), doc.textEdit.Text);
		Assert.Contains(".entrypoint", doc.textEdit.Text);
		Assert.Equal("Hello", main.dCon.ActiveDocument.Text);
	}

	[Fact]
	public void NewRefusesAnEmptyNameAndNoKind()
	{
		MainForm main = new MainForm();
		main.Show();
		frmNew dialog = new frmNew(main.dCon, main);
		dialog.Show();
		// The checks run in a fixed order: the name is refused first, then a missing kind, then
		// the folder, so each step fills in only what the previous message asked for.
		var said = Ui.Run(() => Ui.Click(dialog, "button1"), Ui.Press("OK"));
		Assert.Equal("Enter a name for the project.", said[0]);
		((TextBox)Ui.Field(dialog, "txtNombre")).Text = "X";
		((TextBox)Ui.Field(dialog, "txtCarpeta")).Text = Ui.NewFolder();
		said = Ui.Run(() => Ui.Click(dialog, "button1"), Ui.Press("OK"));
		Assert.Equal("Choose the kind of project.", said[0]);
		((ListView)Ui.Field(dialog, "listView1")).Items[1].Selected = true;
		((TextBox)Ui.Field(dialog, "txtCarpeta")).Text = "";
		said = Ui.Run(() => Ui.Click(dialog, "button1"), Ui.Press("OK"));
		Assert.Equal("The project folder could not be created.", said[0]);
		// None of the refusals opened a tab.
		Assert.Equal(0, main.dCon.TabPages.Count);
	}

	[Fact]
	public void OpenFindsTheSourceOfAProject()
	{
		// This window is never shown; it only writes Lib (kind 2) and Ext (kind 3) projects to
		// disk for the window that opens them.
		MainForm maker = new MainForm();
		string folder = Ui.NewFolder();
		NewProject(maker, folder, "Lib", 2);
		NewProject(maker, folder, "Ext", 3);
		File.WriteAllText(Path.Combine(folder, "Bare.il"), ".assembly Bare {}");
		// Lost.ilproj is a copy of Lib's project file with no Lost.il next to it, so opening it
		// has no source to load.
		File.Copy(Path.Combine(folder, "Lib.ilproj"), Path.Combine(folder, "Lost.ilproj"));

		MainForm main = new MainForm();
		main.Show();
		FileDialog open = (FileDialog)Ui.Field(main, "oD");
		foreach (string name in new[] { "Lib.ilproj", "Ext.ilproj", "Bare.il" })
		{
			Ui.Run(() => main.OpenIL(), Ui.Choose(open, Path.Combine(folder, name)));
			// A project file opens the source of the same name, .il for Lib and .ilx for Ext,
			// while Bare.il opens itself.
			string source = Path.Combine(folder, name.Replace(".ilproj", name == "Ext.ilproj" ? ".ilx" : ".il"));
			Assert.Equal(File.ReadAllText(source), main.ActiveDocument.textEdit.Text);
			Assert.Equal(Path.GetFileNameWithoutExtension(name), main.dCon.ActiveDocument.Text);
		}
		// Tab 0 holds Lib, and kind 2 gave it ProjectTypes.Dll.
		Assert.Equal(ProjectTypes.Dll, ((childo)main.dCon.TabPages[0].Controls[0]).Project.ProjectType);
		// The active document is Bare.il, opened without a project file, so its project counts as
		// unsaved.
		Assert.False(main.ActiveDocument.ProjSaved);
		// The first answer picks the file and the second closes the message, so said[1] holds the
		// message text.
		var said = Ui.Run(() => main.OpenIL(), Ui.Choose(open, Path.Combine(folder, "Lost.ilproj")), Ui.Press("OK"));
		Assert.Contains("no IL code file", said[1]);
		// The failed open added no fourth tab.
		Assert.Equal(3, main.dCon.TabPages.Count);
	}

	[Fact]
	public void SaveWritesTheSourceAndAsksForAProjectFile()
	{
		string folder = Ui.NewFolder();
		File.WriteAllText(Path.Combine(folder, "Bare.il"), ".assembly Bare {}");
		MainForm main = new MainForm();
		main.Show();
		Ui.Run(() => main.OpenIL(), Ui.Choose((FileDialog)Ui.Field(main, "oD"), Path.Combine(folder, "Bare.il")));
		main.ActiveDocument.textEdit.Text = ".assembly Changed {}";
		// File item 2 saves; Yes accepts the offer to create the missing project file.
		var said = Ui.Run(() => main.Menu.MenuItems[0].MenuItems[2].PerformClick(), Ui.Press("Yes"));
		Assert.Contains("no project file", said[0]);
		Assert.Equal(".assembly Changed {}", File.ReadAllText(Path.Combine(folder, "Bare.il")));
		// The new project file is written beside the source, named after it.
		Assert.StartsWith("ILIDEProj", File.ReadAllText(Path.Combine(folder, "Bare.ilproj")));
	}

	[Fact]
	public void SaveOfADocumentWithNoFileAsksWhereAndRenamesItsTab()
	{
		MainForm main = new MainForm();
		main.Show();
		childo doc = new childo();
		doc.Text = "decompiled";
		// The document has no file yet, so saving has to ask where to put it.
		doc.Project = new ILProject { Output = "", Resources = new string[0], Key = "" };
		main.AddDocument(doc);
		doc.textEdit.Text = ".assembly D {}";
		string target = Path.Combine(Ui.NewFolder(), "Kept.ilproj");
		// Saving asks for the project file through the sD dialog; the tab takes the chosen name
		// without its extension, and the source is written beside it as .il.
		Ui.Run(() => doc.Save(), Ui.Choose((FileDialog)Ui.Field(doc, "sD"), target));
		Assert.Equal("Kept", main.dCon.ActiveDocument.Text);
		Assert.Equal(".assembly D {}", File.ReadAllText(Path.ChangeExtension(target, ".il")));
		Assert.True(doc.ILSaved);
	}

	[Fact]
	public void PropertiesStandInTheProjectFileAfterSave()
	{
		MainForm main = new MainForm();
		main.Show();
		string folder = Ui.NewFolder();
		childo doc = NewProject(main, folder, "Props", 1);
		// Project item 1 opens a modal form; the answer fills its fields and clicks button5 while
		// the form is still open.
		Ui.Run(() => main.Menu.MenuItems[2].MenuItems[1].PerformClick(), form =>
		{
			((TextBox)Ui.Field(form, "textBox1")).Text = "out";
			((ComboBox)Ui.Field(form, "comboBox1")).Text = "Dll";
			((CheckBox)Ui.Field(form, "checkBox1")).Checked = true;
			((RadioButton)Ui.Field(form, "radioButton2")).Checked = true;
			((TextBox)Ui.Field(form, "txtKey")).Text = "MyKeys";
			((ListBox)Ui.Field(form, "listBox1")).Items.Add("logo.png");
			Ui.Click(form, "button5");
			return "";
		});
		// The project file already exists, so this save asks nothing.
		main.Menu.MenuItems[0].MenuItems[2].PerformClick();
		string project = File.ReadAllText(Path.Combine(folder, "Props.ilproj"));
		// Going by these parts, checkBox1 sets Debug and radioButton2 selects the String key type.
		foreach (string part in new[] { "<Output>out</Output>", "<ProjectType>Dll</ProjectType>", "<Debug>true</Debug>",
			"<KeyType>String</KeyType>", "<Key>MyKeys</Key>", "<string>logo.png</string>" })
			Assert.Contains(part, project);
	}

	[Fact]
	public void ClosingTheMainWindowAsksAboutEachDocument()
	{
		MainForm main = new MainForm();
		main.Show();
		string folder = Ui.NewFolder();
		NewProject(main, folder, "One", 1);
		NewProject(main, folder, "Two", 1);
		// No skips saving One and Cancel at Two stops the close, which keeps the main window
		// visible.
		var said = Ui.Run(() => main.Close(), Ui.Press("No"), Ui.Press("Cancel"));
		Assert.Equal(new[] { "Do you want to save the changes on One?", "Do you want to save the changes on Two?" }, said);
		Assert.True(main.Visible);
	}
}
