/*
 * Hosts an IL text editor for one project document. It saves the source and project files, runs
 * ilasm or an external ILX compiler and shows the result, builds a temporary debug binary for Run,
 * and opens completion lists while typing. Compile and Run both call Save first and rely on Path,
 * the control's Text (used as the base file name), Project and ILSaved, which the first save
 * through the dialog sets. Typing re-parses the text into parser and shares it through the static
 * IntelliSense.parser field.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using SBar = TD.SandBar;
using Parser;
using ILEditor;

namespace ILIDE
{
	public class childo : System.Windows.Forms.UserControl
	{
		#region Atributos
		System.Windows.Forms.SaveFileDialog sD;
		private System.ComponentModel.IContainer components;

		public TextEditorControl textEdit;
		/// <summary>
		/// True once the source has a folder and name on disk; Compile and Run refuse to work while
		/// it is false.
		/// </summary>
		public bool ILSaved;		
		/// <summary>
		/// True when a .ilproj is known to exist; while false, Save asks before writing one.
		/// </summary>
		public bool ProjSaved;
		/// <summary>
		/// Compile and Run refuse while this is set; a save through the dialog clears it.
		/// </summary>
		public bool Decomp;
		public ILProject Project;
		/// <summary>
		/// Folder holding the source and project files; every output, resource and key path is
		/// combined with it.
		/// </summary>
		public string Path;
		private System.Windows.Forms.ImageList imlist;
		/// <summary>
		/// Stays null until the first key press, which builds it from the whole text.
		/// </summary>
		public Global parser;

		private System.Resources.ResourceManager resx = 
            new System.Resources.ResourceManager("ILIDE.strings", 
            typeof(ILIDE.frmSplash).Assembly);
		private TD.SandBar.MenuBar menuBar1;
		private TD.SandBar.ContextMenuBarItem mnuContext;
		private TD.SandBar.MenuButtonItem mnuIntePoint;
		/// <summary>
		/// Set by each Run to a new folder under Output\Temp.
		/// </summary>
		public string CompilePath;
		#endregion

		#region Constructor y Destructor
		public childo()
		{
			InitializeComponent();
			textEdit = new ICSharpCode.TextEditor.TextEditorControl();
			// IntelliSense.textFont is read here, so it must be set before a childo is created.
			textEdit.Font = IntelliSense.textFont;
			textEdit.Dock = DockStyle.Fill;
			textEdit.TextEditorProperties.IndentStyle = 
				ICSharpCode.TextEditor.Document.IndentStyle.Smart;			
			this.Controls.Add(textEdit);
			textEdit.Document.TextEditorProperties.EnableFolding = true;
			textEdit.SetHighlighting("IL");
			// The handler is hooked on the inner TextArea, which receives the typed characters.
			textEdit.ActiveTextAreaControl.TextArea.KeyPress += 
				new KeyPressEventHandler(this.textEdit_KeyPress);
			// The menu bar is hidden; it is used only to attach the context menu to the editor.
			this.menuBar1.SetSandBarMenu(textEdit, this.mnuContext);			
			textEdit.ActiveTextAreaControl.Document.FormattingStrategy = 
				new ILFormattingStrategy();
			textEdit.TextEditorProperties.AutoInsertCurlyBracket = false;
			parser = null;
			mnuIntePoint.Text = resx.GetString("mnuIntePoint");
		}

		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components!=null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Código generado por el Diseñador de Windows Forms
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = 
				new System.Resources.ResourceManager(typeof(childo));
			this.sD = new System.Windows.Forms.SaveFileDialog();
			this.imlist = new System.Windows.Forms.ImageList(this.components);
			this.menuBar1 = new TD.SandBar.MenuBar();
			this.mnuContext = new TD.SandBar.ContextMenuBarItem();
			this.mnuIntePoint = new TD.SandBar.MenuButtonItem();
			this.SuspendLayout();
			// 
			// sD
			// 
			this.sD.Filter = "Proyectos de ILIDE# (*.ilproj)|*.ilproj|Todos los Archivos (*.*)|*.*";
			// 
			// imlist
			// 
			this.imlist.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imlist.ImageSize = new System.Drawing.Size(16, 16);
			this.imlist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlist.ImageStream")));
			this.imlist.TransparentColor = System.Drawing.Color.White;
			// 
			// menuBar1
			// 
			this.menuBar1.Buttons.AddRange(new TD.SandBar.ToolbarItemBase[] {
																				this.mnuContext});
			this.menuBar1.Guid = new System.Guid("996a6360-d008-4600-ba82-0d18fc7e68db");
			this.menuBar1.Location = new System.Drawing.Point(0, 0);
			this.menuBar1.Name = "menuBar1";
			this.menuBar1.Size = new System.Drawing.Size(292, 24);
			this.menuBar1.TabIndex = 0;
			this.menuBar1.Text = "menuBar1";
			this.menuBar1.Visible = false;
			// 
			// mnuContext
			// 
			this.mnuContext.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
																				   this.mnuIntePoint});
			this.mnuContext.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.mnuContext_BeforePopup);
			// 
			// mnuIntePoint
			// 
			this.mnuIntePoint.Image = ((System.Drawing.Image)(resources.GetObject("mnuIntePoint.Image")));
			this.mnuIntePoint.Text = "Punto de Interrupción";
			this.mnuIntePoint.Activate += new System.EventHandler(this.mnuIntePoint_Activate);
			// 
			// childo
			// 
			this.Controls.Add(this.menuBar1);
			this.Name = "childo";
			this.Size = new System.Drawing.Size(292, 266);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		#region Evento de Carga
		private void childo_Load(object sender, System.EventArgs e)
		{

		}
		#endregion

		#region Métodos para Procesar DataContainers

		/// <summary>
		/// Realiza la compilación de un archivo ILAsm o ILX
		/// </summary>
		public void Compile()
		{
			try
			{
				// Stops before Save is called, so a document that was never saved is not written
				// by a compile.
				if(Decomp || !ILSaved)
				{
					MessageBox.Show(resx.GetString("SaveProjectForCompile"),
						"ILIDE#",MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				// Writes the current editor text, so the compiler reads what is on screen.
				Save();
					
				// For example Path "C:\p" and Output "bin" give "C:\p\bin".
				String OutPath=System.IO.Path.Combine(this.Path,Project.Output);
				string message="";
				if (Project.ExtFiles.Length>0)
					message=resx.GetString("InitFileCopy");
				try
				{
					// Extra files are copied over any existing copies; the first failure ends the
					// whole compile and shows the copy log so far with the error.
					foreach(string File in Project.ExtFiles)
					{
						string PA=System.IO.Path.Combine(this.Path,File);
						FileInfo fi=new FileInfo(PA);
						fi.CopyTo(System.IO.Path.Combine(OutPath,fi.Name),true);
						message+="\r\n'"+fi.FullName+"' -> '"+
							System.IO.Path.Combine(OutPath,fi.Name)+"'";
					}
				}
				catch(Exception ex)
				{
					frmCompile fc=new frmCompile();
					fc.textBox1.Text=ex.Message;
					fc.pictBien.Visible=false;
					fc.lblResult.Text=message+
						"\r\n\r\n"+resx.GetString("ErrorFileCopy");
					fc.ShowDialog();
					this.BringToFront();
					this.Focus();
					
					return;
				}

				if (Project.ExtFiles.Length>0)
					message+="\r\n";
            

				if (!Project.IsILX)
				{
					// For example Path "C:\p", Text "App", an exe project with Debug set gives
					// "\"C:\p\App.il\" /nologo /exe /output=\"C:\p\bin\App.exe\" /debug".
					string res="\""+System.IO.Path.Combine
						(this.Path,this.Text+".il")+"\" /nologo";
					if (Project.ProjectType==ProjectTypes.Dll)
						res+=" /dll /output=\""+System.IO.Path.Combine
							(OutPath,this.Text+".dll")+"\"";
					else
						res+=" /exe /output=\""+System.IO.Path.Combine
							(OutPath,this.Text+".exe")+"\"";
					if (Project.Debug)
						res+=" /debug";
					foreach(string resource in Project.Resources)
						res+=" /resource:\""+System.IO.Path.Combine
							(this.Path,resource)+"\"";
					// In ilasm's /key:@ form the value names a key container instead of a file.
					if (Project.KeyType==KeyTypes.String)
						res+=" /key:@"+Project.Key;
					if (Project.KeyType==KeyTypes.File)
						res+=" /key:\""+System.IO.Path.Combine
							(this.Path,Project.Key)+"\"";
					// ilasm is taken from the directory of the runtime this program runs on.
					ProcessStartInfo psi=new ProcessStartInfo
                    (System.IO.Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(),"ilasm.exe"), res);

					psi.UseShellExecute=false;
					psi.RedirectStandardOutput=true;
					psi.WindowStyle=ProcessWindowStyle.Hidden;
					psi.CreateNoWindow=true;     

					Process p=new Process();
					p.StartInfo=psi;          
					p.Start();             
					// The output is read before the process is awaited, so a large output cannot
					// fill the pipe and keep the process from exiting.
					string result=message+p.StandardOutput.ReadToEnd();						
					p.WaitForExit();        			
					frmCompile fc=new frmCompile();
					fc.textBox1.Text=result;
					// Only exit code 1 counts as failure; any other code is reported as success.
					if (p.ExitCode==1)
					{
						fc.pictBien.Visible=false;
						fc.lblResult.Text=resx.GetString("ErrorComp");
					}
					else
					{
						fc.lblResult.Text=resx.GetString("SuccessfulComp");
					}												
					fc.ShowDialog();
					this.BringToFront();
					this.Focus();
				}
				else
				{
					try
					{
						// FileInfo throws on an empty or invalid path, such as the default "",
						// which the catch below turns into the same message.
						FileInfo tes=new FileInfo(IntelliSense.ILXComp);
						if (!IntelliSense.ILXSupport || !tes.Exists)
						{
							MessageBox.Show(resx.GetString("NoILX"),"ILIDE#", 
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
							return;
						}
					}
					catch
					{
						MessageBox.Show(resx.GetString("NoILX"),"ILIDE#", 
							MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return;
					}
					string res="";
					// Every later option starts with a space, so without --generic the argument
					// string begins with a space.
					if (IntelliSense.GenericILX)
						res+="--generic";
					if (Project.ProjectType==ProjectTypes.Dll)
						res+=" -o \""+System.IO.Path.Combine
							(OutPath,this.Text+".dll")+"\"";
					else
						res+=" -o \""+System.IO.Path.Combine
							(OutPath,this.Text+".exe")+"\"";
					if (Project.Debug)
						res+=" --debug";
					// The key value is a separate argument after the option.
					if (Project.KeyType==KeyTypes.String)
						res+=" --keyfile "+Project.Key;
					if (Project.KeyType==KeyTypes.File)
						res+=" --keyfile \""+System.IO.Path.Combine
							(this.Path,Project.Key)+"\"";
					// The source file goes last, after all options.
					res+=" \""+System.IO.Path.Combine
						(this.Path,this.Text+".ilx")+"\"";
					ProcessStartInfo psi=new ProcessStartInfo
						(IntelliSense.ILXComp,res);

					psi.UseShellExecute=false;
					psi.RedirectStandardOutput=true;
					psi.RedirectStandardError=true;
					psi.WindowStyle=ProcessWindowStyle.Hidden;
					psi.CreateNoWindow=true;     

					Process p=new Process();
					p.StartInfo=psi;          
					p.Start();             
					// Errors are read on another thread while the output is read here, so neither
					// pipe can fill and keep the compiler from exiting.
					System.Threading.Tasks.Task<string> errors=p.StandardError.ReadToEndAsync();
					string result=message
						+p.StandardOutput.ReadToEnd()+errors.Result;						
					p.WaitForExit();        			
					frmCompile fc=new frmCompile();
					fc.textBox1.Text=result;
					// This compiler is treated as failed on exit code 1 or on any output of its own
					// (the file copy notes before it aside), so warnings also mark the build as failed.
					if (p.ExitCode==1 || result.Substring(message.Length).Trim()!="")
					{
						fc.pictBien.Visible=false;
						fc.lblResult.Text=resx.GetString("ErrorComp");
					}
					else
					{
						fc.lblResult.Text=resx.GetString("SuccessfulComp");
						try
						{
							// After a successful build the ILX runtime library is copied into the
							// output folder as ilxlib.dll; if that fails, the output box is
							// replaced by a notice, copy log included.
							FileInfo dll=new FileInfo(IntelliSense.ILXLib);
							if (dll.Exists)
							{
								dll.CopyTo(System.IO.Path.Combine
									(OutPath,"ilxlib.dll"),true);
							}
							else
							{
								fc.textBox1.Text=resx.GetString("NoILXLib");
							}
						}
						catch
						{
							fc.textBox1.Text=resx.GetString("NoILXLib");
						}
					}		
					fc.ShowDialog();
					this.BringToFront();
					this.Focus();
				}
			}
			catch(Exception ex)
			{
				// Any other exception, such as one from the ilasm branch, is shown as a bare
				// message.
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Salva un archivo ILAsm, o un archivo ILIDE#
		/// </summary>
		public void Save()
		{
			// Already-saved branch: writes the source file and then the project file into the
			// existing Path, so a project file that cannot be written loses no source.
			if (this.ILSaved)
			{
				try
				{
					//Creamos el Archivo
					string Archivo=System.IO.Path.Combine(this.Path,this.Text+".il");
					// The extension becomes ".ilx" for an extended project.
					if (Project.IsILX)
						Archivo+="x";
					StreamWriter sw=new StreamWriter(Archivo);					
					sw.Write(textEdit.Text);
					sw.Flush();
					sw.Close();		

					//Se pregunta si se crea un Archivo ILIDE# cuando
					//se abrio un archivo ILAsm en vez de un ILIDE#
					if (!ProjSaved)
					{
						// The source was opened without a project file; declining still writes the
						// source above, just without a project.
						DialogResult res=MessageBox.Show(resx.GetString("CreateProject"), 
							"ILIDE#",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
						// Only Yes writes the project and marks it saved, so the question comes
						// again on the next save after No.
						if (res==DialogResult.Yes)
						{
							this.SaveProject();
							this.ProjSaved=true;
						}
					}
					else
					{
						SaveProject();
					}
				}
				catch
				{
					// A failure writing either the source or the project ends here with the same
					// message.
					MessageBox.Show(resx.GetString("ErrorCreateProject"), 
						"ILIDE#",MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}

			//En caso que no se hayan guardado
			if (!this.ILSaved)
			{
				try
				{
					// Cancelling leaves Path, the flags and the name untouched, so the document
					// stays unsaved.
					if (sD.ShowDialog()==DialogResult.OK)
					{
						// Path is set before the writes below, so it keeps the new folder even if
						// they fail.
						this.Path=new FileInfo(sD.FileName).Directory.ToString();

						//Se cambia el nombre del archivo
						MyFormProject.MainForm mf=(MyFormProject.MainForm)this.ParentForm;
						TD.SandDock.DockControl dc=mf.dCon.ActiveDocument;
						dc.Text=System.IO.Path.GetFileNameWithoutExtension(sD.FileName);

						//Guardamos el Proyecto
						FileInfo fi=new FileInfo(sD.FileName);
						XmlSerializer xs=new XmlSerializer(typeof(ILProject));
						StreamWriter sw;
						sw=new StreamWriter(sD.FileName);
						// Same header line and XML as SaveProject writes, so both writers produce
						// one format.
						sw.WriteLine("ILIDEProj");
						xs.Serialize(sw,Project);			
						sw.Flush();
						sw.Close();

						//Guardamos El Archivo
						string archivo=fi.Directory.ToString();
						string noExt=System.IO.Path.GetFileNameWithoutExtension(sD.FileName);
						// The source goes beside the project file, with the project file's name
						// and ".il".
						archivo=System.IO.Path.Combine(archivo,noExt+".il");

						string data=textEdit.Text;
						sw=new StreamWriter(archivo);					
						sw.Write(data);
						sw.Flush();
						sw.Close();		

						// The flags change only after both files are written; Text becomes the
						// base name for later saves.
						this.Text=dc.Text;
						this.ILSaved=true;
						this.ProjSaved=true;
						this.Decomp=false;
					}
				}
				catch
				{
					MessageBox.Show(resx.GetString("ErrorCreateProject"),
						"ILIDE#",MessageBoxButtons.OK, MessageBoxIcon.Stop);
				}
			}
		}

		/// <summary>
		/// Salva un Proyecto ILIDE#
		/// </summary>
		public void SaveProject()
		{
			try
			{
				XmlSerializer xs=new XmlSerializer(typeof(ILProject));
				// For example Path "C:\p" and Text "App" give "C:\p\App.ilproj".
				string Archivo=
					System.IO.Path.Combine(this.Path,this.Text+".ilproj");
				StreamWriter sw=new StreamWriter(Archivo);
				sw.WriteLine("ILIDEProj");
				xs.Serialize(sw,Project);			
				sw.Flush();
				sw.Close();
			}
			catch
			{
				// Errors are passed on, so callers such as Save show their own message.
				throw;
			}
		}		
		#endregion

		#region Métodos de Codpletion
		private void textEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (IntelliSense.noIS)
				return;

			// The declarations are read from the whole text: at the first key (the text as loaded)
			// and when a line is ended, never from a half-typed line.
			if (parser==null || e.KeyChar=='\r')
			{
				parser=new Global();
				parser.Fill(textEdit.Text,0);
			}

			//Asigna los datos del parser
			IntelliSense.parser=parser;
			
			// These characters open a completion list each time they are typed.
			if (e.KeyChar=='.' || e.KeyChar=='/' || e.KeyChar==']' || e.KeyChar==' ')
			{
				ILIDEDataProvider d=new ILIDEDataProvider(imlist);
				CompletionWindow cw=new CompletionWindow(this.textEdit,"",d);
				cw.CompletionFinished+=new CompletionWindow.CompletionFinishedHandler(completionFinished);
				cw.ShowCompletionWindow(e.KeyChar);
			}
			
			// A completion list opens only when the character before the caret is also a colon, as
			// in "::"; at the start of the document the read throws and is ignored.
			if (e.KeyChar==':')
			{
				try
				{					
					TextArea ta=textEdit.ActiveTextAreaControl.TextArea;
					IDocument doc=ta.Document;
					LineSegment LineaActual=doc.GetLineSegment(ta.Caret.Line);
					string Last=doc.GetText(ta.Caret.Offset-1,1);
					if (Last==":")
					{
						ILIDEDataProvider d=new ILIDEDataProvider(imlist);
						CompletionWindow cw=new CompletionWindow(this.textEdit,"",d);
						cw.CompletionFinished+=new CompletionWindow.CompletionFinishedHandler(completionFinished);
						cw.ShowCompletionWindow(e.KeyChar);
					}
				}
				catch
				{
					//No hace nada
				}
			}
		}

		private void completionFinished(char Typed)
		{
			// The character that ended a completion is fed back into the key handler, so a '.' or
			// space that closed one list can open the next.
			textEdit_KeyPress(textEdit,new KeyPressEventArgs(Typed));
		}
		#endregion
				
		#region Métodos para Debuggear
		
		/// <summary>
		/// Devuelve "___OK___" si se compila correctamente o un mensaje de error
		/// </summary>
		public string Run()
		{
			// A DLL cannot be run, so Run returns the "___DLL___" marker without saving or
			// building.
			if (Project.ProjectType==ProjectTypes.Dll)
			{
				MessageBox.Show(resx.GetString("RunDll"), "ILIDE#", 
					MessageBoxButtons.OK,MessageBoxIcon.Information);
				return "___DLL___";
			}

			try
			{
				// Returns "___SAVE___" before Save is called, as Compile does.
				if(Decomp || !ILSaved)
				{
					MessageBox.Show(resx.GetString("SaveProjectForCompile"),
						"ILIDE#",MessageBoxButtons.OK, MessageBoxIcon.Information);					
					return "___SAVE___";
				}
				
				//Guardar y Crear Directorio
				this.Save();
				CompilePath=System.IO.Path.Combine(this.Path,this.Project.Output);
				CompilePath=System.IO.Path.Combine(CompilePath,"Temp");
				// A new GUID folder each run, for example "C:\p\bin\Temp\<guid>", keeps each build
				// apart from earlier ones.
				CompilePath=System.IO.Path.Combine(this.CompilePath,System.Guid.NewGuid().ToString());
				DirectoryInfo di=new DirectoryInfo(CompilePath);
				if (!di.Exists)
					di.Create();

				//Realizar la Compilación
				// The source is the file Save wrote: ".ilx" for an extended project.
				string res="\""+System.IO.Path.Combine
					(this.Path,this.Text+(Project.IsILX ? ".ilx" : ".il"))+"\" /nologo";
				try
				{
					// Extra files go into the temporary folder, so the built program finds them
					// beside it; any failure returns "___NOCOPY___".
					foreach(string File in Project.ExtFiles)
					{
						string PA=System.IO.Path.Combine(this.Path,File);
						FileInfo fi=new FileInfo(PA);
						fi.CopyTo(System.IO.Path.Combine(CompilePath,fi.Name),true);
					}
				}
				catch
				{
					return "___NOCOPY___";
				}
				
				if (Project.ProjectType==ProjectTypes.Dll)
					res+=" /dll /output=\""+System.IO.Path.Combine
						(CompilePath,this.Text+".dll")+"\"";
				else
					res+=" /exe /output=\""+System.IO.Path.Combine
						(CompilePath,this.Text+".exe")+"\"";
				
				// Debug information is always requested here, whatever Project.Debug says.
				res+=" /debug";

				foreach(string resource in Project.Resources)
					res+=" /resource:\""+System.IO.Path.Combine
						(this.Path,resource)+"\"";
				if (Project.KeyType==KeyTypes.String)
					res+=" /key:@"+Project.Key;
				if (Project.KeyType==KeyTypes.File)
					res+=" /key:\""+System.IO.Path.Combine
						(this.Path,Project.Key)+"\"";
				ProcessStartInfo psi=new ProcessStartInfo
					(System.IO.Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(),"ilasm.exe"), res);

				psi.UseShellExecute=false;
				psi.RedirectStandardOutput=true;
				psi.WindowStyle=ProcessWindowStyle.Hidden;
				psi.CreateNoWindow=true;     

				Process p=new Process();
				p.StartInfo=psi;          
				p.Start();             
				string result=p.StandardOutput.ReadToEnd();						
				p.WaitForExit();        			
				// The ilasm output is returned only on exit code 1; any other code gives
				// "___OK___".
				if (p.ExitCode==1)
					return result;
				else
					return "___OK___";
			}
			catch(Exception ex)
			{
				// An exception's message is returned as if it were compiler output.
				return ex.Message;
			}
		}		
		#endregion

		#region Eventos de los Menús Contextuales
		private void mnuIntePoint_Activate(object sender, System.EventArgs e)
		{
			int Caret=this.textEdit.ActiveTextAreaControl.Caret.Offset;
			// Inserts a Debugger.Break call as IL at the caret, followed by a line break and with
			// no indentation.
			this.textEdit.Document.Insert(Caret,
                "call void [mscorlib]System.Diagnostics.Debugger::Break ( )\r\n");
			this.textEdit.Invalidate(true);
		}

		private void mnuContext_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
		{
			// The renderer is chosen again before each popup, so a change of IntelliSense.Everett
			// shows on the next opening.
			if(!IntelliSense.Everett)
				this.menuBar1.Renderer = new TD.SandBar.WhidbeyRenderer();
			else
				this.menuBar1.Renderer = new TD.SandBar.Office2002Renderer();
		}
		#endregion   
	}
}
