/*
 * Runs the main window of an IL editor: each open text sits in a childo shown as a tab of dCon,
 * and the menu actions work on ActiveDocument, the childo in the front tab. Main builds the form,
 * may load the file named by its first argument, then runs it; OpenIL repeats that same loading
 * through the open dialog. A project file starts with the line ILIDEProj followed by ILProject
 * XML, and its source is the .il or .ilx file with the same base name beside it. Any other file
 * loads as plain IL with a default Exe project, and the Tools items run SDK programs found through
 * the registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using Microsoft.Win32;
using MyForm;
using ILIDE;

namespace MyFormProject
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.SaveFileDialog nD;
		private System.Windows.Forms.MenuItem menuItem22;
		private System.Windows.Forms.MenuItem menuItem18;
		private System.Windows.Forms.MenuItem menuItem19;
		private System.Windows.Forms.OpenFileDialog oD;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem23;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem menuItem25;
		private System.Windows.Forms.MenuItem menuItem;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.MenuItem menuItem26;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem8;
		private OpenFileDialog dcD;
		private MenuItem menuItem21;
		private MenuItem menuItem20;
		private MenuItem menuItem12;
		private MenuItem menuItem13;
		private MenuItem menuItem10;
		private MenuItem menuItem24;
		private MenuItem menuItem16;
		private MenuItem menuItem17;
		/// <summary>The open documents, each a childo in a tab.</summary>
		public TD.SandDock.DocumentContainer dCon;
		/// <summary>
		/// Icons for the document tabs; the constructor fills it with eight blank images, and
		/// AddDocument uses the last one.
		/// </summary>
		public ImageList ig2;
		/// <summary>The folder the last project was made in; "" until then.</summary>
		public string WhereCreate = "";
		
		/// <summary>
		/// InitializeComponent must run first so the menu and dialogs exist before dCon is added
		/// and the Closing handler is hooked.
		/// </summary>
		public MainForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			// These IntelliSense members are set through the type name, so the monospace font and
			// the empty reference list apply to every document opened later.
			IntelliSense.textFont = new Font(FontFamily.GenericMonospace, 10);
			IntelliSense.refs = new Reference[] {};
			ig2 = new ImageList();
			// AddStrip cuts the strip into pieces of the list's image size, 16 by 16 by default,
			// so a 128 by 16 bitmap gives eight images with indexes 0 to 7.
			ig2.Images.AddStrip(new Bitmap(8 * 16, 16));
			dCon = new TD.SandDock.DocumentContainer();
			dCon.Dock = DockStyle.Fill;
			Controls.Add(dCon);
			// Hooking Closing makes every window close, including Exit on the File menu, go
			// through the save prompt in MainFormClosing.
			Closing += new System.ComponentModel.CancelEventHandler(MainFormClosing);
		}

		/// <summary>The childo in front, or null.</summary>
		public childo ActiveDocument {
			// Relies on each tab's first control being the childo that was passed to AddDocument;
			// a tab built any other way would make this cast throw.
			get { return dCon.ActiveDocument == null ? null : (childo) dCon.ActiveDocument.Controls[0]; }
		}

		/// <summary>Shows the document in a new tab in front.</summary>
		public void AddDocument(childo c) {
			TD.SandDock.DockControl dc = new TD.SandDock.DockControl(c, c.Text);
			// Index 7 is the last of the eight images made in the constructor.
			dc.TabImage = ig2.Images[7];
			dCon.AddDocument(dc);
		}

		/// <summary>
		/// Asks for each open document whether to save it: Yes saves, No goes on, Cancel keeps the
		/// window open.
		/// </summary>
		private void MainFormClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The prompt is shown for every open tab, whether or not it was changed; documents
			// saved before a Cancel stay saved.
			foreach (TD.SandDock.DockControl dc in dCon.TabPages) {
				childo c = (childo) dc.Controls[0];
				DialogResult dr = MessageBox.Show("Do you want to save the changes on "+c.Text+"?", "Save changes", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (dr == DialogResult.Cancel) {
					// Setting Cancel stops the form from closing, and returning skips the prompts
					// for the remaining tabs.
					e.Cancel = true;
					return;
				}
				if (dr == DialogResult.Yes) {
					c.Save();
				}
			}
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem24 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem20 = new System.Windows.Forms.MenuItem();
			this.menuItem21 = new System.Windows.Forms.MenuItem();
			this.dcD = new System.Windows.Forms.OpenFileDialog();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem26 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItem = new System.Windows.Forms.MenuItem();
			this.menuItem25 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem23 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.oD = new System.Windows.Forms.OpenFileDialog();
			this.menuItem19 = new System.Windows.Forms.MenuItem();
			this.menuItem18 = new System.Windows.Forms.MenuItem();
			this.menuItem22 = new System.Windows.Forms.MenuItem();
			this.nD = new System.Windows.Forms.SaveFileDialog();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 0;
			this.menuItem17.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.menuItem17.Text = "&Decompile...";
			this.menuItem17.Click += new System.EventHandler(this.MenuItem17Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 3;
			this.menuItem16.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem17,
				this.menuItem18,
				this.menuItem19,
				this.menuItem20,
				this.menuItem21});
			this.menuItem16.Text = "&Tools";
			this.menuItem16.Popup += new System.EventHandler(this.MenuItem16Popup);
			// 
			// menuItem24
			// 
			this.menuItem24.Index = 0;
			this.menuItem24.Text = "&About...";
			this.menuItem24.Click += new System.EventHandler(this.MenuItem24Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 0;
			this.menuItem10.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.menuItem10.Text = "&Cut";
			this.menuItem10.Click += new System.EventHandler(this.MenuItem10Click);
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 2;
			this.menuItem13.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem14,
				this.menuItem15});
			this.menuItem13.Text = "&Project";
			this.menuItem13.Popup += new System.EventHandler(this.MenuItem13Popup);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 2;
			this.menuItem12.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItem12.Text = "&Paste";
			this.menuItem12.Click += new System.EventHandler(this.MenuItem12Click);
			// 
			// menuItem20
			// 
			this.menuItem20.Index = 3;
			this.menuItem20.Text = "-";
			// 
			// menuItem21
			// 
			this.menuItem21.Index = 4;
			this.menuItem21.Text = "&ILDASM";
			this.menuItem21.Click += new System.EventHandler(this.MenuItem21Click);
			// 
			// dcD
			// 
			this.dcD.Filter = "Decompilable Files (*.dll,*.exe)|*.dll;*.exe|All Files (*.*)|*.*";
			this.dcD.Title = "Decomplie File";
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 4;
			this.menuItem8.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.menuItem8.Text = "&Exit";
			this.menuItem8.Click += new System.EventHandler(this.MenuItem8Click);
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 1;
			this.menuItem9.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem10,
				this.menuItem11,
				this.menuItem12,
				this.menuItem6,
				this.menuItem25,
				this.menuItem26});
			this.menuItem9.Text = "&Edit";
			this.menuItem9.Popup += new System.EventHandler(this.MenuItem9Popup);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.menuItem4.Text = "&Save";
			this.menuItem4.Click += new System.EventHandler(this.MenuItem4Click);
			// 
			// menuItem26
			// 
			this.menuItem26.Index = 5;
			this.menuItem26.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
			this.menuItem26.Text = "&Redo";
			this.menuItem26.Click += new System.EventHandler(this.MenuItem26Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 1;
			this.menuItem11.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.menuItem11.Text = "&Copy";
			this.menuItem11.Click += new System.EventHandler(this.MenuItem11Click);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem,
				this.menuItem9,
				this.menuItem13,
				this.menuItem16,
				this.menuItem22,
				this.menuItem23});
			// 
			// menuItem
			// 
			this.menuItem.Index = 0;
			this.menuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem2,
				this.menuItem3,
				this.menuItem4,
				this.menuItem7,
				this.menuItem8});
			this.menuItem.Text = "&File";
			this.menuItem.Popup += new System.EventHandler(this.MenuItemPopup);
			// 
			// menuItem25
			// 
			this.menuItem25.Index = 4;
			this.menuItem25.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
			this.menuItem25.Text = "&Undo";
			this.menuItem25.Click += new System.EventHandler(this.MenuItem25Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.menuItem3.Text = "&Open...";
			this.menuItem3.Click += new System.EventHandler(this.MenuItem3Click);
			// 
			// menuItem23
			// 
			this.menuItem23.Index = 5;
			this.menuItem23.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItem24});
			this.menuItem23.Text = "&Help";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = -1;
			this.menuItem5.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.menuItem5.Text = "&Pegar";
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 3;
			this.menuItem6.Text = "-";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 3;
			this.menuItem7.Text = "-";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.menuItem2.Text = "&New...";
			this.menuItem2.Click += new System.EventHandler(this.MenuItem2Click);
			// 
			// oD
			// 
			this.oD.DefaultExt = "ilproj";
			this.oD.Filter = "ILIDE# Projects (*.ilproj)|*.ilproj|IL Code Files (*.il)|*.il|All Files (*.*)|*.*";
			// 
			// menuItem19
			// 
			this.menuItem19.Index = 2;
			this.menuItem19.Text = "PE &Verification...";
			this.menuItem19.Click += new System.EventHandler(this.MenuItem19Click);
			// 
			// menuItem18
			// 
			this.menuItem18.Index = 1;
			this.menuItem18.Text = "-";
			// 
			// menuItem22
			// 
			this.menuItem22.Index = 4;
			this.menuItem22.MdiList = true;
			this.menuItem22.Text = "&Window";
			// 
			// nD
			// 
			this.nD.Filter = "ILIDE# Projects (*.ilproj)|*.ilproj|All Files (*.*)|*.*";
			this.nD.Title = "New ILIDE# Project";
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 1;
			this.menuItem15.Shortcut = System.Windows.Forms.Shortcut.CtrlP;
			this.menuItem15.Text = "&Properties...";
			this.menuItem15.Click += new System.EventHandler(this.MenuItem15Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 0;
			this.menuItem14.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.menuItem14.Text = "&Compile...";
			this.menuItem14.Click += new System.EventHandler(this.MenuItem14Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 348);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.Text = "ILIDE#";
		}
		
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		public static void Main(string[] args) {
			Application.EnableVisualStyles();
			// Registered before Application.Run, so exceptions thrown on the UI thread go to this
			// handler rather than the default error dialog.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(new WinIL.ThreadExceptionHandler().Application_ThreadException);
		    MainForm f = new MainForm();
		    try
		    {
		    	// With no arguments the form opens empty. For C:\work\hello.ilproj, s becomes
		    	// C:\work\hello.il and pn becomes hello.
		    	if (args.Length > 0) {
		    		System.IO.FileInfo d = new System.IO.FileInfo(args[0]);
		    		string s = d.Directory.ToString();
		    		string pn = System.IO.Path.GetFileNameWithoutExtension(args[0]);
		    		s = System.IO.Path.Combine(s,pn + ".il");
		    		System.IO.StreamReader sr = new System.IO.StreamReader(args[0]);
		    		string aux = sr.ReadLine();
		    		// Only a first line of exactly ILIDEProj marks a project file; any other first
		    		// line, including an empty file, where aux is null, takes the plain IL path.
		    		if (aux != "ILIDEProj") {
		    			// Load only the IL file
		    			System.IO.StreamReader sr2 = new System.IO.StreamReader(args[0]);
		    			// A second reader starts again at the beginning, so the first line already
		    			// consumed by sr stays part of the text.
		    			string txt = sr2.ReadToEnd();
		    			sr2.Close();
		    			string name = System.IO.Path.GetFileNameWithoutExtension(args[0]);
		    			ILProject pr = new ILProject();
		    			// The default project writes its output into the source file's folder,
		    			// builds an Exe with no debug, resources or key.
		    			pr.Output = d.Directory.ToString();
		    			pr.ProjectType = ProjectTypes.Exe;
		    			pr.Debug = false;
		    			pr.Resources = new string[] {};
		    			pr.KeyType = KeyTypes.None;
		    			pr.Key = "";
		    			childo cf = new childo();
		    			cf.Path = d.Directory.ToString();
		    			cf.textEdit.Document.TextContent = txt;
		    			cf.Text = name;
		    			cf.Project = pr;
		    			cf.ILSaved = true;
		    			// The text matches the file on disk, but no project file exists for it
		    			// yet, so only ILSaved is true.
		    			cf.ProjSaved = false;
		    			f.AddDocument(cf);
		    		} else {
		    			System.IO.FileInfo file = new System.IO.FileInfo(s);
		    			// Accepts the project if either hello.il or hello.ilx exists; which one is
		    			// actually read is decided only after the XML is parsed.
		    			if (file.Exists || System.IO.File.Exists(s + "x")) {
			    			// sr has already consumed the ILIDEProj line, so this reads only the
			    			// XML that follows it, which is then copied to a temporary file for
			    			// the deserializer.
			    			string aux2 = sr.ReadToEnd();
			    			string s2 = System.IO.Path.GetTempFileName();
			    			System.IO.StreamWriter writer = new System.IO.StreamWriter(s2);
			    			writer.Write(aux2);
			    			writer.Flush();
			    			writer.Close();
			    			System.IO.StreamReader sr3 = new System.IO.StreamReader(s2);
			    			XmlSerializer serializer = new XmlSerializer(typeof(ILProject));
			    			// DTDs are rejected and no external resources are resolved while the
			    			// project XML is read.
			    			XmlReader xr = XmlReader.Create(sr3, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
			    			ILProject p = (ILProject) serializer.Deserialize(xr);
			    			// For IsILX projects the source is hello.ilx instead of hello.il; if
			    			// the chosen file is missing, the StreamReader below throws and the
			    			// catch reports it.
			    			if (p.IsILX) s += "x";
			    			sr3.Close();
			    			System.IO.FileInfo file1 = new System.IO.FileInfo(s2);
			    			// The temporary copy is deleted once deserialization has finished with
			    			// it.
			    			file1.Delete();
			    			System.IO.StreamReader sr5 = new System.IO.StreamReader(s);
			    			string its = sr5.ReadToEnd();
			    			childo c = new childo();
			    			c.Path = d.Directory.ToString();
			    			c.textEdit.Document.TextContent = its;
			    			c.Text = pn;
			    			c.Project = p;
			    			c.ILSaved = true;
			    			c.ProjSaved = true;
			    			f.AddDocument(c);
			    			sr5.Close();
		    			} else {
		    				MessageBox.Show("There's no IL code file with this project name.","Error loading project",MessageBoxButtons.OK,MessageBoxIcon.Error);
		    			}
		    		}
		    		sr.Close();
		    	}
		    } catch (System.Exception exc) {
		    	// Any failure while loading is only reported; the form still opens, without the
		    	// document.
		    	MessageBox.Show(exc.Message,"Error loading project",MessageBoxButtons.OK,MessageBoxIcon.Error);
		    }
			// Blocks until the main window closes.
			Application.Run(f);
		}
		private void MenuItem2Click(object sender, System.EventArgs e)
		{
			using (frmNew fn = new frmNew(dCon, this))
				fn.ShowDialog();
		}
		/// <summary>
		/// Follows the same loading steps as Main, with the two branches in the opposite order;
		/// cancelling the dialog does nothing. Errors are reported in a message box rather than
		/// thrown.
		/// </summary>
		public void OpenIL() {
			try {
				if (oD.ShowDialog() == DialogResult.OK) {
	    			System.IO.FileInfo d = new System.IO.FileInfo(oD.FileName);
	    			string s = d.Directory.ToString();
	    			string pn = System.IO.Path.GetFileNameWithoutExtension(oD.FileName);
	    			s = System.IO.Path.Combine(s,pn + ".il");
	    			System.IO.StreamReader sr = new System.IO.StreamReader(oD.FileName);
	    			string aux = sr.ReadLine();
	    			// Same header test as in Main: anything other than an exact ILIDEProj first
	    			// line is opened as plain IL.
	    			if (aux == "ILIDEProj") {
		    			System.IO.FileInfo file = new System.IO.FileInfo(s);
		    			if (file.Exists || System.IO.File.Exists(s + "x")) {
			    			string aux2 = sr.ReadToEnd();
			    			string s2 = System.IO.Path.GetTempFileName();
			    			System.IO.StreamWriter writer = new System.IO.StreamWriter(s2);
			    			writer.Write(aux2);
			    			writer.Flush();
			    			writer.Close();
			    			System.IO.StreamReader sr3 = new System.IO.StreamReader(s2);
			    			XmlSerializer serializer = new XmlSerializer(typeof(ILProject));
			    			XmlReader xr = XmlReader.Create(sr3, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null });
			    			ILProject p = (ILProject) serializer.Deserialize(xr);
			    			if (p.IsILX) s += "x";
			    			sr3.Close();
			    			System.IO.FileInfo file1 = new System.IO.FileInfo(s2);
			    			file1.Delete();
			    			System.IO.StreamReader sr5 = new System.IO.StreamReader(s);
			    			string its = sr5.ReadToEnd();
			    			childo c = new childo();
			    			c.Path = d.Directory.ToString();
			    			c.textEdit.Document.TextContent = its;
			    			c.Text = pn;
			    			c.Project = p;
			    			c.ILSaved = true;
			    			c.ProjSaved = true;
			    			AddDocument(c);
			    			sr5.Close();
		    			} else {
		    				MessageBox.Show("There's no IL code file with ths project name.","Error loading project",MessageBoxButtons.OK,MessageBoxIcon.Error);
		    			}
	    			} else {
		    			// Load only the IL file
		    			System.IO.StreamReader sr2 = new System.IO.StreamReader(oD.FileName);
		    			string txt = sr2.ReadToEnd();
		    			sr2.Close();
		    			string name = System.IO.Path.GetFileNameWithoutExtension(oD.FileName);
		    			ILProject pr = new ILProject();
		    			pr.Output = d.Directory.ToString();
		    			pr.ProjectType = ProjectTypes.Exe;
		    			pr.Debug = false;
		    			pr.Resources = new string[] {};
		    			pr.KeyType = KeyTypes.None;
		    			pr.Key = "";
		    			childo cf = new childo();
		    			cf.Path = d.Directory.ToString();
		    			cf.textEdit.Document.TextContent = txt;
		    			cf.Text = name;
		    			cf.Project = pr;
		    			cf.ILSaved = true;
		    			cf.ProjSaved = false;
		    			AddDocument(cf);
	    			}
	    			sr.Close();
				}
			} catch (System.Exception exc) {
				MessageBox.Show(exc.Message,"Error loading project",MessageBoxButtons.OK,MessageBoxIcon.Error);
			}
		}
		private void MenuItem3Click(object sender, System.EventArgs e)
		{
			OpenIL();
		}

		private void MenuItem8Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void MenuItem10Click(object sender, System.EventArgs e)
		{
			// Cut
			childo cf = ActiveDocument;
			if (cf != null) {
				string st = cf.textEdit.ActiveTextAreaControl.TextArea.SelectionManager.SelectedText;
				// Passing true keeps the text on the clipboard after the application exits.
				System.Windows.Forms.Clipboard.SetDataObject(st,true);
				// The text is copied before it is removed, so the selection is not lost.
				cf.textEdit.ActiveTextAreaControl.TextArea.SelectionManager.RemoveSelectedText();
			}
		}

		private void MenuItem9Popup(object sender, System.EventArgs e)
		{
			// Cut, Copy, Paste, Undo and Redo are enabled only while a document is open; their
			// click handlers also check for null.
			childo cf = ActiveDocument;
			if (cf == null) {
				menuItem10.Enabled = false;
				menuItem11.Enabled = false;
				menuItem12.Enabled = false;
				menuItem25.Enabled = false;
				menuItem26.Enabled = false;
			} else {
				menuItem10.Enabled = true;
				menuItem11.Enabled = true;
				menuItem12.Enabled = true;
				menuItem25.Enabled = true;
				menuItem26.Enabled = true;
			}
		}

		private void MenuItem11Click(object sender, System.EventArgs e)
		{
			// Copy
			childo cf = ActiveDocument;
			if (cf != null) {
				string st = cf.textEdit.ActiveTextAreaControl.TextArea.SelectionManager.SelectedText;
				System.Windows.Forms.Clipboard.SetDataObject(st,true);
			}
		}

		private void MenuItem12Click(object sender, System.EventArgs e)
		{
			// Paste
			childo cf = ActiveDocument;
			if (cf != null) {
				System.Windows.Forms.IDataObject clip = System.Windows.Forms.Clipboard.GetDataObject();
		    	// When the clipboard holds text, it is inserted at the caret.
		    	if (clip.GetDataPresent(typeof(string))) {
		    		cf.textEdit.ActiveTextAreaControl.TextArea.InsertString((string) clip.GetData(typeof(string)));
		    	}
			}
		}
		private void MenuItem25Click(object sender, System.EventArgs e)
		{
			childo cf = ActiveDocument;
			if (cf != null) {
				cf.textEdit.Undo();
			}
		}

		private void MenuItem26Click(object sender, System.EventArgs e)
		{
			childo cf = ActiveDocument;
			if (cf != null) {
				cf.textEdit.Redo();
			}
		}

		private void MenuItem24Click(object sender, System.EventArgs e)
		{
			frmAbout fr = new frmAbout();
			fr.ShowDialog();
		}

		private void MenuItemPopup(object sender, System.EventArgs e)
		{
			childo cf = ActiveDocument;
			if (cf == null) {
				// Save is enabled only while a document is in front.
				menuItem4.Enabled = false;
			} else {
				menuItem4.Enabled = true;
			}
		}

		private void MenuItem13Popup(object sender, System.EventArgs e)
		{
			// Compile and Properties need an active document, since both act on its project.
			childo cf = ActiveDocument;
			if (cf == null) {
				menuItem14.Enabled = false;
				menuItem15.Enabled = false;
			} else {
				menuItem14.Enabled = true;
				menuItem15.Enabled = true;
			}
		}

		private void MenuItem4Click(object sender, System.EventArgs e)
		{
			childo cf = ActiveDocument;
			if (cf != null) {
				cf.Save();
			}
		}

		private void MenuItem17Click(object sender, System.EventArgs e)
		{
			try
			{
				if (dcD.ShowDialog() == DialogResult.OK)
				{
					// The quoted path allows spaces; /out=con sends the listing to standard
					// output, which is captured below, and /nobar suppresses the progress window.
					string param = "\"" + dcD.FileName + "\" /out=con /nobar"; 
					// For runtime 2.0 this gives 2.0, so the registry value read is
					// sdkInstallRootv2.0.
					string Version = Environment.Version.Major + "." + 
						Environment.Version.Minor;
					RegistryKey oKey;
					oKey = Registry.LocalMachine;
					oKey =oKey.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework",false);
					string s = (string) oKey.GetValue("sdkInstallRootv" + Version);
					// The registry value is joined to bin by plain concatenation, so it must end
					// with a separator: C:\SDK\ gives C:\SDK\bin\ildasm.exe.
					string s1 = System.IO.Path.Combine(s +  "bin","ildasm.exe");
					ProcessStartInfo p = new ProcessStartInfo(s1,param);
					// UseShellExecute must be false for standard output to be redirected.
					p.UseShellExecute = false;
					p.RedirectStandardOutput = true;
					Process pr = new Process();
					pr.StartInfo=p;
					pr.Start();
					// Reading all output before WaitForExit keeps the tool from blocking on a full
					// pipe while this thread waits for it to exit.
					string txt = pr.StandardOutput.ReadToEnd();
					pr.WaitForExit();
					childo cf = new childo();
					cf.Text = System.IO.Path.GetFileNameWithoutExtension(dcD.FileName);
					cf.Project = new ILProject();
					ILProject pro = new ILProject();
					System.IO.FileInfo info = new System.IO.FileInfo(dcD.FileName);
					// Output goes to the folder of the chosen assembly, with the same defaults as
					// a plain IL file.
					pro.Output = info.Directory.ToString();
					pro.ProjectType = ProjectTypes.Exe;
					pro.Debug = false;
					pro.Resources = new string[] {};
					pro.KeyType = KeyTypes.None;
					pro.Key = "";
					cf.Project = pro;
					cf.textEdit.Text = txt;
					AddDocument(cf);
				}
			} catch(Exception exc) {
				MessageBox.Show(exc.Message);
			}
		}

		private void MenuItem19Click(object sender, System.EventArgs e)
		{
			if (dcD.ShowDialog() == DialogResult.OK){
				try
				{
					// /il and /md make PEVerify check both the IL and the metadata of the chosen
					// file.
					string param = "\"" + dcD.FileName + "\" /il /md"; 
					string Version = Environment.Version.Major + "." + 
						Environment.Version.Minor;
					RegistryKey oKey;
					oKey = Registry.LocalMachine;
					oKey =oKey.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework",false);
					string s = (string) oKey.GetValue("sdkInstallRootv" + Version);
					string s1 = System.IO.Path.Combine(s + "bin","PEVerify.exe");
					ProcessStartInfo p = new ProcessStartInfo(s1,param);
					p.UseShellExecute = false;
					p.RedirectStandardOutput = true;
					Process pr = new Process();
					pr.StartInfo=p;
					pr.Start();
					// Output is read to the end before waiting, for the same pipe reason as in
					// MenuItem17Click.
					string output = pr.StandardOutput.ReadToEnd();
					pr.WaitForExit();
					frmCompile fc = new frmCompile();
					fc.Text = "PE Verification Results";
					fc.textBox1.Text = output;
					// A non-zero exit code means verification found errors; the picture is hidden
					// and the error text is shown.
					if (pr.ExitCode != 0) {
						fc.pictBien.Visible = false;
						fc.lblResult.Text = "There are errors on the PE executable";
					} else {
						fc.lblResult.Text = "Correct PE executable";
					}
					fc.ShowDialog();
				} catch (Exception exc) {
					MessageBox.Show(exc.Message);
				}
			}
		}

		private void MenuItem21Click(object sender, System.EventArgs e)
		{
			// Open a ILDASM Window
			string Version = Environment.Version.Major + "." + 
				Environment.Version.Minor;
			RegistryKey oKey;
			oKey = Registry.LocalMachine;
			oKey =oKey.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework",false);
			string s = (string) oKey.GetValue("sdkInstallRootv" + Version);
			string s1 = System.IO.Path.Combine(s + "bin","ildasm.exe");
			// Started with no arguments and not waited on, so ildasm opens its own window
			// independently of this form.
			ProcessStartInfo p = new ProcessStartInfo(s1,"");
			Process pr = new Process();
			pr.StartInfo=p;
			pr.Start();
		}

		private void MenuItem16Popup(object sender, System.EventArgs e)
		{
			// Check if the SDK is installed
			string Version = Environment.Version.Major + "." + 
				Environment.Version.Minor;
			RegistryKey oKey;
			oKey = Registry.LocalMachine;
			oKey =oKey.OpenSubKey("SOFTWARE\\Microsoft\\.NETFramework",false);
			// The null-conditional leaves s null when the .NETFramework key is missing, so the
			// check below disables the tools instead of throwing.
			string s = (string) oKey?.GetValue("sdkInstallRootv" + Version);
			// A missing or empty SDK value, or a missing .NETFramework key, disables every
			// SDK-based tool.
			if (s == "" || s == null) {
				menuItem17.Enabled = false;
				menuItem19.Enabled = false;
				menuItem21.Enabled = false;
			} else {
				menuItem17.Enabled = true;
				menuItem19.Enabled = true;
				menuItem21.Enabled = true;
			}
		}

		private void MenuItem14Click(object sender, System.EventArgs e)
		{
			childo cf = ActiveDocument;
			if (cf != null) {
				// Compiling and its result display are handled by the childo itself.
				cf.Compile();
			}
		}

		private void MenuItem15Click(object sender, System.EventArgs e)
		{
			childo cf = ActiveDocument;
			if (cf != null) {
				// frmProp receives the active childo, so the properties it edits belong to that
				// document.
				frmProp fp = new frmProp(cf);
				fp.ShowDialog();
			}
		}
}
}
