using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ILIDE;

namespace MyFormProject
{
	/// <summary>
	/// Descripción breve de Form1.
	/// </summary>
	public class frmNew : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listView1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtNombre;
		private System.Windows.Forms.FolderBrowserDialog fbD;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnKeySource;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.ImageList imageList1;
	
		/// <summary>
		/// Variable del diseñador requerida.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TextBox txtCarpeta;
		/// <summary>
		/// vincul is the document container that new editor tabs are added to. Its Parent must be
		/// the MainForm, because several casts here rely on that.
		/// </summary>
		public TD.SandDock.DocumentContainer vincul;
		public MyFormProject.MainForm frmm;
		
		System.Resources.ResourceManager resx = new System.Resources.ResourceManager ("ILIDE.strings", typeof(ILIDE.frmSplash).Assembly);

		/// <summary>
		/// dc and m are stored here but not checked. Creating a project and loading the form both
		/// dereference them.
		/// </summary>
		public frmNew(TD.SandDock.DocumentContainer dc,MainForm m)
		{
			//
			// Necesario para admitir el Diseñador de Windows Forms
			//
			InitializeComponent();
			vincul=dc;
			frmm=m;
			
			this.Text = resx.GetString ("NewProject"); //"Nuevo Proyecto";
			label1.Text = resx.GetString ("ProjectName"); //"Nombre del Proyecto";
			label2.Text = resx.GetString ("ProjectFolder"); //"Carpeta del Proyecto";
			button1.Text = resx.GetString("OK"); //"Aceptar";
			button4.Text = resx.GetString("Cancel"); //"Cancelar";
			// The items are relabelled by position. The order Windows, Console, Library, ILX must
			// match the indices 0 to 3 tested in button1_Click.
			listView1.Items[0].Text = resx.GetString("WinApp");
			listView1.Items[1].Text = resx.GetString("ConsoleApp");
			listView1.Items[2].Text = resx.GetString("Library");
			listView1.Items[3].Text = resx.GetString("ILXProject");
	}

