using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the program as a user would: answers its modal windows in order while an action runs,
/// and types into its editors.
/// </summary>
static class Ui
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	public static object Field(object owner, string name)
	{
		for (Type type = owner.GetType(); ; type = type.BaseType)
			if (type.GetField(name, Any) != null)
				return type.GetField(name, Any).GetValue(owner);
	}

	public static void Call(object owner, string name, params object[] args)
	{
		owner.GetType().GetMethod(name, Any).Invoke(owner, args);
	}

	/// <summary>Clicks the owner's button of that field name.</summary>
	public static void Click(object owner, string button)
	{
		((Button)Field(owner, button)).PerformClick();
	}

	/// <summary>Runs the action, answering each modal window that opens with the next answer;
	/// gives what each answered window said.</summary>
	public static List<string> Run(Action action, params Func<Form, string>[] answers)
	{
		List<string> said = new List<string>();
		HashSet<Form> seen = new HashSet<Form>();
		bool done = false;
		System.Threading.Thread watcher = new System.Threading.Thread(() =>
		{
			while (!done)
			{
				System.Threading.Thread.Sleep(50);
				foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
				{
					if (done || !form.Visible || !form.Modal || seen.Contains(form))
						continue;
					seen.Add(form);
					form.Invoke((MethodInvoker)delegate
					{
						if (said.Count < answers.Length)
						{
							try
							{
								said.Add(answers[said.Count](form));
							}
							catch (Exception e)
							{
								said.Add("failed: " + e);
								form.Close();
							}
						}
						else
						{
							said.Add("unexpected: " + form.Text + " " + form.GetType().GetField("msgbox_text", Any)?.GetValue(form));
							form.Close();
						}
					});
				}
			}
		});
		watcher.Start();
		try
		{
			action();
		}
		finally
		{
			done = true;
			watcher.Join();
		}
		Assert.True(answers.Length == said.Count, string.Join("\n", said));
		return said;
	}

	/// <summary>Answers a message box with the button of that text; gives its message.</summary>
	public static Func<Form, string> Press(string button)
	{
		return form =>
		{
			string text = (string)Field(form, "msgbox_text");
			((Button[])Field(form, "buttons")).First(b => b != null && b.Text.Replace("&", "") == button).PerformClick();
			return text;
		};
	}

	/// <summary>Answers the file dialog with a path; gives the path.</summary>
	public static Func<Form, string> Choose(FileDialog dialog, string path)
	{
		return form =>
		{
			((ComboBox)Field(dialog, "fileNameComboBox")).Text = path;
			((Button)Field(dialog, "openSaveButton")).PerformClick();
			return path;
		};
	}

	/// <summary>Closes a result window (frmCompile); gives its result line and whether it
	/// shows the success picture, then its text.</summary>
	public static string Result(Form form)
	{
		frmCompile result = (frmCompile)form;
		string text = result.lblResult.Text + "|" + result.pictBien.Visible + "|" + result.textBox1.Text;
		form.Close();
		return text;
	}

	/// <summary>Types the keys into the editor as the keyboard does; "\r" is Enter.</summary>
	public static void Type(ICSharpCode.TextEditor.TextEditorControl editor, string keys)
	{
		Control area = editor.ActiveTextAreaControl.TextArea;
		foreach (char c in keys)
			Call(area, "OnKeyPress", new KeyPressEventArgs(c));
	}

	public static void Press(ICSharpCode.TextEditor.TextEditorControl editor, Keys key)
	{
		Call(editor.ActiveTextAreaControl.TextArea, "OnKeyDown", new KeyEventArgs(key));
	}

	public static string NewFolder()
	{
		string folder = Path.Combine(Path.GetTempPath(), "ilide-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		return folder;
	}
}
