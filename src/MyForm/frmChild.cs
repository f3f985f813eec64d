/*
 * A window that edits IL source in a text editor control and ties it to an ILProject kept beside
 * it on disk. Saving writes the editor text to Path/<Text>.il and, once a project file exists,
 * writes a header line "ILIDEProj" followed by the XML-serialized project to Path/<Text>.ilproj.
 * Compile saves first, then runs ilasm.exe with switches built from the project and shows its
 * output in a frmCompile dialog. The file names come from Path and the window Text, so whoever
 * creates the window must set those and the flags before Save or Compile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.TextEditor.Gui;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using System.Xml.Serialization;
using System.Diagnostics;

namespace MyForm
{
	/// <summary>
	/// Descripción breve de frmChild.
	/// </summary>
	public class frmChild : System.Windows.Forms.Form
	{
		private System.Windows.Forms.SaveFileDialog sD;
		public ICSharpCode.TextEditor.TextEditorControl textEdit;
		

		/// <summary>
		/// When true, Save overwrites the known .il file; when false, Save goes through a save-as
		/// dialog that writes new files and opens them in a new window.
		/// </summary>
		public bool ILSaved;
		/// <summary>
		/// When true, Save rewrites the .ilproj without asking.
		/// </summary>
		public bool ProjSaved;
		/// <summary>
		/// While set, Compile refuses to run; nothing in this class clears it.
		/// </summary>
		public bool Decomp;
		public ILProject Project;
		/// <summary>
		/// Folder that holds both the .il and .ilproj files.
		/// </summary>
		public string Path;
		

		public frmChild()
		{
			//
			// Necesario para admitir el Diseñador de Windows Forms
			//
			InitializeComponent();

			// The editor is built in code after InitializeComponent, docked to fill the form.
			textEdit= new ICSharpCode.TextEditor.TextEditorControl();
			textEdit.Dock=DockStyle.Fill;
			textEdit.SetHighlighting("IL");
			this.Controls.Add(textEdit);
		}

		#region Código generado por el Diseñador de Windows Forms
		/// <summary>
		/// Método necesario para admitir el Diseñador, no se puede modificar
		/// el contenido de este método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{
            this.sD = new System.Windows.Forms.SaveFileDialog();
            // 
            // sD
            // 
            this.sD.Filter = "ILIDE# Projects (*.ilproj)|*.ilproj|All Files (*.*)|*.*";
            // 
            // frmChild
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "frmChild";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FrmChildClosing);

		}
		#endregion

		/// <summary>
		/// Example: Text "Hello", a Dll project, Debug on gives "&lt;Path&gt;\Hello.il" /nologo
		/// /dll /output="&lt;Output&gt;\Hello.dll" /debug.
		/// </summary>
		public void Compile() {
			try{
				// With no .il file under Path there is nothing to assemble, so the user is only
				// told to save.
				if(Decomp || !ILSaved) {
					MessageBox.Show("Before you could compile a decompiled project, you must save it.", "You must save the project", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}else{
					// Writes the current editor text first so ilasm assembles what is on screen.
					this.Save();
					string arguments="\""+System.IO.Path.Combine(Path, this.Text+".il")+"\" /nologo";
					if(Project.ProjectType==ProjectTypes.Dll) {
						arguments+=" /dll /output=\""+System.IO.Path.Combine(Project.Output, this.Text+".dll")+"\"";
					}else{
						arguments+=" /exe /output=\""+System.IO.Path.Combine(Project.Output, this.Text+".exe")+"\"";
					}
					if(Project.Debug) {
						arguments+=" /debug";
					}
					foreach(string fle in Project.Resources){
						arguments+=" /resource=\""+fle+"\"";
					}
					// A key container name takes '@' before it; a key file is given as it is.
					if(Project.KeyType==KeyTypes.String) {
						arguments+=" /key=@\""+Project.Key+"\"";
					}
					if(Project.KeyType==KeyTypes.File) {
						arguments+=" /key=\""+Project.Key+"\"";
					}
					
					System.Diagnostics.ProcessStartInfo info;
					// ilasm.exe is taken from the directory of the running runtime rather than
					// from the search path.
					info = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(),"ilasm.exe"), arguments);
					// Shell execute must be off for standard output to be redirected.
					info.UseShellExecute=false;
					info.RedirectStandardOutput=true;

					Process run = new Process();
					run.StartInfo=info;
					run.Start();
					// Output is read to the end before WaitForExit so a full pipe cannot stall the
					// child process.
					string stout=run.StandardOutput.ReadToEnd();
					run.WaitForExit();
					frmCompile frmc = new frmCompile();
					frmc.textBox1.Text=stout;
					// Only exit code 1 counts as failure; hiding pictBien uncovers pictMal, which
					// sits at the same spot behind it.
					if(run.ExitCode==1) {
						frmc.pictBien.Visible=false;
						frmc.lblResult.Text="Errors on compilation";
					}
					frmc.ShowDialog();
					this.BringToFront();
					this.Focus();
				}
			} catch(Exception ex) {
				MessageBox.Show(ex.Message);
			}
		}

		public void Save() {
			// Known file: overwrite the .il, then create the project file if the user agrees, or
			// rewrite it if it already exists.
			if(ILSaved) {
				try {	
					string sef = System.IO.Path.Combine(Path, this.Text+".il");
					StreamWriter fileW = new StreamWriter(sef);
					fileW.Write(textEdit.Text);
					fileW.Flush();
					fileW.Close();

					DialogResult dialog;
					if(ProjSaved==false) {
						dialog=MessageBox.Show("Do you want to create a project file?", "Save project", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if(dialog==DialogResult.Yes) {
							SaveProject();
							// ProjSaved is set only on Yes, so declining means the question is
							// asked again on the next save.
							ProjSaved=true;
						}
					}else{
						this.SaveProject();
					}
				}catch(Exception ex) {
					MessageBox.Show(ex.Message, "Error creating project", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			// Example: choosing C:\work\App.ilproj writes C:\work\App.il and opens a window titled
			// "App" with Path C:\work.
			if(ILSaved==false) {
				try {
					if(sD.ShowDialog()==DialogResult.OK) {
						FileInfo file = new FileInfo(sD.FileName);
						XmlSerializer serializer = new XmlSerializer(typeof(ILProject));
						StreamWriter sW = new StreamWriter(sD.FileName);
						// The header line precedes the XML, so any reader must skip one line
						// before deserializing.
						sW.WriteLine("ILIDEProj");
						serializer.Serialize(sW, Project);
						sW.Flush();
						sW.Close();
						string sr = file.Directory.ToString();
						string name = System.IO.Path.GetFileNameWithoutExtension(sD.FileName);
						sr = System.IO.Path.Combine(sr, name+".il");
						string sText = textEdit.Text;
						sW = new StreamWriter(sr);
						sW.Write(sText);
						sW.Flush();
						sW.Close();

						// Reads the project back, skipping the header line, through a temp file
						// that is deleted once deserialized.
						StreamReader sRead = new StreamReader(sD.FileName);
						sRead.ReadLine();
						string projtx = sRead.ReadToEnd();
						sRead.Close();
						string tmpfle = System.IO.Path.GetTempFileName();
						sW=new StreamWriter(tmpfle);
						sW.Write(projtx);
						sW.Flush();
						sW.Close();
						
						StreamReader sR = new StreamReader(tmpfle);
						serializer = new XmlSerializer(typeof(ILProject));
						ILProject ilprj = (ILProject)serializer.Deserialize(sR);
						sR.Close();
						FileInfo df = new FileInfo(tmpfle);
						df.Delete();

						sRead = new StreamReader(sr);
						string sText2 = sRead.ReadToEnd();

						// The saved document opens in a new window flagged as saved; this window
						// keeps ILSaved false.
						frmChild fc= new frmChild();
						fc.Path = file.Directory.ToString();
						fc.Project=Project;
						fc.textEdit.Document.TextContent=sText2;
						fc.MdiParent=this.MdiParent;
						fc.ILSaved=true;
						fc.ProjSaved=true;
						fc.Text=name;
						fc.Show();
						sRead.Close();
					}
				}catch(Exception ex) {
					MessageBox.Show(ex.Message, "Error creating project", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Errors are rethrown, and Save catches and shows them.
		/// </summary>
		public void SaveProject() {
			try{
				XmlSerializer serializer = new XmlSerializer(typeof(ILProject));
				string fName=System.IO.Path.Combine(Path, this.Text+".ilproj");
				StreamWriter sW = new StreamWriter(fName);
				sW.WriteLine("ILIDEProj");
				serializer.Serialize(sW, Project);
				sW.Flush();
				sW.Close();
			}catch(Exception ex) {
				throw(ex);
			}
		}

		private void FrmChildClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel keeps the window open and No closes it unsaved. Yes saves and then closes,
			// even if the save-as dialog is dismissed.
			DialogResult dr = MessageBox.Show("Do you want to save the changes on "+this.Text+"?", "Save changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if(dr==DialogResult.Cancel) {
				e.Cancel=true;
			}
			if(dr==DialogResult.Yes) {
				this.Save();
			}
		}
	}
}