		/// <summary>
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns imageList1, so disposing it also frees the image list.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Código generado por el Diseñador de Windows Forms
		/// <summary>
		/// Método necesario para admitir el Diseñador, no se puede modificar
		/// el contenido del método con el editor de código.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Aplicación de Windows"}, 0, System.Drawing.Color.Empty, System.Drawing.Color.Empty, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0))));
			System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Aplicación de Consola"}, 2, System.Drawing.Color.Empty, System.Drawing.Color.Empty, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0))));
			System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Librería"}, 1, System.Drawing.Color.Empty, System.Drawing.Color.Empty, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0))));
			System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] {
																													  "Proyecto ILX"}, 3, System.Drawing.Color.Empty, System.Drawing.Color.Empty, new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0))));
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmNew));
			this.listView1 = new System.Windows.Forms.ListView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.txtNombre = new System.Windows.Forms.TextBox();
			this.fbD = new System.Windows.Forms.FolderBrowserDialog();
			this.label2 = new System.Windows.Forms.Label();
			this.txtCarpeta = new System.Windows.Forms.TextBox();
			this.btnKeySource = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listView1.HideSelection = false;
			listViewItem1.StateImageIndex = 0;
			listViewItem2.Checked = true;
			listViewItem2.StateImageIndex = 2;
			listViewItem3.StateImageIndex = 0;
			this.listView1.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																					  listViewItem1,
																					  listViewItem2,
																					  listViewItem3,
																					  listViewItem4});
			this.listView1.LargeImageList = this.imageList1;
			this.listView1.Location = new System.Drawing.Point(4, 4);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(396, 152);
			this.listView1.TabIndex = 0;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(4, 160);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(128, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "Nombre del Proyecto:";
			// 
			// txtNombre
			// 
			this.txtNombre.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.txtNombre.Location = new System.Drawing.Point(132, 160);
			this.txtNombre.Name = "txtNombre";
			this.txtNombre.Size = new System.Drawing.Size(268, 21);
			this.txtNombre.TabIndex = 2;
			this.txtNombre.Text = "";
			// 
			// fbD
			// 
			this.fbD.Description = "Seleccione la carpeta para el proyecto";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(4, 184);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(128, 20);
			this.label2.TabIndex = 3;
			this.label2.Text = "Carpeta del Proyecto:";
			// 
			// txtCarpeta
			// 
			this.txtCarpeta.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.txtCarpeta.Location = new System.Drawing.Point(132, 184);
			this.txtCarpeta.Name = "txtCarpeta";
			this.txtCarpeta.Size = new System.Drawing.Size(240, 21);
			this.txtCarpeta.TabIndex = 4;
			this.txtCarpeta.Text = "";
			// 
			// btnKeySource
			// 
			this.btnKeySource.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.btnKeySource.Location = new System.Drawing.Point(376, 184);
			this.btnKeySource.Name = "btnKeySource";
			this.btnKeySource.Size = new System.Drawing.Size(24, 21);
			this.btnKeySource.TabIndex = 6;
			this.btnKeySource.Text = "...";
			this.btnKeySource.Click += new System.EventHandler(this.btnKeySource_Click);
			// 
			// button4
			// 
			this.button4.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.button4.Location = new System.Drawing.Point(248, 212);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(152, 24);
			this.button4.TabIndex = 13;
			this.button4.Text = "&Cancelar";
			this.button4.Click += new System.EventHandler(this.button4_Click);
			// 
			// button1
			// 
			this.button1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(0)));
			this.button1.Location = new System.Drawing.Point(92, 212);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(152, 24);
			this.button1.TabIndex = 14;
			this.button1.Text = "&Aceptar";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// frmNew
			// 
			this.AcceptButton = this.button1;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.button4;
			this.ClientSize = new System.Drawing.Size(404, 244);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.btnKeySource);
			this.Controls.Add(this.txtCarpeta);
			this.Controls.Add(this.txtNombre);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.listView1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmNew";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Nuevo Proyecto";
			this.Load += new System.EventHandler(this.frmNew_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
			// A blank or whitespace-only name is rejected before any folder or file is touched.
			if(txtNombre.Text.Trim()=="")
			{
				MessageBox.Show(resx.GetString ("SelectName"),"ILIDE#",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			// An empty folder text would make the DirectoryInfo constructor throw, so it is refused
			// as a folder that cannot be created.
			if(txtCarpeta.Text.Trim()=="")
			{
				MessageBox.Show(resx.GetString ("BadFolder"),"ILIDE#",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
			System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(txtCarpeta.Text);
			if(!info.Exists)
			{
				// A missing folder is created on the spot, including any missing parents.
				info.Create();
				// DirectoryInfo caches its state when first queried, so a fresh instance is needed
				// for Exists to show the folder just created.
				info = new System.IO.DirectoryInfo(txtCarpeta.Text);
			}
			if(info.Exists)
			{
				// SelectedIndices[0] throws ArgumentOutOfRangeException when no project type is
				// selected. This try block serves only as that check, and the index it reads is
				// not used.
				try
				{
					//Trae el indice seleccionado
					int index = listView1.SelectedIndices[0];
				}
				catch(ArgumentOutOfRangeException ex)
				{
					MessageBox.Show(resx.GetString ("SelectType"),"ILIDE#",MessageBoxButtons.OK,MessageBoxIcon.Error);
					ex.Message.ToString();
					return;
				}
				//Ruta del archivo .ilproj
				string PathIl = System.IO.Path.Combine(txtCarpeta.Text,txtNombre.Text + ".ilproj");
				System.IO.FileInfo info2 = new System.IO.FileInfo(PathIl);
				// Choosing Yes overwrites the existing .ilproj and its source file with fresh
				// starter content.
				if(info2.Exists)
				{
					DialogResult re = MessageBox.Show(resx.GetString ("AlreadyProject"),"ILIDE#",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
					if(re== DialogResult.No)
					{
						return;
					}
				}
				//Crea ejecutable:
				if(listView1.SelectedIndices[0]==0)
				{
					// Each index runs exactly one creator. Index 0 builds the windowed app, whose
					// project type is still Exe.
					CreateWin();
				}
				//Crea Consola
				if(listView1.SelectedIndices[0]==1)
				{
					CreateExe();
				}
				//Crea Librería
				if(listView1.SelectedIndices[0]==2)
				{
					CreateDll();
				}
				//Crea Proyecto ILX
				if(listView1.SelectedIndices[0]==3)
				{
					CreateILX();
				}
			}
			else
			{
				// Reached only if the folder still does not exist after Create.
				MessageBox.Show(resx.GetString ("BadFolder"),"ILIDE#",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}

		public void CreateExe()
		{
			try
			{
					//Ruta del archivo .ilproj
				string PathIl = System.IO.Path.Combine(txtCarpeta.Text,txtNombre.Text + ".ilproj");
				ILProject miProject = new ILProject();
				System.IO.FileInfo info2 = new System.IO.FileInfo(PathIl);
				//Crea la estructura del archivo de proyecto
				miProject.Output="";
				miProject.ProjectType=ProjectTypes.Exe;
				miProject.Debug=false;
				miProject.Resources=new string[]{};
				miProject.ExtFiles=new string[]{};
				miProject.KeyType=KeyTypes.None;
				miProject.Key="";
				miProject.IsILX=false;
				
				//Serializa la estructura del archivo de proyecto
				System.Xml.Serialization.XmlSerializer serializador = new System.Xml.Serialization.XmlSerializer(typeof(ILProject));
				
				//Escribe el archivo de proyecto desde la serialización
				System.IO.StreamWriter writer = new System.IO.StreamWriter(PathIl);
				// The project file starts with a plain "ILIDEProj" marker line ahead of the XML.
				// Whatever reads the .ilproj back has to skip this first line before
				// deserializing, as the read-back further down does.
				writer.WriteLine("ILIDEProj");
				serializador.Serialize(writer,miProject);
				writer.Flush();
				writer.Close();

				//Carga el framework base
				System.Reflection.Assembly system = System.Reflection.Assembly.LoadWithPartialName ("System");
				// The reference is built from whatever System assembly this process resolves, so
				// the generated source targets the same framework the IDE runs on.
				string lineaSystemAssembly = system.FullName; //Datos del Framework Base

				//Parsea la línea de datos
				string[] lineaSystem = lineaSystemAssembly.Split(',');
				string sVersion="";
				string sPublicKeyToken="";
				foreach(string cadena in lineaSystem)
				{
					//Obtiene la versión
					if(cadena.IndexOf("Version=")>-1)
					{
						sVersion = cadena.Substring(cadena.IndexOf("Version=")+8).Trim().Replace(".",":");
					}
					//Obtiene el token público
					if(cadena.IndexOf("PublicKeyToken=")>-1)
					{
						// "PublicKeyToken=" is 15 characters, so this keeps only the token's hex
						// digits.
						sPublicKeyToken = cadena.Substring(cadena.IndexOf("PublicKeyToken=")+15).Trim();
					}
				}

				//Convierte la key Token a hexadecimal
				string sPublicKeyTokenHEX = "(";
				int factor=1;
				// Splits the token into byte pairs for the ilasm byte-list syntax. factor flips
				// between 1 and -1, so a space follows every second character. For example,
				// "ab12cd" becomes "(AB 12 CD )", with the closing parenthesis added after the
				// loop.
				foreach(char dato in sPublicKeyToken)
				{
					sPublicKeyTokenHEX += dato.ToString().ToUpper();
					if(factor==-1)
					{
						sPublicKeyTokenHEX+=" ";
					}
					factor=factor*-1;
				}
				sPublicKeyTokenHEX+=")";

				//Crea el contenido del código IL a escribir
				string ilCode = 
					@".assembly extern System
{
	.publickeytoken = "+sPublicKeyTokenHEX+@"
	.ver "+sVersion
					+@"
}";
				// The source file is written next to the .ilproj and is named after the project,
				// with the .ilproj extension removed.
				string PathResult = info2.Directory.ToString();
				string AssemblyName = System.IO.Path.GetFileNameWithoutExtension(PathIl);
				PathResult = System.IO.Path.Combine(PathResult,AssemblyName+".il");
				//Construye la estructura del archivo IL a escribir
			
				ilCode = 
					@".assembly extern mscorlib{}
"+ilCode+"\r\n\r\n"+
@".assembly '" + AssemblyName + @"'
{
	.ver 1:0:0:0
}
.module '" + AssemblyName + @".exe'

.subsystem 0x00000003

.method public static void Main() cil managed
{
	.entrypoint
	
}";
				writer = new System.IO.StreamWriter(PathResult);
				writer.Write(ilCode);
				writer.Flush();
				writer.Close();

				//Permite leer el archivo fuente
				System.IO.StreamReader reader = new System.IO.StreamReader(PathIl);
				//Salta los ID
				reader.ReadLine();
				//Lee el archivo fuente
				
				string sVes = reader.ReadToEnd();
				
				//Crea un archivo temporal para eliminar el problema de ReadLine()
				string PathTemporal = System.IO.Path.GetTempFileName(); 
				//Permite escribir en el temporal
				writer = new System.IO.StreamWriter(PathTemporal);
				//Escribe el temporal
				writer.Write(sVes);
				// The XML part, without the marker line, is copied to a temp file so the
				// serializer reads a stream that starts at the XML declaration. This read-back
				// also shows that the file just written deserializes before the editor tab opens.
				// Any failure lands in the catch below.
				writer.Flush();
				writer.Close();

				//Lee el code desde el contenido en el archivo temporal
				System.IO.StreamReader reader2 = new System.IO.StreamReader(PathTemporal);
				//Deserializa el archivo temporal
				ILProject miProject2 = new ILProject();
				//Solo para sacar parámetros
				miProject2 = (ILProject)serializador.Deserialize(reader2);
				//Cierra la secuencia
				reader2.Close();
				//Elimina el archivo temporal
				System.IO.FileInfo f = new System.IO.FileInfo(PathTemporal);
				// The temp file is removed only after reader2 is closed, because deleting it while
				// still open would fail.
				f.Delete();

				System.IO.StreamReader reader3 = new System.IO.StreamReader(PathResult);
				string Content = reader3.ReadToEnd();
				//Formulario que contendrá todo
				childo child = new childo();
				child.Path = info2.Directory.ToString();
				child.Project = miProject;
				child.textEdit.Document.TextContent = Content;
				// Both flags are set because the files were just written to disk, so the new tab
				// does not start out marked as modified.
				child.ILSaved = true;
				child.ProjSaved=true;
				child.Text = AssemblyName;
				TD.SandDock.DockControl c = new TD.SandDock.DockControl(child,AssemblyName);
				//Coloca el icono correspondiente
				c.TabImage = frmm.ig2.Images[7];
				this.vincul.AddDocument(c);
				c.Text = AssemblyName;
				c.Activate();
				//Cierra las pilas
				reader.Close();
				reader3.Close();
				//Cierra este cuadro de diálogo
				this.Close();
				//Guarda los habituales
				((MainForm)this.vincul.Parent).WhereCreate = txtCarpeta.Text;
				// The child is saved after the dialog has closed. It works from its own Path and
				// Project, not from this form's controls.
				child.Save();

			}
			catch(Exception ex1)
			{
				//Mensaje de error
				MessageBox.Show(ex1.Message,"ILIDE# - Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				// Any failure is reported in a message box and stops creation. Files written
				// before the failure stay on disk, and the dialog stays open.
				return;
			}
		}

		public void CreateWin()
		{
			try
			{
				//Ruta del archivo .ilproj
				string PathIl = System.IO.Path.Combine(txtCarpeta.Text,txtNombre.Text + ".ilproj");
				ILProject miProject = new ILProject();
				System.IO.FileInfo info2 = new System.IO.FileInfo(PathIl);
				//Carga la estructura del archivo de proyecto
				miProject.Output="";
				miProject.ProjectType=ProjectTypes.Exe;
				miProject.Debug=false;
				miProject.Resources=new string[]{};
				miProject.ExtFiles=new string[]{};
				miProject.KeyType=KeyTypes.None;
				miProject.Key="";
				miProject.IsILX=false;
				//Crea el serializador del archivo .ilproj
				System.Xml.Serialization.XmlSerializer serializador = new System.Xml.Serialization.XmlSerializer(typeof(ILProject));
				
				
				//Escribe la serialización de la estructura
				System.IO.StreamWriter writer = new System.IO.StreamWriter(PathIl);
				writer.WriteLine("ILIDEProj");
				serializador.Serialize(writer,miProject);
				writer.Flush();
				writer.Close();

				//Crea las referencias necesarias a Ensamblados de .NET Framework
				string sNameAss ="";
				// A windowed app needs extern references to all three assemblies, since the
				// template calls into System.Windows.Forms. Each one gets its version and token
				// from the running framework.
				string[] sNombres = {"System","System.Drawing","System.Windows.Forms"};
				foreach(string sNombre in sNombres)
				{
					
					System.Reflection.Assembly system = System.Reflection.Assembly.LoadWithPartialName (sNombre);
					string lineaSystemAssembly = system.FullName; //Datos del Framework Base
					//Parsea la línea de datos
					string[] lineaSystem = lineaSystemAssembly.Split(',');
					string sVersion="";
					string sPublicKeyToken="";
					foreach(string cadena in lineaSystem)
					{
						//Obtiene la versión
						if(cadena.IndexOf("Version=")>-1)
						{
							sVersion = cadena.Substring(cadena.IndexOf("Version=")+8).Trim().Replace(".",":");
						}
						//Obtiene el token público
						if(cadena.IndexOf("PublicKeyToken=")>-1)
						{
							sPublicKeyToken = cadena.Substring(cadena.IndexOf("PublicKeyToken=")+15).Trim();
						}
					}
					//Convierte la key Token a hexadecimal
					string sPublicKeyTokenHEX = "(";
					int factor=1;
					foreach(char dato in sPublicKeyToken)
					{
						sPublicKeyTokenHEX += dato.ToString().ToUpper();
						if(factor==-1)
						{
							sPublicKeyTokenHEX+=" ";
						}
						factor=factor*-1;
					}
					sPublicKeyTokenHEX+=")";

					
					//Crea el contenido del código IL a escribir
					string ilCode = 
						@".assembly extern "+sNombre+@"
{
	.publickeytoken = "+sPublicKeyTokenHEX+@"
	.ver "+sVersion
						+@"
}
";
					// The extern blocks are collected here so they can be placed together after
					// the mscorlib reference.
					sNameAss+=ilCode;
						
				}

				string PathResult = info2.Directory.ToString();
				string AssemblyName = System.IO.Path.GetFileNameWithoutExtension(PathIl);
				PathResult = System.IO.Path.Combine(PathResult,AssemblyName+".il");


				// The project name is used unchanged as both the namespace and the class name, so
				// it must be a valid IL identifier or ilasm will reject the source. The
				// constructor call in Main is built as Name.Name::.ctor to match.
				string ilSource = 
					@".assembly extern mscorlib{}
"+sNameAss+
@"
.assembly '"+AssemblyName+@"'
{
	.ver 1:0:0:0
}
.module '"+AssemblyName+@".exe'
.subsystem 0x00000002

.namespace "+txtNombre.Text+@"
{
	.class public auto ansi beforefieldinit "+txtNombre.Text+@" extends [System.Windows.Forms]System.Windows.Forms.Form
	{
		.method public static void Main( string[] args ) cil managed
		{
			.entrypoint
			.maxstack 1
			newobj instance void "+txtNombre.Text+"."+txtNombre.Text+@"::.ctor( )
			call void [System.Windows.Forms]System.Windows.Forms.Application::Run( class [System.Windows.Forms]System.Windows.Forms.Form )
			ret
		}
		.method public hidebysig rtspecialname specialname instance void .ctor( ) cil managed
		{
			ldarg.0
			call instance void [System.Windows.Forms]System.Windows.Forms.Form::.ctor( )
			ret
		}
		.method public hidebysig virtual instance void OnLoad( class [mscorlib]System.EventArgs ) cil managed
		{
			ldarg.0
			ldc.i4 500 //"+txtNombre.Text+@"::Width
			callvirt void [System.Windows.Forms]System.Windows.Forms.Form::set_Width( int32 )
			ldarg.0
			ldc.i4 400 //"+txtNombre.Text+@"::Height
			callvirt void [System.Windows.Forms]System.Windows.Forms.Form::set_Height( int32 )
			ldarg.0
			ldstr """+txtNombre.Text+@"::Text""
			callvirt void [System.Windows.Forms]System.Windows.Forms.Form::set_Text( string )
			ret
		}
	}
}";

				//Crea el archivo IL
				writer = new System.IO.StreamWriter(PathResult);
				writer.Write(ilSource);
				writer.Flush();
				writer.Close();

				//Permite leer el archivo fuente del proyecto
				System.IO.StreamReader reader = new System.IO.StreamReader(PathIl);
				//Salta los ID
				reader.ReadLine();
				//Lee el archivo fuente
				
				string sVes = reader.ReadToEnd();
				
				//Crea el archivo temporal para eliminar el problema de ReadLine()
				string PathTemporal = System.IO.Path.GetTempFileName(); 
				//Crea la secuencia de escritura
				writer = new System.IO.StreamWriter(PathTemporal);
				//Escribe el archivo temporal
				writer.Write(sVes);
				writer.Flush();
				writer.Close();

				//Lee el archivo temporal
				System.IO.StreamReader reader2 = new System.IO.StreamReader(PathTemporal);
				
				//Deserializa el archivo temporal para sacar los datos del proyecto (todo menos el code, que no existe)
				ILProject miProject2 = new ILProject();
				miProject2 = (ILProject)serializador.Deserialize(reader2);
				reader2.Close();
				//Elimina el archivo temporal
				System.IO.FileInfo f = new System.IO.FileInfo(PathTemporal);
				f.Delete();

				System.IO.StreamReader reader3 = new System.IO.StreamReader(PathResult);
				string Content = reader3.ReadToEnd();
				//Crea el contenedor del formulario
				childo child = new childo();
				child.Path = info2.Directory.ToString();
				child.Project = miProject;
				child.textEdit.Document.TextContent = Content;
				child.ILSaved = true;
				child.ProjSaved=true;
				child.Text = AssemblyName;
				TD.SandDock.DockControl c = new TD.SandDock.DockControl(child,AssemblyName);
				//Asigna el icono correspondiente
				c.TabImage = frmm.ig2.Images[7];
				this.vincul.AddDocument(c);
				c.Text = AssemblyName;
				c.Activate();
				//Cierra las secuencias
				reader.Close();
				reader3.Close();
				//Cierra formularios
				this.Close();
				//Asigna variables habituales
				((MainForm)this.vincul.Parent).WhereCreate = txtCarpeta.Text;
				
			}
			catch(Exception ex1)
			{
				MessageBox.Show(ex1.Message,"ILIDE# - Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}

		public void CreateDll()
		{
			try
			{
				//Ruta del archivo .ilproj
				string PathIl = System.IO.Path.Combine(txtCarpeta.Text,txtNombre.Text + ".ilproj");
				ILProject miProject = new ILProject();
				System.IO.FileInfo info2 = new System.IO.FileInfo(PathIl);
				//Carga la estructura del proyecto
				miProject.Output="";
				// Library projects get ProjectType Dll and a .dll module name. Their template has
				// no entry point.
				miProject.ProjectType=ProjectTypes.Dll;
				miProject.Debug=false;
				miProject.Resources=new string[]{};
				miProject.ExtFiles=new string[]{};
				miProject.KeyType=KeyTypes.None;
				miProject.Key="";
				miProject.IsILX=false;
				//Crea el serializador para el archivo proyecto
				System.Xml.Serialization.XmlSerializer serializador = new System.Xml.Serialization.XmlSerializer(typeof(ILProject));
				
				
				//Escribe la serialización de la estructura del proyecto
				System.IO.StreamWriter writer = new System.IO.StreamWriter(PathIl);
				writer.WriteLine("ILIDEProj");
				serializador.Serialize(writer,miProject);
				writer.Flush();
				writer.Close();

				//Carga el framework base
				System.Reflection.Assembly system = System.Reflection.Assembly.LoadWithPartialName ("System");
				string lineaSystemAssembly = system.FullName; //Datos del Framework Base
				//Parsea la línea
				string[] lineaSystem = lineaSystemAssembly.Split(',');
				string sVersion="";
				string sPublicKeyToken="";
				foreach(string cadena in lineaSystem)
				{
					//Obtiene la versión del Framework Base
					if(cadena.IndexOf("Version=")>-1)
					{
						sVersion = cadena.Substring(cadena.IndexOf("Version=")+8).Trim().Replace(".",":");
					}
					//Obtiene el token público válido
					if(cadena.IndexOf("PublicKeyToken=")>-1)
					{
						sPublicKeyToken = cadena.Substring(cadena.IndexOf("PublicKeyToken=")+15).Trim();
					}
				}
				//Convierte el token a hexa
				string sPublicKeyTokenHEX = "(";
				int factor=1;
				foreach(char dato in sPublicKeyToken)
				{
					sPublicKeyTokenHEX += dato.ToString().ToUpper();
					if(factor==-1)
					{
						sPublicKeyTokenHEX+=" ";
					}
					factor=factor*-1;
				}
				sPublicKeyTokenHEX+=")";

				//Ensambla el código final del archivo IL
				string ilCode = 
					@".assembly extern System
{
	.publickeytoken = "+sPublicKeyTokenHEX+@"
	.ver "+sVersion
					+@"
}";
				string PathResult = info2.Directory.ToString();
				string AssemblyName = System.IO.Path.GetFileNameWithoutExtension(PathIl);
				PathResult = System.IO.Path.Combine(PathResult,AssemblyName+".il");
			
				ilCode = 
					@".assembly extern mscorlib{}
"+ilCode+"\r\n\r\n"+
					@".assembly '" + AssemblyName + @"'
{
	.ver 1:0:0:0
}
.module '" + AssemblyName + @".dll'

//Insertar aquí el contenido";
				writer = new System.IO.StreamWriter(PathResult);
				writer.Write(ilCode);
				writer.Flush();
				writer.Close();

				//Permite leer el ilproj
				System.IO.StreamReader reader = new System.IO.StreamReader(PathIl);
				//Salta las cabeceras
				reader.ReadLine();
				//Lee el archivo ilproj
				
				string sVes = reader.ReadToEnd();
				
				//Crea un archivo temporal para evitar el problema del ReadLine()
				string PathTemporal = System.IO.Path.GetTempFileName(); 
				writer = new System.IO.StreamWriter(PathTemporal);
				//Escribe el archivo temporal
				writer.Write(sVes);
				writer.Flush();
				writer.Close();

				//Lee el archivo temporal
				System.IO.StreamReader reader2 = new System.IO.StreamReader(PathTemporal);
				
				//Carga la estructura para sacar datos
				ILProject miProject2 = new ILProject();
				miProject2 = (ILProject)serializador.Deserialize(reader2);
				reader2.Close();
				//Elimina el archivo temporal
				System.IO.FileInfo f = new System.IO.FileInfo(PathTemporal);
				f.Delete();

				//Lee el archivo IL
				System.IO.StreamReader reader3 = new System.IO.StreamReader(PathResult);
				string Content = reader3.ReadToEnd();
				//Crea el contenedor para el objeto
				childo child = new childo();
				child.Path = info2.Directory.ToString();
				child.Project = miProject;
				child.textEdit.Document.TextContent = Content;
				child.ILSaved = true;
				child.ProjSaved=true;
				child.Text = AssemblyName;
				TD.SandDock.DockControl c = new TD.SandDock.DockControl(child,AssemblyName);
				//Asigna el icono correspondiente
				c.TabImage = frmm.ig2.Images[7];
				this.vincul.AddDocument(c);
				c.Text = AssemblyName;
				//Cierra todas las pilas
				reader.Close();
				c.Activate();
				reader3.Close();
				//Cierra el formulario actual
				this.Close();
				//Asigna variables extra
				((MainForm)this.vincul.Parent).WhereCreate = txtCarpeta.Text;
				
			}
			catch(Exception ex1)
			{
				MessageBox.Show(ex1.Message,"ILIDE# - Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}

		private void btnKeySource_Click(object sender, System.EventArgs e)
		{
			// The chosen folder replaces the text box only on OK, so cancelling leaves any typed
			// path in place.
			if(fbD.ShowDialog()== DialogResult.OK)
			{
				txtCarpeta.Text = fbD.SelectedPath;
			}
		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			// Cancel only closes the dialog. Any folder already created by button1_Click stays.
			this.Close();
		}

		private void frmNew_Load(object sender, System.EventArgs e)
		{
			// An empty WhereCreate means no project has been created yet this session, so the
			// default "ILIDE# Projects" folder under My Documents is offered instead.
			if(((MainForm)this.vincul.Parent).WhereCreate=="")
			{
				txtCarpeta.Text = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\ILIDE# Projects";
				fbD.SelectedPath = Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "\\ILIDE# Projects";
			}
			else
			{
				txtCarpeta.Text = ((MainForm)this.vincul.Parent).WhereCreate;
				fbD.SelectedPath=((MainForm)this.vincul.Parent).WhereCreate;
			}
		}

		public void CreateILX()
		{
			try
			{
				//Ruta del archivo .ilproj
				string PathIl = System.IO.Path.Combine(txtCarpeta.Text,txtNombre.Text + ".ilproj");
				ILProject miProject = new ILProject();
				System.IO.FileInfo info2 = new System.IO.FileInfo(PathIl);
				//Crea la estructura del archivo de proyecto
				miProject.Output="";
				// An ILX project is stored as an Exe with IsILX set. Its source uses the .ilx
				// extension but the same console template.
				miProject.ProjectType=ProjectTypes.Exe;
				miProject.Debug=false;
				miProject.Resources=new string[]{};
				miProject.ExtFiles=new string[]{};
				miProject.KeyType=KeyTypes.None;
				miProject.Key="";
				miProject.IsILX=true;
				
				//Serializa la estructura del archivo de proyecto
				System.Xml.Serialization.XmlSerializer serializador = new System.Xml.Serialization.XmlSerializer(typeof(ILProject));
				
				//Escribe el archivo de proyecto desde la serialización
				System.IO.StreamWriter writer = new System.IO.StreamWriter(PathIl);
				writer.WriteLine("ILIDEProj");
				serializador.Serialize(writer,miProject);
				writer.Flush();
				writer.Close();

				//Carga el framework base
				System.Reflection.Assembly system = System.Reflection.Assembly.LoadWithPartialName ("System");
				string lineaSystemAssembly = system.FullName; //Datos del Framework Base

				//Parsea la línea de datos
				string[] lineaSystem = lineaSystemAssembly.Split(',');
				string sVersion="";
				string sPublicKeyToken="";
				foreach(string cadena in lineaSystem)
				{
					//Obtiene la versión
					if(cadena.IndexOf("Version=")>-1)
					{
						sVersion = cadena.Substring(cadena.IndexOf("Version=")+8).Trim().Replace(".",":");
					}
					//Obtiene el token público
					if(cadena.IndexOf("PublicKeyToken=")>-1)
					{
						sPublicKeyToken = cadena.Substring(cadena.IndexOf("PublicKeyToken=")+15).Trim();
					}
				}

				//Convierte la key Token a hexadecimal
				string sPublicKeyTokenHEX = "(";
				int factor=1;
				foreach(char dato in sPublicKeyToken)
				{
					sPublicKeyTokenHEX += dato.ToString().ToUpper();
					if(factor==-1)
					{
						sPublicKeyTokenHEX+=" ";
					}
					factor=factor*-1;
				}
				sPublicKeyTokenHEX+=")";

				//Crea el contenido del código IL a escribir
				string ilCode = 
					@".assembly extern System
{
	.publickeytoken = "+sPublicKeyTokenHEX+@"
	.ver "+sVersion
					+@"
}";
				string PathResult = info2.Directory.ToString();
				string AssemblyName = System.IO.Path.GetFileNameWithoutExtension(PathIl);
				// The .ilx extension is the only difference in the source path from the console
				// project.
				PathResult = System.IO.Path.Combine(PathResult,AssemblyName+".ilx");
				//Construye la estructura del archivo IL a escribir
			
				ilCode = 
					@".assembly extern mscorlib{}
"+ilCode+"\r\n\r\n"+
					@".assembly '" + AssemblyName + @"'
{
	.ver 1:0:0:0
}
.module '" + AssemblyName + @".exe'

.subsystem 0x00000003

.method public static void Main() cil managed
{
	.entrypoint
	
}";
				writer = new System.IO.StreamWriter(PathResult);
				writer.Write(ilCode);
				writer.Flush();
				writer.Close();

				//Permite leer el archivo fuente
				System.IO.StreamReader reader = new System.IO.StreamReader(PathIl);
				//Salta los ID
				reader.ReadLine();
				//Lee el archivo fuente
				
				string sVes = reader.ReadToEnd();
				
				//Crea un archivo temporal para eliminar el problema de ReadLine()
				string PathTemporal = System.IO.Path.GetTempFileName(); 
				//Permite escribir en el temporal
				writer = new System.IO.StreamWriter(PathTemporal);
				//Escribe el temporal
				writer.Write(sVes);
				writer.Flush();
				writer.Close();

				//Lee el code desde el contenido en el archivo temporal
				System.IO.StreamReader reader2 = new System.IO.StreamReader(PathTemporal);
				//Deserializa el archivo temporal
				ILProject miProject2 = new ILProject();
				//Solo para sacar parámetros
				miProject2 = (ILProject)serializador.Deserialize(reader2);
				//Cierra la secuencia
				reader2.Close();
				//Elimina el archivo temporal
				System.IO.FileInfo f = new System.IO.FileInfo(PathTemporal);
				f.Delete();

				System.IO.StreamReader reader3 = new System.IO.StreamReader(PathResult);
				string Content = reader3.ReadToEnd();
				//Formulario que contendrá todo
				childo child = new childo();
				child.Path = info2.Directory.ToString();
				child.Project = miProject;
				child.textEdit.Document.TextContent = Content;
				child.ILSaved = true;
				child.ProjSaved=true;
				child.Text = AssemblyName;
				TD.SandDock.DockControl c = new TD.SandDock.DockControl(child,AssemblyName);
				//Coloca el icono correspondiente
				c.TabImage = frmm.ig2.Images[7];
				this.vincul.AddDocument(c);
				c.Text = AssemblyName;
				c.Activate();
				//Cierra las pilas
				reader.Close();
				reader3.Close();
				//Cierra este cuadro de diálogo
				this.Close();
				//Guarda los habituales
				((MainForm)this.vincul.Parent).WhereCreate = txtCarpeta.Text;
				child.Save();

			}
			catch(Exception ex1)
			{
				//Mensaje de error
				MessageBox.Show(ex1.Message,"ILIDE# - Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return;
			}
		}
	}
}
