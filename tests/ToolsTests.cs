using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ILIDE;
using MyFormProject;
using Xunit;

public class ToolsTests
{
	/// <summary>
	/// A minimal program that prints Hi, used as the source in every test.
	/// </summary>
	const string Hello = ".assembly extern mscorlib {}\r\n.assembly Hello {}\r\n.module Hello.exe\r\n" +
		".method public static void Main() cil managed\r\n{\r\n\t.entrypoint\r\n" +
		"\tldstr \"Hi\"\r\n\tcall void [mscorlib]System.Console::WriteLine(string)\r\n\tret\r\n}\r\n";

	/// <summary>
	/// Because both saved flags are true, compiling or running this document asks nothing first.
	/// </summary>
	static childo Project(string folder, string source, ProjectTypes type)
	{
		childo doc = CompletionTests.Document(source);
		doc.Text = "Hello";
		doc.Path = folder;
		doc.Project = new ILProject { Output = "", ProjectType = type, Resources = new string[0], Key = "" };
		doc.ILSaved = true;
		doc.ProjSaved = true;
		return doc;
	}

	static string Mono(string exe)
	{
		// Standard output is redirected so the program's printed text can be compared.
		ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
		using (Process run = Process.Start(start))
		{
			string output = run.StandardOutput.ReadToEnd();
			run.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void CompileBuildsWithIlasmAndShowsItsErrors()
	{
		// A bare .il, opened as File > Open opens it, gets a project file at its first compile.
		string folder = Ui.NewFolder();
		File.WriteAllText(Path.Combine(folder, "Hello.il"), Hello);
		MainForm main = new MainForm();
		main.Show();
		Ui.Run(() => main.OpenIL(), Ui.Choose((FileDialog)Ui.Field(main, "oD"), Path.Combine(folder, "Hello.il")));
		childo doc = main.ActiveDocument;
		// Yes accepts the project file question at the first compile, and [1] is the result
		// window.
		string result = Ui.Run(() => doc.Compile(), Ui.Press("Yes"), Ui.Result)[1];
		Assert.StartsWith("Successful compilation|True|", result);
		Assert.Equal("Hi", Mono(Path.Combine(folder, "Hello.exe")).Trim());

		doc.Project.ProjectType = ProjectTypes.Dll;
		Ui.Run(() => doc.Compile(), Ui.Result);
		Assert.True(File.Exists(Path.Combine(folder, "Hello.dll")));

		// The appended ret( is a syntax error, and the reported errors name the source file.
		doc.textEdit.Text = Hello.Replace("ret", "ret ret(");
		result = Ui.Run(() => doc.Compile(), Ui.Result)[0];
		Assert.StartsWith("Errors on compilation|False|", result);
		Assert.Contains("Hello.il", result);
	}

	[Fact]
	public void RunBuildsIntoANewTempFolder()
	{
		string folder = Ui.NewFolder();
		childo doc = Project(folder, Hello, ProjectTypes.Exe);
		// Run reports ___OK___ on success and builds into doc.CompilePath.
		Assert.Equal("___OK___", doc.Run());
		Assert.Equal("Hi", Mono(Path.Combine(doc.CompilePath, "Hello.exe")).Trim());
		doc.textEdit.Text = "ret(";
		Assert.Contains("Hello.il", doc.Run());
		doc.Project.IsILX = true;
		doc.textEdit.Text = Hello;
		Assert.Equal("___OK___", doc.Run());
		doc.Project.ProjectType = ProjectTypes.Dll;
		string result = "";
		// Running a Dll shows a message, answered with OK, and returns ___DLL___.
		Ui.Run(() => result = doc.Run(), Ui.Press("OK"));
		Assert.Equal("___DLL___", result);
	}

	[Fact]
	public void CompileOfAnExtendedProjectRunsItsCompilerWithTheProjectsOptions()
	{
		string folder = Ui.NewFolder();
		childo doc = Project(folder, Hello, ProjectTypes.Exe);
		doc.Project.IsILX = true;
		doc.Project.KeyType = KeyTypes.String;
		doc.Project.Key = "MyKeys";
		File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
		doc.Project.ExtFiles = new[] { "notes.txt" };
		doc.Project.Output = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
		IntelliSense.ILXSupport = true;
		try
		{
			// A compiler that writes nothing and exits with 0 has built the project.
			IntelliSense.ILXComp = "/bin/true";
			Assert.StartsWith("Successful compilation|True|", Ui.Run(() => doc.Compile(), Ui.Result)[0]);
			// echo prints its arguments, so the result window shows the command line: output path,
			// key option and source file, in that order.
			IntelliSense.ILXComp = "/bin/echo";
			Assert.Contains("-o " + Path.Combine(folder, "out", "Hello.exe") + " --keyfile MyKeys " + Path.Combine(folder, "Hello.ilx"),
				Ui.Run(() => doc.Compile(), Ui.Result)[0]);
		}
		finally
		{
			IntelliSense.ILXSupport = false;
			IntelliSense.ILXComp = "";
		}
	}

	[Fact]
	public void CompileOfAWindowNeverSavedAsksForASave()
	{
		// The window has no file, so Compile asks for a save instead of building.
		MyForm.frmChild child = new MyForm.frmChild { Project = new ILProject() };
		Assert.Contains("you must save it", Ui.Run(() => child.Compile(), Ui.Press("OK"))[0]);
	}

	[Fact]
	public void DecompileOpensTheDisassemblyAndVerificationJudgesTheFile()
	{
		string folder = Ui.NewFolder();
		childo source = Project(folder, Hello, ProjectTypes.Exe);
		Ui.Run(() => source.Compile(), Ui.Result);
		string exe = Path.Combine(folder, "Hello.exe");
		MainForm main = (MainForm)source.ParentForm;
		MenuItem tools = main.Menu.MenuItems[3];
		// The popup handler is called directly so the Tools items get their enabled state without
		// opening the menu.
		Ui.Call(main, "MenuItem16Popup", tools, EventArgs.Empty);
		Assert.True(tools.MenuItems.Cast<MenuItem>().All(item => item.Enabled));

		FileDialog files = (FileDialog)Ui.Field(main, "dcD");
		Ui.Run(() => tools.MenuItems[0].PerformClick(), Ui.Choose(files, exe));
		Assert.Equal("Hello", main.dCon.ActiveDocument.Text);
		Assert.Contains("Main ()", main.ActiveDocument.textEdit.Text);
		Assert.Contains("ldstr \"Hi\"", main.ActiveDocument.textEdit.Text);

		// Tools item 2 verifies the chosen file, and [1] is the result window after the dialog.
		string good = Ui.Run(() => tools.MenuItems[2].PerformClick(), Ui.Choose(files, exe), Ui.Result)[1];
		Assert.StartsWith("Correct PE executable|True|", good);
		File.WriteAllText(Path.Combine(folder, "Not.exe"), "not an assembly");
		// A text file with an .exe name fails verification.
		string bad = Ui.Run(() => tools.MenuItems[2].PerformClick(), Ui.Choose(files, Path.Combine(folder, "Not.exe")), Ui.Result)[1];
		Assert.StartsWith("There are errors on the PE executable|False|", bad);
	}
}
