/*
 * Checks the main window's tabbed documents, the editor's right-click Breakpoint item and the
 * assembly explorer. RightClick raises the menu's Popup as a right-click would, so popup handlers
 * run before the items are read. Explorer hosts an explorer on a window of its own, loaded with
 * the assembly of a given type. The explorer facts read its private controls by name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Assemblier;
using ILIDE;
using MyFormProject;
using Xunit;

public class DocumentTests
{
	/// <summary>Pops the control's right-click menu up as a right-click does; gives its items.</summary>
	static Menu.MenuItemCollection RightClick(Control control)
	{
		Ui.Call(control.ContextMenu, "OnPopup", EventArgs.Empty);
		return control.ContextMenu.MenuItems;
	}

	/// <summary>An assembly explorer on a window of its own, showing the assembly of that type.</summary>
	static assemblyexplorer Explorer(Type shown)
	{
		new MainForm();
		assemblyexplorer explorer = new assemblyexplorer();
		Form host = new Form();
		host.Controls.Add(explorer);
		host.Show();
		Ui.Run(() => explorer.DrawAssembly(shown.Assembly.Location));
		return explorer;
	}

	/// <summary>The node of a type: assembly, module, namespace, type (Parser.Data unless named).</summary>
	static TreeNode TypeNode(TreeView tree, string space = "Parser", string type = "Data")
	{
		// The module is taken as the last child of the assembly node, because that node also holds
		// {Resources}, as the last fact shows.
		TreeNode module = tree.Nodes[0].Nodes.Cast<TreeNode>().Last();
		TreeNode parser = module.Nodes.Cast<TreeNode>().First(n => n.Text == space);
		return parser.Nodes.Cast<TreeNode>().First(n => n.Text.StartsWith(type));
	}

	[Fact]
	public void DocumentsAreTabsOfTheMainWindow()
	{
		childo first = CompletionTests.Document("");
		MainForm main = (MainForm)first.ParentForm;
		childo second = new childo();
		second.Text = "second";
		main.AddDocument(second);
		// Tabs keep the order in which documents were added, and the newest one is active.
		Assert.Equal(new[] { "doc", "second" }, main.dCon.TabPages.Cast<TabPage>().Select(t => t.Text));
		Assert.Same(second, main.ActiveDocument);
		((TD.SandDock.DockControl)first.Parent).Activate();
		// Activating the first document's tab page makes it the active document again.
		Assert.Same(first, main.ActiveDocument);
	}

	[Fact]
	public void BreakpointItemInsertsADebuggerBreakAtTheCaret()
	{
		childo doc = CompletionTests.Document("nop\r\nret");
		// Offset 5 is just past "nop\r\n", at the start of the second line, so the call becomes a
		// line of its own before ret.
		doc.textEdit.ActiveTextAreaControl.TextArea.Select(5, 0);
		MenuItem breakpoint = RightClick(doc.textEdit.ActiveTextAreaControl.TextArea).Cast<MenuItem>().Single();
		Assert.Equal("Breakpoint", breakpoint.Text);
		breakpoint.PerformClick();
		Assert.Equal("nop\r\ncall void [mscorlib]System.Diagnostics.Debugger::Break ( )\r\nret", doc.textEdit.Text);
	}

	[Fact]
	public void ExplorerGroupsATypesMembersAndDisassemblesOne()
	{
		assemblyexplorer explorer = Explorer(typeof(Parser.Data));
		TreeView tree = (TreeView)Ui.Field(explorer, "treeAssemblies");
		Ui.Run(() => tree.SelectedNode = TypeNode(tree));

		ListView members = (ListView)Ui.Field(explorer, "listI");
		string[] groups = members.Groups.Cast<ListViewGroup>().Select(g => g.Header).ToArray();
		Assert.Contains("Methods", groups);
		Assert.Contains("Fields", groups);
		ListViewItem fill = members.Items.Cast<ListViewItem>().First(i => i.Text.StartsWith("Fill"));
		Assert.Equal("Methods", fill.Group.Header);
		Assert.Equal("Fields", members.Items.Cast<ListViewItem>().First(i => i.Text == "Count").Group.Header);

		// Selecting an item puts the bare name in lblOne and the signature in lblTwo: return type,
		// name, then parameter types in parentheses, parted by spaces and commas.
		fill.Selected = true;
		Assert.Equal("Fill", ((Control)Ui.Field(explorer, "lblOne")).Text);
		Assert.Equal("void Fill ( string , int32  )", ((Control)Ui.Field(explorer, "lblTwo")).Text.Trim());
		MenuItem disassemble = RightClick(members).Cast<MenuItem>().Single();
		Assert.Equal("Disassemble", disassemble.Text);
		Assert.True(disassemble.Enabled);
		Ui.Run(() => disassemble.PerformClick());
		// For a single member the disassembly, shown in the shared DisForm's txtDis, carries the
		// parameter names and no CLASS MEMBERS section.
		string shown = ((Control)Ui.Field(IntelliSense.DisForm, "txtDis")).Text;
		Assert.Contains("Fill (string text, int32 initLine)", shown);
		Assert.DoesNotContain("CLASS MEMBERS", shown);
	}

	[Fact]
	public void ExplorerListsTheMembersOfAGenericType()
	{
		assemblyexplorer explorer = Explorer(typeof(Generic.Box<>));
		TreeView tree = (TreeView)Ui.Field(explorer, "treeAssemblies");
		Ui.Run(() => tree.SelectedNode = TypeNode(tree, "Generic", "Box"));
		ListView members = (ListView)Ui.Field(explorer, "listI");
		members.Items.Cast<ListViewItem>().First(i => i.Text == "Take").Selected = true;
		// IL writes the class's type parameter as !T and the method's as !!U; T[] shows as !T[ ].
		Assert.Equal("!T[ ] Take ( !!U , !T[ ]  )", ((Control)Ui.Field(explorer, "lblTwo")).Text.Trim());
		members.Items.Cast<ListViewItem>().First(i => i.Text == "Item").Selected = true;
		Assert.Equal("!T Item", ((Control)Ui.Field(explorer, "lblTwo")).Text.Trim());
	}

	[Fact]
	public void ExplorerTreeDisassemblesTheAssemblyAndATypeAndSavesAResource()
	{
		assemblyexplorer explorer = Explorer(typeof(Parser.Data));
		TreeView tree = (TreeView)Ui.Field(explorer, "treeAssemblies");
		Control shown = (Control)Ui.Field(IntelliSense.DisForm, "txtDis");

		// The root node is the assembly, and its disassembly holds the manifest without any class.
		tree.SelectedNode = tree.Nodes[0];
		MenuItem item = RightClick(tree).Cast<MenuItem>().Single();
		Assert.Equal("Disassemble", item.Text);
		item.PerformClick();
		Assert.Contains(".assembly 'ILIDE'", shown.Text);
		Assert.DoesNotContain(".class", shown.Text);

		tree.SelectedNode = TypeNode(tree);
		// Only the popup is raised again: the same MenuItem object is reused and its text follows
		// the selected node, so item is clicked without being fetched afresh.
		RightClick(tree);
		item.PerformClick();
		Assert.StartsWith("  .class public auto ansi beforefieldinit Data", shown.Text);
		Assert.Equal("Disassembled [ILIDE.exe]Parser.Data", IntelliSense.DisForm.Text);

		tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "{Resources}").Nodes.Cast<TreeNode>().First(n => n.Text == "ILIDE.strings.resources");
		RightClick(tree);
		Assert.Equal("Save resource...", item.Text);
		string saved = System.IO.Path.Combine(Ui.NewFolder(), "strings.resources");
		Ui.Run(() => item.PerformClick(), Ui.Choose((FileDialog)Ui.Field(explorer, "sD"), saved));
		System.IO.MemoryStream expected = new System.IO.MemoryStream();
		typeof(Parser.Data).Assembly.GetManifestResourceStream("ILIDE.strings.resources").CopyTo(expected);
		Assert.Equal(expected.ToArray(), System.IO.File.ReadAllBytes(saved));

		// With no SDK registered, a double-click on a type disassembles nothing, as its menu item
		// is disabled then.
		Microsoft.Win32.RegistryKey framework = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\.NETFramework", true);
		// The value name follows the running runtime's major and minor version, for example
		// sdkInstallRootv4.0 under a 4.0 runtime.
		string sdk = "sdkInstallRootv" + Environment.Version.Major + "." + Environment.Version.Minor;
		object root = framework.GetValue(sdk);
		// The value is put back in finally even when an assert fails, so the registry is left as
		// it was.
		framework.DeleteValue(sdk);
		try
		{
			tree.SelectedNode = TypeNode(tree);
			Ui.Call(explorer, "treeAssemblies_DoubleClick", tree, EventArgs.Empty);
			// The title still names the earlier disassembly, which shows that the double-click
			// opened nothing new.
			Assert.Equal("Disassembled [ILIDE.exe]Parser.Data", IntelliSense.DisForm.Text);
		}
		finally
		{
			framework.SetValue(sdk, root);
		}

		explorer.Clear();
		Assert.Empty(tree.Nodes);
	}
}

namespace Generic
{
	/// <summary>
	/// Declared for the generic-type fact: one type parameter on the class, one on its method, and
	/// a field of the class's parameter type.
	/// </summary>
	public class Box<T>
	{
		public T Item;
		public T[] Take<U>(U key, T[] items) { return items; }
	}
}
