/*
 * Shows loaded .NET assemblies as a tree of referenced assemblies, manifest resources, modules,
 * namespaces and types, and lists the members of a selected type or module with a formatted
 * signature in a detail panel. Every tree node and list item carries an RTF string in its Tag, and
 * its image index doubles as a kind code, which GetNameForImage turns into a localized label.
 * DrawAssembly must fill the tree first. Later selections read the assembly path and type name
 * back from those tags through Real and load the assembly again by reflection. The two context
 * menus, and double-clicks that reuse them, run ildasm from the SDK folder named in the registry
 * and show its output in the shared disassembly window, or save a resource to a file.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Reflection.Emit;
using mdobler.XPCommonControls;
using ILIDE;

namespace Assemblier{
	/// <summary>
	/// No Assembly objects are kept as fields. Each selection reloads the assembly from the
	/// location stored in the root node's tag, so the tree text and tags are the only state linking
	/// the views.
	/// </summary>
	public class assemblyexplorer : System.Windows.Forms.UserControl
	{
		//Formatted information giving font and colour information
		public const string initRtf="{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang3082{\\fonttbl{\\f0\\fnil\\fcharset0 Tahoma;}}{\\colortbl ;\\red0\\green0\\blue155;}\\viewkind4\\uc1\\pard\\f0\\fs17 ";
		/// <summary>
		/// Closes the paragraph and the group opened by initRtf. Tags are built as initRtf, then an
		/// RTF body, then endRtf, so they can be assigned to a RichTextBox's Rtf. In those bodies
		/// \cf1 picks the colour-table entry defined in initRtf and \cf0 returns to the default
		/// colour.
		/// </summary>
		public const string endRtf=" \\par}";

		/// <summary>
		/// Root nodes are assemblies (image 15). Below them sit extern-assembly and resource
		/// folders (16, 18), modules (13), namespaces (6) and types. A node's image index decides
		/// how the selection and menu handlers treat it.
		/// </summary>
		public System.Windows.Forms.TreeView treeAssemblies;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblOne;
		private System.Windows.Forms.Splitter splitter2;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.ImageList imgExp;
		/// <summary>
		/// Column 0 holds the member name and column 1 a category such as Methods or Fields. After
		/// filling, items are grouped by that second column.
		/// </summary>
		private mdobler.XPCommonControls.XPListView listI;
		private System.Windows.Forms.ColumnHeader nombre;
		private System.Windows.Forms.ColumnHeader tipo;
        /// <summary>
        /// Shows the RTF tag of the selected node or item. It is read-only and styled to look like
        /// a label.
        /// </summary>
        private System.Windows.Forms.RichTextBox lblTwo;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Localized UI text is read from the ILIDE.strings resource of the assembly that contains
		/// frmSplash.
		/// </summary>
		System.Resources.ResourceManager resx=new System.Resources.ResourceManager ("ILIDE.strings", typeof (ILIDE.frmSplash).Assembly);
		/// <summary>
		/// Hidden. Only Real uses it, to turn an RTF tag back into plain text.
		/// </summary>
		private System.Windows.Forms.RichTextBox tempRtb;
		private System.Windows.Forms.SaveFileDialog sD;
        /// <summary>
        /// Kept invisible. It only hosts the two context menus that the constructor attaches to the
        /// list and the tree.
        /// </summary>
        private TD.SandBar.MenuBar menuBar1;
        private TD.SandBar.ContextMenuBarItem mnuContext;
        private TD.SandBar.MenuButtonItem mnuDis;
        private TD.SandBar.ContextMenuBarItem mnuContenxt2;
        private TD.SandBar.MenuButtonItem mnuDisClass;

		/// <summary>
		/// InitializeComponent must run before the menus are attached and relabelled, because it
		/// creates them.
		/// </summary>
		public assemblyexplorer()
		{
			// Necesario para admitir el Diseñador de Windows.Forms
			InitializeComponent();

            // Menus
            menuBar1.SetSandBarMenu(listI, mnuContext);
            // The list gets the member menu and the tree gets the node menu.
            menuBar1.SetSandBarMenu(treeAssemblies, mnuContenxt2);
            //--

            #region Traductor de aplicación
            mnuDis.Text = mnuDisClass.Text = resx.GetString("Disassemble");
            #endregion
		}

		/// <summary>
		/// Empties the three detail fields, the tree and the member list. Assemblies must be added
		/// again through DrawAssembly afterwards.
		/// </summary>
		public void Clear() 
		{
			lblOne.Text="";
			lblTwo.Text="";
			lblType.Text="";
			treeAssemblies.Nodes.Clear();
			listI.Items.Clear();
		}

		/// <summary> 
		/// Clean up the resources that are being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Código generado por el Diseñador de componentes
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(assemblyexplorer));
			this.treeAssemblies = new System.Windows.Forms.TreeView();
			this.imgExp = new System.Windows.Forms.ImageList(this.components);
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tempRtb = new System.Windows.Forms.RichTextBox();
			this.lblTwo = new System.Windows.Forms.RichTextBox();
			this.lblType = new System.Windows.Forms.Label();
			this.lblOne = new System.Windows.Forms.Label();
			this.splitter2 = new System.Windows.Forms.Splitter();
			this.listI = new mdobler.XPCommonControls.XPListView();
			this.nombre = new System.Windows.Forms.ColumnHeader();
			this.tipo = new System.Windows.Forms.ColumnHeader();
			this.sD = new System.Windows.Forms.SaveFileDialog();
            this.menuBar1 = new TD.SandBar.MenuBar();
            this.mnuContext = new TD.SandBar.ContextMenuBarItem();
            this.mnuDis = new TD.SandBar.MenuButtonItem();
            this.mnuContenxt2 = new TD.SandBar.ContextMenuBarItem();
            this.mnuDisClass = new TD.SandBar.MenuButtonItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeAssemblies
            // 
            this.treeAssemblies.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeAssemblies.Dock = System.Windows.Forms.DockStyle.Left;
            this.treeAssemblies.HideSelection = false;
            this.treeAssemblies.ImageList = this.imgExp;
            this.treeAssemblies.Location = new System.Drawing.Point(0, 0);
            this.treeAssemblies.Name = "treeAssemblies";
            this.treeAssemblies.Size = new System.Drawing.Size(188, 448);
            this.treeAssemblies.Sorted = true;
            this.treeAssemblies.TabIndex = 0;
            this.treeAssemblies.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeAssemblies_AfterSelect);
            this.treeAssemblies.DoubleClick += new System.EventHandler(this.treeAssemblies_DoubleClick);
            // 
            // imgExp
            // 
            this.imgExp.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgExp.ImageSize = new System.Drawing.Size(16, 16);
            this.imgExp.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgExp.ImageStream")));
            this.imgExp.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(188, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 448);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tempRtb);
            this.panel1.Controls.Add(this.lblTwo);
            this.panel1.Controls.Add(this.lblType);
            this.panel1.Controls.Add(this.lblOne);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(191, 344);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(413, 104);
            this.panel1.TabIndex = 3;
            // 
            // tempRtb
            // 
            this.tempRtb.Location = new System.Drawing.Point(284, 0);
            this.tempRtb.Name = "tempRtb";
            this.tempRtb.TabIndex = 5;
            this.tempRtb.Text = "richTextBox1";
            this.tempRtb.Visible = false;
            // 
            // lblTwo
            // 
            this.lblTwo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTwo.BackColor = System.Drawing.SystemColors.Control;
            this.lblTwo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblTwo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTwo.Location = new System.Drawing.Point(8, 48);
            this.lblTwo.Name = "lblTwo";
            this.lblTwo.ReadOnly = true;
            this.lblTwo.Size = new System.Drawing.Size(404, 52);
            this.lblTwo.TabIndex = 4;
            this.lblTwo.Text = "";
            // 
            // lblType
            // 
            this.lblType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblType.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblType.Location = new System.Drawing.Point(8, 28);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(400, 16);
            this.lblType.TabIndex = 2;
            // 
            // lblOne
            // 
            this.lblOne.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOne.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOne.Location = new System.Drawing.Point(8, 8);
            this.lblOne.Name = "lblOne";
            this.lblOne.Size = new System.Drawing.Size(400, 16);
            this.lblOne.TabIndex = 0;
            // 
            // splitter2
            // 
            this.splitter2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter2.Location = new System.Drawing.Point(191, 341);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(413, 3);
            this.splitter2.TabIndex = 4;
            this.splitter2.TabStop = false;
            // 
            // listI
            // 
            this.listI.AutoGroupMode = true;
            this.listI.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                    this.nombre,
                                                                                    this.tipo});
            this.listI.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listI.EmptyAutoGroupText = "(Vacío)";
            this.listI.LargeImageList = this.imgExp;
            this.listI.Location = new System.Drawing.Point(191, 0);
            this.listI.Name = "listI";
            this.listI.ShowInGroups = true;
            this.listI.Size = new System.Drawing.Size(413, 341);
            this.listI.SmallImageList = this.imgExp;
            this.listI.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listI.StateImageList = this.imgExp;
            this.listI.TabIndex = 5;
            this.listI.View = System.Windows.Forms.View.SmallIcon;
            this.listI.SelectedIndexChanged += new System.EventHandler(this.listI_SelectedIndexChanged);
            this.listI.DoubleClick += new System.EventHandler(this.listI_DoubleClick);
            // 
            // nombre
            // 
            this.nombre.Text = "Nombre";
            this.nombre.Width = 230;
            // 
            // tipo
            // 
            this.tipo.Text = "Tipo";
            // 
            // menuBar1
            // 
            this.menuBar1.Buttons.AddRange(new TD.SandBar.ToolbarItemBase[] {
                                                                                this.mnuContext,
                                                                                this.mnuContenxt2});
            this.menuBar1.Guid = new System.Guid("1b8d9f41-cc57-4455-987b-1ff25bf4f061");
            this.menuBar1.ImageList = this.imgExp;
            this.menuBar1.Location = new System.Drawing.Point(191, 0);
            this.menuBar1.Name = "menuBar1";
            this.menuBar1.Size = new System.Drawing.Size(413, 24);
            this.menuBar1.TabIndex = 6;
            this.menuBar1.Text = "menuBar1";
            this.menuBar1.Visible = false;
            // 
            // mnuContext
            // 
            this.mnuContext.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
                                                                                   this.mnuDis});
            this.mnuContext.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.mnuContext_BeforePopup);
            // 
            // mnuDis
            // 
            this.mnuDis.Text = "Desensamblar";
            this.mnuDis.Activate += new System.EventHandler(this.mnuDis_Activate);
            // 
            // mnuContenxt2
            // 
            this.mnuContenxt2.MenuItems.AddRange(new TD.SandBar.MenuButtonItem[] {
                                                                                     this.mnuDisClass});
            this.mnuContenxt2.BeforePopup += new TD.SandBar.MenuItemBase.BeforePopupEventHandler(this.mnuContenxt2_BeforePopup);
            // 
            // mnuDisClass
            // 
            this.mnuDisClass.Text = "Desensamblar";
            this.mnuDisClass.Activate += new System.EventHandler(this.mnuDisClass_Activate);
            // 
            // assemblyexplorer
            // 
            this.Controls.Add(this.menuBar1);
            this.Controls.Add(this.listI);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.treeAssemblies);
            this.Name = "assemblyexplorer";
            this.Size = new System.Drawing.Size(604, 448);
            this.Load += new System.EventHandler(this.assemblyexplorer_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		
		//Control methods
		private void treeAssemblies_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Shows the node's name, formatted tag and kind label, then rebuilds the member list
			// for modules (13), for classes, delegates, interfaces and structs (0, 1, 4, 7), and
			// for enums (2). For any other kind the list is left empty.
			lblOne.Text=e.Node.Text;
			lblTwo.Rtf=(string)e.Node.Tag;	
			lblType.Text=GetNameForImage(e.Node.ImageIndex);
			listI.Items.Clear();
		
			// BeginUpdate is paired with EndUpdate in the finally block, so the list repaints even
			// when reflection throws and the error box is shown.
			try 
			{
				// DeclaredOnly leaves out inherited members. Both static and instance members are
				// listed, but only public ones.
				BindingFlags flags=BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.Static;
			
			
				//ESTO ES LA PARTE DONDE SE AÑADEN LOS ITEMS
				listI.BeginUpdate ();

				// A module node's parent is the assembly node, whose tag holds the file location.
				// The module's own tag holds its scope name, which GetModule looks up.
				if (e.Node.ImageIndex==13) //MODULE
				{
					// Both tags go through Real to drop the RTF and the doubled backslashes,
					// giving the plain file path and scope name.
					Assembly ass=Assembly.LoadFrom (Real((string)e.Node.Parent.Tag));
					Module mod=ass.GetModule (Real((string)e.Node.Tag));
						
					// Module.GetMethods and GetFields return the global members defined at module
					// level, outside any type.
					foreach (MethodInfo mi in mod.GetMethods ())
					{
						string [] subsubitems = new string[2];
						subsubitems[0] = mi.Name;
						subsubitems[1] = resx.GetString("Methods");
						XPListViewItem item = new XPListViewItem (subsubitems,5,0);
						item.Tag=initRtf+MethodInform (mi)+endRtf;
						listI.Items.Add (item);
					}
					foreach (FieldInfo fi in mod.GetFields ())
					{
                        string [] subsubitems = new string[2];
						subsubitems[0] = fi.Name;
						subsubitems[1] = resx.GetString("Fields");
                        XPListViewItem item= new XPListViewItem (subsubitems, 3, 1);
						// Module fields carry no bold markup. The constant value is appended only
						// for literal fields, and it is read with a null target because such
						// fields are static.
						item.Tag=initRtf + GetNameForType(fi.FieldType)+" "+fi.Name;
						if (fi.IsLiteral) item.Tag=(string)item.Tag+"= "+fi.GetValue (null);
						item.Tag=(string)item.Tag+endRtf;
						listI.Items.Add (item);
					}
					
				}

				// The loop climbs to the topmost node, which is the assembly node holding the
				// location. A type node always has a parent, so the do-while never starts from a
				// root.
				if (e.Node.ImageIndex==0 || e.Node.ImageIndex==1 || e.Node.ImageIndex==4 || e.Node.ImageIndex==7) //CLASS, DELEGATE, INTERFACE, STRUCT
				{
					TreeNode asNode=e.Node;
					do 
					{ 
						asNode=asNode.Parent;
					}
					while (asNode.Parent!=null);
						
					Assembly assem=Assembly.LoadFrom (Real((string)asNode.Tag));
					// A type tag reads as its full name followed by optional extends and
					// implements clauses, so the plain text is cut at the first space. For
					// example, "Ns.Foo extends System.Object" becomes "Ns.Foo". A tag with no
					// space, such as an interface with no base interfaces, is used whole.
					string tip=Real((string)e.Node.Tag);
					if (tip.IndexOf (" ")>-1) 
					{
						int ind=tip.IndexOf (" ");
						tip=tip.Substring (0, ind);
					}
					else 
					{
						tip=Real((string)e.Node.Tag);
					}
					// Assembly.GetType returns null for an unknown name. The next call then throws
					// and the catch block shows the error box.
					Type tipo=assem.GetType (tip);
					
					foreach (EventInfo ei in tipo.GetEvents (flags))
					{
                        string [] subsubitems = new string[2];
						subsubitems[0] = ei.Name;
						subsubitems[1] = resx.GetString("Events");
                        XPListViewItem item= new XPListViewItem (subsubitems, 12, 1);
						string op="";
						// Each existing accessor adds one line, made bold and coloured through \b
						// and \cf1, and \par separates lines only after the first one. The
						// parameterless accessor lookups return public accessors only.
						if (ei.GetAddMethod ()!=null) op+="\\cf1\\b .addon \\cf0\\b0 "+MethodInform (ei.GetAddMethod ());
						if (ei.GetRemoveMethod ()!=null) 
						{
							if (op!="") op+="\\par";
							op+="\\cf1\\b .removeon \\cf0\\b0 "+MethodInform (ei.GetRemoveMethod ());
						}
						if (ei.GetRaiseMethod ()!=null) 
						{
							if (op!="") op+="\\par";
							op+="\\cf1\\b .fire \\cf0\\b0 "+MethodInform (ei.GetRaiseMethod ());
						}
						item.Tag=initRtf+op+endRtf;
						listI.Items.Add (item);
					}

					// Properties list their get and set accessors in the same style as events.
					foreach (PropertyInfo pi in tipo.GetProperties (flags))
					{
                        string [] subsubitems = new string[2];
						subsubitems[0] = pi.Name;
						subsubitems[1] = "Propiedades";
						XPListViewItem item= new XPListViewItem (subsubitems, 11, 1);
						string op="";
						// When GetGetMethod finds no accessor, a method named get_ plus the
						// property name is searched with the same flags. The setter below does the
						// same with set_.
						if (pi.GetGetMethod ()!=null) op+="\\cf1\\b .get \\cf0\\b0 "+MethodInform (pi.GetGetMethod ());
						else 
						{
							MethodInfo ms=tipo.GetMethod ("get_"+pi.Name, flags);
							if (ms!=null) 
								op+="\\cf1\\b .get \\cf0\\b0 "+MethodInform (ms);
						}
						if (pi.GetSetMethod ()!=null) 
						{
							if (op!="") op+="\\par";
							op+="\\cf1\\b .set \\cf0\\b0 "+MethodInform (pi.GetSetMethod ());
						}
						else 
						{
							MethodInfo ms=tipo.GetMethod ("set_"+pi.Name, flags);
							if (ms!=null) 
							{
								if (op!="") op+="\\par";
								op+="\\cf1\\b .set \\cf0\\b0 "+MethodInform (ms);
							}
						}
						item.Tag=initRtf+op+endRtf;
						listI.Items.Add (item);
					}

					// Constructors are named .ctor or .cctor. Their overload of MethodInform
					// writes no return type.
					foreach (ConstructorInfo ci in tipo.GetConstructors (flags))
					{
                        string [] subsubitems = new string[2];
						subsubitems[0] = ci.Name;
						subsubitems[1] = resx.GetString("Constructors");
						XPListViewItem item= new XPListViewItem (subsubitems, 5, 1);
						item.Tag=initRtf+MethodInform (ci)+endRtf;
						listI.Items.Add (item);
					}

					foreach (MethodInfo mi in tipo.GetMethods(flags)) 
					{
						// Any method whose name holds a '+' or '.' is left out of the list.
						if (!mi.IsConstructor && mi.Name.IndexOf ("+")==-1 && mi.Name.IndexOf (".")==-1)
						{
							XPListViewItem item=new XPListViewItem ();
							// Methods whose names start with "op_" get an operator icon (17) and the
							// C# symbol appended. For example, op_Addition is shown as
							// "op_Addition (+)". A name starting with "op_" that matches no case
							// keeps the empty item created above.
							if (!mi.Name.StartsWith ("op_")) 
							{
								string [] subsubitems = new string[2];
								subsubitems[0] = mi.Name;
								subsubitems[1] = resx.GetString("Methods");
								item=new XPListViewItem (subsubitems, 5, 0);

							}
							else 
							{
								// Each known operator name gets its symbol appended and the
								// overloaded-operator category. op_UnaryPlus and op_Addition both
								// show "(+)", and op_UnaryNegation and op_Subtraction both show
								// "(-)". The method name tells them apart.
								switch (mi.Name) 
								{
									case "op_UnaryPlus":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (+)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_UnaryNegation":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (-)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_LogicalNot":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (!)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_OnesComplement":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (~)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Increment":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (++)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Decrement":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (--)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_True":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (true)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}

									case "op_False":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (false)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Explicit":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (Conv. Explícita)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Implicit":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (Conv. Implícita)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Addition":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (+)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Subtraction":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (-)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Multiply":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (*)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Division":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (/)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Modulus":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (%)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_BitwiseAnd":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (&)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_BitwiseOr":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (|)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_ExclusiveOr":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (^)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_LeftShift":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (<<)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_RightShift":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (>>)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Equality":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (==)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_Inequality":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (!=)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_GreaterThan":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (>)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_LessThan":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (<)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_GreaterThanOrEqual":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (>=)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
									case "op_LessThanOrEqual":
										{
											string [] subsubitems = new string[2];
											subsubitems[0] = mi.Name+" (<=)";
											subsubitems[1] = resx.GetString("OverOps");
											item= new XPListViewItem (subsubitems, 17, 0);
											break;
										}
								}
							}
							// Every kept method, named or operator, gets the same signature text
							// from MethodInform.
							item.Tag=initRtf+MethodInform (mi)+endRtf;
							listI.Items.Add (item);
						}
					}
		
					// Unlike module fields, type fields show their name in bold and the constant
					// in italics, and initRtf is only added at the end.
					foreach (FieldInfo fi in tipo.GetFields (flags))
					{
                        string [] subsubitems = new string[2];
						subsubitems[0] = fi.Name;
						subsubitems[1] = resx.GetString("Fields");
						XPListViewItem item= new XPListViewItem (subsubitems, 3, 1);
						
						item.Tag=GetNameForType (fi.FieldType) + " \\b " + fi.Name+" \\b0 ";
						if (fi.IsLiteral) 
						{
							// String constants are escaped for RTF before being quoted. A value
							// a{b}\c becomes a\{b\}\\c, so the braces and backslash appear
							// literally instead of being read as RTF groups or control words.
							// Other constants are inserted with no escaping.
							if (fi.FieldType.Name=="String")
								item.Tag=(string)item.Tag+"= \\i \""+Convert.ToString (fi.GetValue (null)).Replace ("\\", "\\\\").Replace ("{", "\\{").Replace ("}", "\\}")+"\" \\i0";
							else 
								item.Tag=(string)item.Tag+"= \\i "+fi.GetValue (null)+"\\i0";
						}
						
						item.Tag=initRtf+(string)item.Tag+endRtf;
						listI.Items.Add (item);
					}

				}

				// An enum's tag always has an extends clause, because its base type is
				// System.Enum, so the first branch below cuts the name at the space.
				if (e.Node.ImageIndex==2) 
				{
					TreeNode asNode=e.Node;
					do 
					{
						asNode=asNode.Parent;
					}
					while (asNode.Parent!=null);
						
					Assembly assem=Assembly.LoadFrom (Real((string)asNode.Tag));
					string tip=Real((string)e.Node.Tag);
					if (tip.IndexOf (" ")>-1) 
					{
						int ind=tip.IndexOf (" ");
						tip=tip.Substring (0, ind);
					}
					else 
					{
						tip=(string)e.Node.Tag;
					}
					Type tipo=assem.GetType (tip);

					// value__ is the enum's instance field holding the underlying value, and it is
					// shown as an ordinary field. Every other literal field is one enum member.
					foreach (FieldInfo fi in tipo.GetFields (flags))
					{
						XPListViewItem item=new XPListViewItem();
								
						if (fi.IsLiteral && (fi.Name!="value__")) 
						{
                            string [] subsubitems = new string[2];
							subsubitems[0] = fi.Name;
							subsubitems[1] = resx.GetString("EnumVals");
							item= new XPListViewItem (subsubitems, 20, 1);
							item.Tag="\\b "+fi.Name+"\\b0 ";
							// The default instance is only the target passed to GetValue. A
							// constant field's value does not depend on it.
							Enum valor=(Enum)assem.CreateInstance(tipo.FullName);
							valor=(Enum)fi.GetValue (valor);							
							// Enum.Format with "x" prints the value in hex, padded to the
							// underlying type's size. For an int-based enum, a member with value
							// 10 is shown as 0x0000000A.
							item.Tag=(string)item.Tag+" = \\i 0x"+Enum.Format (tipo, valor,"x")+" \\i0";
						}
						if (fi.Name=="value__") 
						{
                            string [] subsubitems = new string[2];
							subsubitems[0] = fi.Name;
							subsubitems[1] = resx.GetString("Fields");
							item= new XPListViewItem (subsubitems, 3, 1);
							item.Tag=GetNameForType (fi.FieldType)+" \\b "+fi.Name+" \\b0"; 
						}
						
						item.Tag=initRtf+(string)item.Tag+endRtf;
						
						listI.Items.Add (item);
					}
				}
				// Groups the items by the category column, so members appear under headings such
				// as Methods, Fields or Events.
				listI.AutoGroupByColumn (1);
			}
			catch 
			{
				// Any failure while reflecting, including an assembly that no longer loads from
				// the stored location, ends here with a single message.
				MessageBox.Show (resx.GetString("CannotObtainInfo"), "ILIDE#", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally 
			{
				listI.EndUpdate ();
			}
		}

		/// <summary>
		/// Loads one assembly and appends a root node for it to the tree. Referenced assemblies and
		/// manifest resources go under folder nodes, and each module holds namespace nodes, which
		/// hold type nodes. Types in the global namespace hang straight from the module. If loading
		/// or an outer step fails, a message names the input and no node is added.
		/// </summary>
		public void DrawAssembly (string assembly)
		{
			try {
				TreeNode node= new TreeNode (Path.GetFileName (assembly),15, 15);
			
				Assembly ass=null;
				// An input with no backslash or slash is treated as an assembly name and loaded by
				// partial name. A path is loaded from its file, with partial-name loading as the
				// fallback.
				if (assembly.IndexOf ("\\")==-1 && assembly.IndexOf ("/")==-1) //WITHOUT PATH, ASSUME IN THE GAC
				{
					ass=Assembly.LoadWithPartialName (assembly);
				}
				else
				{
					try 
					{
						ass=System.Reflection.Assembly.LoadFrom (assembly);
					}
					catch 
					{
						ass=System.Reflection.Assembly.LoadWithPartialName (assembly);
					}
				}

			
				// Backslashes are doubled so the path survives as RTF text. For example,
				// C:\a\b.dll is stored as C:\\a\\b.dll, and Real gives back C:\a\b.dll. Later
				// handlers reload the assembly from this path.
				node.Tag=initRtf+ass.Location.Replace ("\\", "\\\\")+endRtf;
				
				AssemblyName [] external=ass.GetReferencedAssemblies ();
			
				// The folder node is added only when there is at least one reference. A reference
				// that fails to produce a node is skipped.
				if (external.Length>0)
				{
					TreeNode extr=new TreeNode ("{"+resx.GetString("ExternAssemblies")+"}", 16, 16);
					foreach (AssemblyName name in external) 
					{
						try 
						{
							TreeNode nextr=new TreeNode (name.Name, 16 ,16);
							nextr.Tag=initRtf+name.FullName.Replace ("\\", "\\\\")+endRtf;
							extr.Nodes.Add (nextr);
						}
						catch {}
					}
					node.Nodes.Add (extr);
				}
			
				string [] resources=ass.GetManifestResourceNames ();
			
				if  (resources.Length>0)
				{
					TreeNode reso=new TreeNode ("{"+resx.GetString("Resources")+"}", 18, 18);
					foreach (string rsrc in resources) 
					{
						try 
						{
							TreeNode nreso=new TreeNode (rsrc, 18,18);
							System.Reflection.ManifestResourceInfo info=ass.GetManifestResourceInfo (rsrc);
							// A resource's tag shows its ResourceLocation flags as text. The
							// resource name itself is the node text, which the save handler uses
							// later.
							nreso.Tag=initRtf+info.ResourceLocation.ToString().Replace ("\\", "\\\\")+endRtf;
							reso.Nodes.Add (nreso);
						}
						catch {}
					}
					node.Nodes.Add (reso);
				}
			
				foreach (Module ModName in ass.GetModules ()) 
				{
					TreeNode NuevoMod=new TreeNode (ModName.Name, 13, 13);
					NuevoMod.Tag=initRtf+(ModName.ScopeName).Replace ("\\", "\\\\")+endRtf;
					// Each type is handled in its own try, so one bad type is skipped. An
					// exception from GetTypes itself reaches the outer handler, and the whole
					// assembly is left out.
					foreach (System.Type class1 in ModName.GetTypes ()) 
					{
						try 
						{
							string name=class1.Namespace;
							
							TreeNode NuevoNod=new TreeNode (name, 6, 6);
							if (class1.Namespace!=null) NuevoNod.Tag=initRtf+class1.Namespace.Replace ("\\", "\\\\")+endRtf;
							
							bool esNuevo=true;
							bool module=false;
							// A full name with no dot means the global namespace, so the type node
							// goes straight under the module. Otherwise an existing namespace node
							// with the same text is reused; for example, Ns.Foo and Ns.Bar share
							// one Ns node.
							if (class1.FullName.IndexOf (".")==-1) 
							{
								module=true;
							}
							else 
							{
								foreach (TreeNode nd in NuevoMod.Nodes)
								{
									if (nd.Text==name) 
									{
										NuevoNod=nd;
										esNuevo=false;
										break;
									}
								}
							}

							// Kind codes are 0 class, 1 delegate, 2 enum, 7 struct and 4
							// interface. The checks run in this order, so the interface test comes
							// last and overrides anything set before it.
							int image=0;
							
							if (class1.IsClass) 
							{
								// Delegate and MulticastDelegate are read from mscorlib for each
								// class, to test whether the class derives from either.
								Assembly ass2=Assembly.LoadWithPartialName ("mscorlib");
								Module mod=ass2.GetModules ()[0];
								Type tdel=mod.GetType ("System.Delegate");
								Type tmuldel=mod.GetType ("System.MulticastDelegate");
								if (class1.IsSubclassOf (tdel) || class1.IsSubclassOf (tmuldel)) image=1; else image=0;
							}
							
							if (class1.IsValueType) 
							{
								if (class1.IsEnum) image=2; else image=7;
							}

							if (class1.IsInterface) image=4;
															
							string matchclass;

							if (module)
							{
								matchclass=class1.FullName;
							}
							else 
							{
								// Only the part after the last dot is shown. Ns.Sub.Foo becomes
								// Foo, and Ns.Outer+Inner becomes Outer+Inner.
								int loc=class1.FullName.LastIndexOf (".");
								matchclass=class1.FullName.Substring (loc+1);
							}

							TreeNode NuevoTipo=new TreeNode (matchclass, image, image);
							// The tag is the full name, then " extends" with the base type when
							// there is one, then " implements" with the interfaces joined by
							// commas. The trailing comma is trimmed. AfterSelect and the menus
							// read the name back by cutting at the first space.
							NuevoTipo.Tag=initRtf+class1.FullName.Replace ("\\", "\\\\");
							if (class1.BaseType!=null)
								NuevoTipo.Tag=NuevoTipo.Tag+" \\b extends\\b0  "+class1.BaseType.FullName;
							if (class1.GetInterfaces()!=null && class1.GetInterfaces().Length>0) 
							{
								NuevoTipo.Tag=NuevoTipo.Tag+" \\b implements\\b0 ";
								foreach (System.Type t in class1.GetInterfaces())
								{
									NuevoTipo.Tag=(string)NuevoTipo.Tag+" "+t.FullName+",";
								}
								NuevoTipo.Tag=((string)NuevoTipo.Tag).Trim (new char[]{','});
							}
							NuevoTipo.Tag=(string)NuevoTipo.Tag+endRtf;
							
							if (module)
							{
								NuevoMod.Nodes.Add (NuevoTipo);
							}
							else 
							{
								NuevoNod.Nodes.Add (NuevoTipo);
								
								// A new namespace node is attached to the module only once, after
								// its first type. Later types reuse it through the search above.
								if (esNuevo)
								NuevoMod.Nodes.Add (NuevoNod);
							}
						}
						catch {}
					}
				
					node.Nodes.Add (NuevoMod);
				}

				treeAssemblies.Nodes.Add (node);

			}
			catch 
			{
				MessageBox.Show (resx.GetString("ErrorLoadAssembly")+" '"+assembly+"'", "ILIDE#", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Mirrors AfterSelect for list items. The kind label comes from the item's image, except
		/// that .ctor and .cctor are labelled Constructor. With no selection, or if the tag fails
		/// to load as RTF, the three detail fields are cleared.
		/// </summary>
		private void listI_SelectedIndexChanged(object sender, System.EventArgs e)
		{
            try
            {
                if (listI.SelectedItems.Count > 0)
                {
                    lblType.Text= GetNameForImage(listI.SelectedItems[0].ImageIndex);
                    if (listI.SelectedItems[0].Text == ".ctor" || listI.SelectedItems[0].Text == ".cctor") 
                        lblType.Text="Constructor";
                    lblTwo.Rtf= (string)listI.SelectedItems[0].Tag;
                    lblOne.Text= listI.SelectedItems[0].Text;
                }
                else
                {
                    lblType.Text= "";
                    lblTwo.Rtf= "";
                    lblOne.Text= "";
                }
            }
            catch
            {
                lblType.Text= "";
                lblTwo.Rtf= "";
                lblOne.Text= "";
            }
		}

		/// <summary>
		/// Turns an image index into a localized kind name. The same indices serve as kind codes
		/// throughout this control, and any index not listed gives the Unknown string.
		/// </summary>
		public string GetNameForImage (int image)
		{
			switch (image) 
			{
				case 0:	//CLASS
					return resx.GetString("Class");
				case 1: //DELEGATE
					return resx.GetString("Delegate");
				case 2: //ENUM
					return resx.GetString("Enum");
				case 3: //FIELD
					return resx.GetString("Field");
				case 4: //INTERFACE
					return resx.GetString("Interface");
				case 5: //METHOD
					return resx.GetString("Method");
				case 6: //NAMESPACE
					return resx.GetString("Namespace");
				case 7: //STRUCT
					return resx.GetString("Struct");
				case 8: //GLOBAL
					return resx.GetString("Global");
				case 9: //DATA
					return resx.GetString("Data");
				case 10: //INFO
					return resx.GetString("Info");
				case 11: //PROPERTY
					return resx.GetString("Property");
				case 12: //EVENT
					return resx.GetString("Event");
				case 13: //MODULE
					return resx.GetString("Module");
				case 14: //MODULE EXTERN
					return resx.GetString("ExternModule");
				case 15: //ASSEMBLY
					return resx.GetString("Assembly");
				case 16: //ASSEMBLY EXTERN
					return resx.GetString("ExternAssembly");
				case 17: //OVERLOADED OPERATOR
					return resx.GetString("OverOp");
				case 18: //RESOURCE
					return resx.GetString("Resource");
				case 19: //FILE
					return resx.GetString("File");
				case 20: //ENUM VALUE
					return resx.GetString("EnumVal");
			}

			return resx.GetString("Unknown");

		}

		/// <summary>
		/// Builds the RTF signature as return type, bold name, then the parameter types in italics
		/// between parentheses, with no parameter names. For int Add(int a, int b) it gives "int32
		/// \b Add \b0 ( \i int32 \i0 , \i int32 \i0  )". RetrieveNoReturn relies on this shape when
		/// the plain text is read back.
		/// </summary>
		public string MethodInform (MethodInfo mi)
		{
			string returns=GetNameForType (mi.ReturnType)+" ";
			returns=returns+"\\b "+mi.Name+" \\b0 (";
			int c=0;
			foreach (ParameterInfo param in mi.GetParameters ())
			{
				if (c!=0) returns=returns+",";
				returns=returns+" \\i "+GetNameForType (param.ParameterType)+" \\i0 ";
				c++;
			}
			returns=returns+" )";
			return returns;
		}

		private void assemblyexplorer_Load (object sender, System.EventArgs e)
		{
		}
		
		//Conversion methods
		public string GetNameForType (System.Type Type)
		{			
			// Trims '[' and ']' so array types map like their element type. For example,
			// "System.Int32[]" becomes "System.Int32" and then "int32[ ]".
			// A generic parameter, or a type built on one, has no full name.
			string fname=Type.FullName ?? Type.Name;
            string typ2;
            char[] endType = new char [2];
            endType[0]='[';
            endType[1]=']';
            typ2=fname.TrimEnd(endType);

			string type;

			// Primitive types and a few framework types map to their IL assembler keywords, for
			// example System.UInt32 to "unsigned int32". Any other type is written as class or
			// valuetype with its assembly's simple name in brackets, such as "class
			// [mscorlib]System.Text.StringBuilder".
			switch (typ2)
			{
				case "System.Void": type="void"; break;
				case "System.Boolean": type="bool"; break;
				case "System.Char": type="char"; break;
				case "System.SByte": type="int8"; break;
				case "System.Byte": type="unsigned int8"; break;
				case "System.Int16": type="int16"; break;
				case "System.UInt16": type="unsigned int16"; break;
				case "System.Int32": type="int32"; break;
				case "System.UInt32": type="unsigned int32"; break;
				case "System.Int64": type="int64"; break;
				case "System.UInt64": type="unsigned int64"; break;
				case "System.Single": type="float32"; break;
				case "System.Double": type="float64"; break;
				case "System.TypedReference": type="typedref"; break;
				case "System.IntPtr": type="native int"; break;
				case "System.UIntPtr": type="unsigned native int"; break;
				case "System.Object": type="object"; break;
				case "System.String": type="string"; break;
				case "System.Currency": type="currency"; break;
				default:
					// An array is named by its element type, which gets "[ ]" back at the end.
					System.Type element=Type.IsArray ? Type.GetElementType () : Type;
					// A type parameter is shown as `!T`, a method's type parameter as `!!T`.
					if (element.IsGenericParameter) 
						type=(element.DeclaringMethod!=null ? "!!" : "!")+element.Name;
					else if (element.IsValueType) 
					{
						type="valuetype ["+element.Assembly.GetName ().Name+"]"+(element.FullName ?? element.Name);
					}
					else 
					{
						type="class ["+element.Assembly.GetName ().Name+"]"+(element.FullName ?? element.Name);
					}
					break;
			}
			
			// Arrays get "[ ]" after the element's name, so System.String[] becomes "string[ ]".
			if (Type.IsArray) 
				return type+"[ ]";
			else 
				return type;
		}

		/// <summary>
		/// Uses the same format as the MethodInfo overload but without the return type, so the text
		/// starts with the bold .ctor or .cctor.
		/// </summary>
		public string MethodInform (ConstructorInfo mi)
		{
			string returns="\\b "+mi.Name+" \\b0 (";
			int c=0;
			foreach (ParameterInfo param in mi.GetParameters ())
			{
				if (c!=0) returns=returns+",";
				returns=returns+" \\i "+GetNameForType (param.ParameterType)+" \\i0 ";
				c++;
			}
			returns=returns+" )";
			return returns;
		}

		/// <summary>
		/// Removes the return type from a plain-text signature by cutting at the last space before
		/// the '('. For "int32 Add ( int32 , int32 )", the head is "int32 Add", the last space is
		/// at 5, and the result is " Add ( int32 , int32 )". Constructor signatures have no return
		/// type and are returned unchanged. The input must contain a '('.
		/// </summary>
		public string RetrieveNoReturn (string method) 
		{
			if (method.IndexOf (".ctor")>-1 || method.IndexOf(".cctor")>-1) return method;
			string head=method.Substring (0, method.IndexOf ("(")).Trim ();
			int i=head.LastIndexOf (" ");
			string result=method.Substring (i);
			return result;
		}
		
		/// <summary>
		/// Loads the RTF into the hidden box and returns its text without leading or trailing
		/// spaces and newlines. This is how names and paths are read back from tags.
		/// </summary>
		public string Real (string rtf)  //Retrieves the non-rtf text
		{
			tempRtb.Rtf=rtf;
			return tempRtb.Text.Trim (new char[]{' ', '\n'});
		}

        /// <summary>
        /// Picks the menu renderer from IntelliSense.Everett. It then enables the item only when a
        /// list item is selected and the registry gives an SDK root for the running runtime. The
        /// value name is built from the major and minor version, so runtime 1.1 reads
        /// sdkInstallRootv1.1.
        /// </summary>
        private void mnuContext_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            if (!IntelliSense.Everett)
            {
                menuBar1.Renderer= new TD.SandBar.WhidbeyRenderer();
            }
            else
            {
                menuBar1.Renderer= new TD.SandBar.Office2002Renderer();
            }
            if (listI.SelectedItems.Count > 0)
            {
                mnuDis.ImageIndex=listI.SelectedItems[0].ImageIndex;
                mnuDis.Enabled=true;
            }
            else
            {
                mnuDis.ImageIndex=567;
                mnuDis.Enabled=false;
            }
            string vers=System.Environment.Version.Major.ToString()+"."+System.Environment.Version.Minor.ToString();
            Microsoft.Win32.RegistryKey base1=Microsoft.Win32.Registry.LocalMachine;
            // A missing key or value leaves sdkroot null, which disables the item the same way an
            // empty value does.
            string sdkroot=(string)base1.OpenSubKey (@"SOFTWARE\Microsoft\.NETFramework", false)?.GetValue ("sdkInstallRootv"+vers);
            if (sdkroot == "" || sdkroot == null)
            {
                mnuDis.Enabled= false;
                return;
            }
            if (mnuDis.Enabled)
            {
                mnuDis.Enabled=true;
            }
        }

        /// <summary>
        /// Disassembles the selected member of the selected type. Module, assembly and namespace
        /// nodes (13, 15, 6) are excluded. The tree's root node supplies the assembly path, and the
        /// selected node's first word supplies the type name.
        /// </summary>
        private void mnuDis_Activate(object sender, System.EventArgs e)
        {
            if (treeAssemblies.SelectedNode.ImageIndex != 13 && treeAssemblies.SelectedNode.ImageIndex != 15 && treeAssemblies.SelectedNode.ImageIndex != 6)
            {
                // As in AfterSelect, the loop climbs to the assembly node. The selected node
                // always has a parent here, since root nodes carry image 15, which the check above
                // excludes.
                System.Windows.Forms.TreeNode root= treeAssemblies.SelectedNode;
                do
                {
                    root = root.Parent;
                }
                while (root.Parent != null);
                string assembly = Real((string) root.Tag);
                // The menu is enabled only with an item selected, and a double-click goes through
                // the same check first.
                if (listI.SelectedItems[0] != null)
                {
                    string mtd="";
                    // An empty separator array makes Split break on whitespace, so only the full
                    // type name before " extends" is kept.
                    string type=Real((string) treeAssemblies.SelectedNode.Tag).Split (new char[0])[0];
                    // Nested types, whose names contain '+', are refused with a message before
                    // ildasm runs.
                    if (type.IndexOf ("+")>-1) 
                    {
                        MessageBox.Show(resx.GetString("NoNestedClasses"), "ILIDE#", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    // Methods (5) and operators (17) take their name from the signature: "int32
                    // Add ( int32 , int32 )" becomes " Add ( int32 , int32 )" and then "Add".
                    // Other members use the list text directly.
                    if (listI.SelectedItems[0].ImageIndex == 5 || listI.SelectedItems[0].ImageIndex == 17)
                    {
                        mtd = RetrieveNoReturn(Real((string) listI.SelectedItems[0].Tag));
                        mtd = mtd.Substring(0, mtd.IndexOf("(")).Trim();
                    }
                    else
                        mtd = listI.SelectedItems[0].Text;

                    // The item argument has the form Type::Member, for example Ns.Foo::Add.
                    string item = type + "::" + mtd;

                    // Quotes are removed from the path so it stays one quoted argument. /out=con
                    // sends ildasm's output to the console stream read below.
                    string arguments = "\"" + assembly.Replace ("\"", "") + "\" /out=con /item="+item;

                    string vers=System.Environment.Version.Major.ToString()+"."+System.Environment.Version.Minor.ToString();
                    Microsoft.Win32.RegistryKey base1=Microsoft.Win32.Registry.LocalMachine;
                    string sdkroot=(string)base1.OpenSubKey (@"SOFTWARE\Microsoft\.NETFramework", false).GetValue ("sdkInstallRootv"+vers);
                    // The SDK root is joined directly with "bin", so it must end with a separator.
                    // For example, C:\SDK\ gives C:\SDK\bin\ildasm.exe.
                    string ildasmPath=System.IO.Path.Combine (sdkroot+"bin", "ildasm.exe");
                    System.Diagnostics.ProcessStartInfo startinfo= new System.Diagnostics.ProcessStartInfo (ildasmPath, arguments);
                    startinfo.UseShellExecute=false;
                    startinfo.RedirectStandardOutput=true;
                    System.Diagnostics.Process ildasm=new System.Diagnostics.Process ();
                    ildasm.StartInfo=startinfo;
                    ildasm.Start ();
                    // All output is read before WaitForExit, because waiting first could block
                    // once the redirected output buffer fills.
                    string salida=ildasm.StandardOutput.ReadToEnd();
                    ildasm.WaitForExit ();
                    // Vertical tabs are trimmed from both ends, and doubled carriage returns are
                    // collapsed to a single line break.
                    salida=salida.Trim (new char[]{'\v'});
                    salida=salida.Replace ("\r\r\n", "\r\n");

                    // For a type in a namespace, only the text between the class members banner
                    // and the next closing rule line is kept.
                    if (type.IndexOf (".")>-1) 
                    {
                        string b1 = "// =============== CLASS MEMBERS DECLARATION ===================\r\n";
                        string f1 = "\r\n\r\n// =============================================================\r\n";
                        int comm=salida.IndexOf (b1);
                        salida=salida.Substring (comm+b1.Length);
                        comm=salida.IndexOf (f1);
                        salida=salida.Substring (0, comm);
	
                    }
                    // If showing the current disassembly window fails, a new frmDis is stored in
                    // IntelliSense.diso and the same four calls run again.
                    try {
                        IntelliSense.DisForm.SetText (salida);
                        IntelliSense.DisForm.SetTitle (resx.GetString("Disassembled")+" ["+root.Text+"]"+item);
                        IntelliSense.DisForm.Show ();
                        IntelliSense.DisForm.Focus ();
                    }
                    catch 
                    {
                        IntelliSense.diso=new ILIDE.frmDis();
                        IntelliSense.DisForm.SetText (salida);
                        IntelliSense.DisForm.SetTitle (resx.GetString("Disassembled")+" ["+root.Text+"]"+item);
                        IntelliSense.DisForm.Show ();
                        IntelliSense.DisForm.Focus ();
                    }
                }
            }

            //Disassemble a type/method/etc
        }

        /// <summary>
        /// Acts on the selected tree node in three independent steps by kind. A type node is
        /// disassembled as a whole type, an assembly node (15) is disassembled and cut before its
        /// class structure section, and a resource node (18) is saved to a file. Module, namespace
        /// and extern assembly nodes, and both folder nodes, fall through all three.
        /// </summary>
        private void mnuDisClass_Activate(object sender, System.EventArgs e)
        {
            //Start process
            if (treeAssemblies.SelectedNode.ImageIndex != 13 && treeAssemblies.SelectedNode.ImageIndex != 15 && treeAssemblies.SelectedNode.ImageIndex != 6 && treeAssemblies.SelectedNode.ImageIndex != 18 && treeAssemblies.SelectedNode.ImageIndex != 16)
            {
                System.Windows.Forms.TreeNode root= treeAssemblies.SelectedNode;
                do
                {
                    root = root.Parent;
                }
                while (root.Parent != null);
                string assembly = Real((string) root.Tag);
                // Uses the same name extraction as mnuDis_Activate, taking the first word of the
                // node's plain tag.
                string type=Real((string) treeAssemblies.SelectedNode.Tag).Split (new char[0])[0];
                if (type.IndexOf ("+")>-1) 
                {
                    MessageBox.Show(resx.GetString("NoNestedClasses"), "ILIDE#", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                string item =  type;

                string arguments = "\"" + assembly.Replace ("\"", "") + "\" /out=con /item="+item;

                string vers=System.Environment.Version.Major.ToString()+"."+System.Environment.Version.Minor.ToString();
                Microsoft.Win32.RegistryKey base1=Microsoft.Win32.Registry.LocalMachine;
                string sdkroot=(string)base1.OpenSubKey (@"SOFTWARE\Microsoft\.NETFramework", false).GetValue ("sdkInstallRootv"+vers);
                string ildasmPath=System.IO.Path.Combine (sdkroot+"bin", "ildasm.exe");
                System.Diagnostics.ProcessStartInfo startinfo= new System.Diagnostics.ProcessStartInfo (ildasmPath, arguments);
                startinfo.UseShellExecute=false;
                startinfo.RedirectStandardOutput=true;
                System.Diagnostics.Process ildasm=new System.Diagnostics.Process ();
                ildasm.StartInfo=startinfo;
                ildasm.Start ();
                string salida=ildasm.StandardOutput.ReadToEnd();
                ildasm.WaitForExit ();
                salida=salida.Trim (new char[]{'\v'});
                salida=salida.Replace ("\r\r\n", "\r\n");

                // Uses the same trimming as mnuDis_Activate. A name with no dot keeps the whole
                // output.
                if (type.IndexOf (".")>-1) 
                {
                    string b1 = "// =============== CLASS MEMBERS DECLARATION ===================\r\n";
                    string f1 = "\r\n\r\n// =============================================================\r\n";
                    int comm=salida.IndexOf (b1);
                    salida=salida.Substring (comm+b1.Length);
                    comm=salida.IndexOf (f1);
                    salida=salida.Substring (0, comm);
                }
                try {
                    IntelliSense.DisForm.SetText (salida);
                    IntelliSense.DisForm.SetTitle (resx.GetString("Disassembled")+" ["+root.Text+"]"+item);
                    IntelliSense.DisForm.Show ();
                    IntelliSense.DisForm.Focus ();
                }
                catch 
                {
                    IntelliSense.diso=new ILIDE.frmDis();
                    IntelliSense.DisForm.SetText (salida);
                    IntelliSense.DisForm.SetTitle (resx.GetString("Disassembled")+" ["+root.Text+"]"+item);
                    IntelliSense.DisForm.Show ();
                    IntelliSense.DisForm.Focus ();
                }
            }
            if (treeAssemblies.SelectedNode.ImageIndex ==15) //ASSEMBLY
            {
                // The assembly node's tag holds its location. The item argument is an empty quoted
                // string.
                string assembly=Real((string) treeAssemblies.SelectedNode.Tag);
                string arguments = "\"" + assembly.Replace ("\"", "") + "\" /out=con /item=\"\"";

                string vers=System.Environment.Version.Major.ToString()+"."+System.Environment.Version.Minor.ToString();
                Microsoft.Win32.RegistryKey base1=Microsoft.Win32.Registry.LocalMachine;
                string sdkroot=(string)base1.OpenSubKey (@"SOFTWARE\Microsoft\.NETFramework", false).GetValue ("sdkInstallRootv"+vers);
                string ildasmPath=System.IO.Path.Combine (sdkroot+"bin", "ildasm.exe");
                System.Diagnostics.ProcessStartInfo startinfo= new System.Diagnostics.ProcessStartInfo (ildasmPath, arguments);
                startinfo.UseShellExecute=false;
                startinfo.RedirectStandardOutput=true;
                System.Diagnostics.Process ildasm=new System.Diagnostics.Process ();
                ildasm.StartInfo=startinfo;
                ildasm.Start ();
                string salida=ildasm.StandardOutput.ReadToEnd();
                ildasm.WaitForExit ();
                salida=salida.Trim (new char[]{'\v'});
                salida=salida.Replace ("\r\r\n", "\r\n");

                // Everything from the class structure banner onward is cut away, leaving only the
                // part before it.
                string un="\r\n//\r\n// ============== CLASS STRUCTURE DECLARATION ==================";
                int comm=salida.IndexOf (un);
                salida=salida.Substring (0, comm);
				
                try {
                    IntelliSense.DisForm.SetText (salida);
                    IntelliSense.DisForm.SetTitle (resx.GetString("Disassembled")+" ["+treeAssemblies.SelectedNode.Text+"]");
                    IntelliSense.DisForm.Show ();
                    IntelliSense.DisForm.Focus ();
                }
                catch 
                {
                    IntelliSense.diso=new ILIDE.frmDis();
                    IntelliSense.DisForm.SetText (salida);
                    IntelliSense.DisForm.SetTitle (resx.GetString("Disassembled")+" ["+treeAssemblies.SelectedNode.Text+"]");
                    IntelliSense.DisForm.Show ();
                    IntelliSense.DisForm.Focus ();
                }
            }
            // The resources folder shares image 18 with its children, so it is excluded by its
            // localized "{Resources}" text.
            if (treeAssemblies.SelectedNode.ImageIndex==18 && treeAssemblies.SelectedNode.Text!="{"+resx.GetString("Resources")+"}") 
            {
                //SAVE RESOURCE
                try 
                {
                    sD.Title="Guardar recurso";
                    sD.FileName=treeAssemblies.SelectedNode.Text;
                    if (sD.ShowDialog ()==DialogResult.OK) 
                    {
                    // A resource node's parent is the folder, and its grandparent is the assembly
                    // node, whose tag gives the location. The node text is the manifest resource
                    // name.
                    Assembly ass=Assembly.LoadFrom 
                        (Real((string) treeAssemblies.SelectedNode.Parent.Parent.Tag));
                    System.IO.Stream rec=ass.GetManifestResourceStream (treeAssemblies.SelectedNode.Text);
                    System.IO.FileStream sav=new System.IO.FileStream 
                        (sD.FileName, System.IO.FileMode.Create);
                    long largo=rec.Length;
                    // The stream is copied through one buffer of its whole length, so only
                    // resources shorter than Int32.MaxValue bytes are written. For a larger one, a
                    // message is shown and the created file is closed with nothing written.
                    if (largo<Int32.MaxValue) 
                    {
                        byte[] pos=new byte [(int)largo];
                        rec.Read (pos,0,(int)largo);
                        sav.Write (pos,0,(int)largo);
                        sav.Flush ();
                    }
                    else 
                    {
                        MessageBox.Show (resx.GetString("MoreThanMaxValueBytes"), "ILIDE#", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    sav.Close ();
                    rec.Close ();
                    }
                }
                catch 
                {
                    MessageBox.Show (resx.GetString("ErrorLoadRes"), "ILIDE#", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            
        }

        /// <summary>
        /// Applies the same renderer and registry checks as mnuContext_BeforePopup to the tree
        /// menu. The item's image follows the selected node, and its text switches to the
        /// save-resource string for image 18. Because the registry check comes last, saving a
        /// resource is also disabled when no SDK root is found.
        /// </summary>
        private void mnuContenxt2_BeforePopup(object sender, TD.SandBar.MenuPopupEventArgs e)
        {
            if (!IntelliSense.Everett)
            {
                menuBar1.Renderer= new TD.SandBar.WhidbeyRenderer();
            }
            else
            {
                menuBar1.Renderer= new TD.SandBar.Office2002Renderer();
            }
            if (treeAssemblies.SelectedNode != null)
            {
                mnuDisClass.ImageIndex=treeAssemblies.SelectedNode.ImageIndex;
                mnuDisClass.Enabled=true;
            }
            else
            {
                mnuDisClass.ImageIndex=567;
                mnuDisClass.Enabled=false;
            }
            if (mnuDisClass.ImageIndex == 18)
                mnuDisClass.Text=resx.GetString("SaveRes");
            else
                mnuDisClass.Text=resx.GetString("Disassemble");
            string vers=System.Environment.Version.Major.ToString()+"."+System.Environment.Version.Minor.ToString();
            Microsoft.Win32.RegistryKey base1=Microsoft.Win32.Registry.LocalMachine;
            string sdkroot=(string)base1.OpenSubKey (@"SOFTWARE\Microsoft\.NETFramework", false)?.GetValue ("sdkInstallRootv"+vers);
            if (sdkroot == "" || sdkroot == null)
            {
                mnuDisClass.Enabled= false;
                return;
            }
            if (mnuDisClass.Enabled)
            {
                mnuDisClass.Enabled=true;
            }
        }

        private void listI_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking runs the same action as the context menu item, when the menu would
            // enable it.
            mnuContext_BeforePopup(null,null);
            if (mnuDis.Enabled)
                mnuDis_Activate(null,null);
        }

        /// <summary>
        /// Double-clicking a tree node runs the node menu's action, when the menu would enable it.
        /// </summary>
        private void treeAssemblies_DoubleClick(object sender, System.EventArgs e)
        {
            mnuContenxt2_BeforePopup(null,null);
            if (mnuDisClass.Enabled)
                mnuDisClass_Activate(null,null);
        }
	}
}
