using System;
using System.Collections.Generic;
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

	[Fact]
	public void DocumentsAreTabsOfTheMainWindow()
	{
		childo first = CompletionTests.Document("");
		MainForm main = (MainForm)first.ParentForm;
		childo second = new childo();
		second.Text = "second";
		main.AddDocument(second);
		Assert.Equal(new[] { "doc", "second" }, main.dCon.TabPages.Cast<TabPage>().Select(t => t.Text));
		Assert.Same(second, main.ActiveDocument);
		((TD.SandDock.DockControl)first.Parent).Activate();
		Assert.Same(first, main.ActiveDocument);
	}

	[Fact]
	public void BreakpointItemInsertsADebuggerBreakAtTheCaret()
	{
		childo doc = CompletionTests.Document("nop\r\nret");
		doc.textEdit.ActiveTextAreaControl.TextArea.Select(5, 0);
		MenuItem breakpoint = RightClick(doc.textEdit.ActiveTextAreaControl.TextArea).Cast<MenuItem>().Single();
		Assert.Equal("Breakpoint", breakpoint.Text);
		breakpoint.PerformClick();
		Assert.Equal("nop\r\ncall void [mscorlib]System.Diagnostics.Debugger::Break ( )\r\nret", doc.textEdit.Text);
	}

	[Fact]
	public void ExplorerGroupsATypesMembersAndDisassemblesOne()
	{
		new MainForm();
		assemblyexplorer explorer = new assemblyexplorer();
		Form host = new Form();
		host.Controls.Add(explorer);
		host.Show();
		Ui.Run(() => explorer.DrawAssembly(typeof(Parser.Data).Assembly.Location));
		TreeView tree = (TreeView)Ui.Field(explorer, "treeAssemblies");
		List<TreeNode> nodes = new List<TreeNode>();
		Action<TreeNodeCollection> walk = null;
		walk = level => { foreach (TreeNode node in level) { nodes.Add(node); walk(node.Nodes); } };
		walk(tree.Nodes);
		Ui.Run(() => tree.SelectedNode = nodes.First(n => n.Text == "Data" && n.Parent.Text == "Parser"));

		ListView members = (ListView)Ui.Field(explorer, "listI");
		string[] groups = members.Groups.Cast<ListViewGroup>().Select(g => g.Header).ToArray();
		Assert.Contains("Methods", groups);
		Assert.Contains("Fields", groups);
		ListViewItem fill = members.Items.Cast<ListViewItem>().First(i => i.Text.StartsWith("Fill"));
		Assert.Equal("Methods", fill.Group.Header);
		Assert.Equal("Fields", members.Items.Cast<ListViewItem>().First(i => i.Text == "Count").Group.Header);

		fill.Selected = true;
		MenuItem disassemble = RightClick(members).Cast<MenuItem>().Single();
		Assert.Equal("Disassemble", disassemble.Text);
		Assert.True(disassemble.Enabled);
		Ui.Run(() => disassemble.PerformClick());
		string shown = ((Control)Ui.Field(IntelliSense.DisForm, "txtDis")).Text;
		Assert.Contains("Fill (string text, int32 initLine)", shown);
		Assert.DoesNotContain("CLASS MEMBERS", shown);
	}
}
