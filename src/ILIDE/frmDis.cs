/*
 * Displays text in a resizable tool window filled by one text editor, which the constructor sets
 * to a smaller copy of the shared IntelliSense font and IL highlighting; callers then replace its
 * contents with SetText and its caption with SetTitle.
 */
namespace ILIDE {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using ICSharpCode.TextEditor;
	using ICSharpCode.TextEditor.Document;
	using ICSharpCode.TextEditor.Actions;
	using ICSharpCode.TextEditor.Util;

	public class frmDis : Form {
		private TextEditorControl txtDis;
		private System.ComponentModel.Container components = null;

		public frmDis() {
			InitializeComponent();
			
			txtDis.Font = IntelliSense.textFont;
			// Replaces the font set just above with the same face at 90 percent of its point size;
			// for example, 10 pt becomes 9 pt.
			txtDis.Font = new System.Drawing.Font(IntelliSense.textFont.Name, IntelliSense.textFont.SizeInPoints * 90 / 100);
			txtDis.TextEditorProperties.AutoInsertCurlyBracket = true;
			txtDis.TextEditorProperties.IndentStyle = IndentStyle.Auto;
			txtDis.Document.TextEditorProperties.AutoInsertCurlyBracket = true;
			txtDis.Document.TextEditorProperties.EnableFolding = true;
			txtDis.SetHighlighting("IL");
		}

		public void SetText(string texto) {
			txtDis.Text = texto;
			// Passing true also repaints the editor's child controls after the whole text is
			// replaced.
			txtDis.Invalidate(true);
		}

		public void SetTitle(string titulo) {
			this.Text = titulo;
		}

		protected override void Dispose( bool disposing ) {
			// Owned components are released only on an explicit dispose.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmDis));
			this.txtDis = new ICSharpCode.TextEditor.TextEditorControl();
			this.SuspendLayout();
			// 
			// txtDis
			// 
			this.txtDis.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtDis.Encoding = ((System.Text.Encoding)(resources.GetObject("txtDis.Encoding")));
			this.txtDis.Location = new System.Drawing.Point(0, 0);
			this.txtDis.Name = "txtDis";
			this.txtDis.ShowEOLMarkers = true;
			this.txtDis.ShowSpaces = true;
			this.txtDis.ShowTabs = true;
			this.txtDis.ShowVRuler = true;
			this.txtDis.Size = new System.Drawing.Size(568, 386);
			this.txtDis.TabIndex = 0;
			// 
			// frmDis
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 386);
			this.Controls.Add(this.txtDis);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmDis";
			this.Text = "Desensamblado";
			this.Load += new System.EventHandler(this.frmDis_Load);
			this.ResumeLayout(false);
		}

		private void frmDis_Load(object sender, System.EventArgs e) {

		}
	}
}
