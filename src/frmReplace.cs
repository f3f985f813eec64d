/*
 * Runs a regular-expression find-and-replace dialog against a text editor control attached through
 * Link. Find Next either starts a new search or continues one. A new search takes the text for the
 * chosen scope (whole document, from the caret, or the selection) and matches it. A continued
 * search calls NextMatch on the last Match, and each hit is selected and scrolled into view. Match
 * indexes are relative to the searched substring, so the scope's start offset is kept in
 * CaretStart and added back. The newSearch flag picks the path: linking, unlinking, editing the
 * pattern, changing scope or replacing sets it, and a successful match clears it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.Text.RegularExpressions;
using ICSharpCode.TextEditor.Document;


public class frmReplace : System.Windows.Forms.Form
{
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox txtBuscar;
	private System.Windows.Forms.CheckBox chkCase;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.RadioButton rdoDoc;
	private System.Windows.Forms.RadioButton rdoSel;
	private System.Windows.Forms.Button button1;
	private System.Windows.Forms.RadioButton rdoCursor;
	/// <summary>
	/// The editor every search and edit acts on. The handlers dereference it without a null check,
	/// so the buttons stay disabled while it is null.
	/// </summary>
	private ICSharpCode.TextEditor.TextAreaControl area;
	/// <summary>
	/// The last match, kept so Find Next can continue with NextMatch; it is only used while
	/// newSearch is false.
	/// </summary>
	private Match m;
	/// <summary>
	/// Document offset where the searched text began. For example, searching from caret offset 120
	/// with a match at index 5 selects from document offset 125.
	/// </summary>
	private int CaretStart;
	private Button button2;
	private Button button3;
	private TextBox txtReemplazar;
	private Label label2;
	private System.ComponentModel.Container components = null;
	/// <summary>
	/// True when the next Find Next must rebuild the search text and regex instead of reusing m.
	/// </summary>
	private bool newSearch = true;
	
	/// <summary>
	/// Resource table for every caption and message text, loaded from the assembly that contains
	/// ILIDE.frmSplash.
	/// </summary>
	private System.Resources.ResourceManager resx = new System.Resources.ResourceManager("ILIDE.strings", typeof(ILIDE.frmSplash).Assembly);
	
	public frmReplace()
	{
		InitializeComponent();
		// These assignments overwrite the designer captions, so the resource keys decide what the
		// user sees.
		this.Text = resx.GetString("Replace");
		label1.Text = resx.GetString("Find") + ":";
		label2.Text = resx.GetString("Replace") + ":";
		chkCase.Text = resx.GetString("MatchCase");
		groupBox1.Text = resx.GetString("FindIn");
		rdoDoc.Text = resx.GetString("FindAllDoc");
		rdoCursor.Text = resx.GetString("FindFromCursor");
		rdoSel.Text = resx.GetString("FindSelection");
		button1.Text = resx.GetString("FindNext");
		button2.Text = resx.GetString("Replace");
		button3.Text = resx.GetString("ReplaceAll");
	}

	/// <summary> 
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if(disposing)
			if (components != null)
				components.Dispose();
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmReplace));
		label1 = new System.Windows.Forms.Label();
		txtBuscar = new System.Windows.Forms.TextBox();
		this.chkCase = new System.Windows.Forms.CheckBox();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.rdoCursor = new System.Windows.Forms.RadioButton();
		this.rdoSel = new System.Windows.Forms.RadioButton();
		this.rdoDoc = new System.Windows.Forms.RadioButton();
		this.button1 = new System.Windows.Forms.Button();
		this.button2 = new System.Windows.Forms.Button();
		this.button3 = new System.Windows.Forms.Button();
		this.label2 = new System.Windows.Forms.Label();
		this.txtReemplazar = new System.Windows.Forms.TextBox();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// label1
		// 
		this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label1.Location = new System.Drawing.Point(4, 8);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(72, 16);
		this.label1.TabIndex = 0;
		this.label1.Text = "Buscar:";
		// 
		// txtBuscar
		// 
		this.txtBuscar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.txtBuscar.Location = new System.Drawing.Point(80, 4);
		this.txtBuscar.Name = "txtBuscar";
		this.txtBuscar.Size = new System.Drawing.Size(288, 21);
		this.txtBuscar.TabIndex = 1;
		this.txtBuscar.Text = "";
		this.txtBuscar.TextChanged += new System.EventHandler(this.txtBuscar_TextChanged);
		// 
		// chkCase
		// 
		this.chkCase.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.chkCase.Location = new System.Drawing.Point(8, 60);
		this.chkCase.Name = "chkCase";
		this.chkCase.Size = new System.Drawing.Size(196, 16);
		this.chkCase.TabIndex = 4;
		this.chkCase.Text = "Coindidir mayúsuculas/minúsculas";
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.rdoCursor);
		this.groupBox1.Controls.Add(this.rdoSel);
		this.groupBox1.Controls.Add(this.rdoDoc);
		this.groupBox1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.groupBox1.Location = new System.Drawing.Point(8, 84);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(164, 84);
		this.groupBox1.TabIndex = 5;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "Buscar en";
		// 
		// rdoCursor
		// 
		this.rdoCursor.Checked = true;
		this.rdoCursor.Cursor = System.Windows.Forms.Cursors.Default;
		this.rdoCursor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.rdoCursor.Location = new System.Drawing.Point(8, 44);
		this.rdoCursor.Name = "rdoCursor";
		this.rdoCursor.Size = new System.Drawing.Size(144, 16);
		this.rdoCursor.TabIndex = 1;
		this.rdoCursor.TabStop = true;
		this.rdoCursor.Text = "Desde el cursor";
		this.rdoCursor.CheckedChanged += new System.EventHandler(this.rdoCursor_CheckedChanged);
		// 
		// rdoSel
		// 
		this.rdoSel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.rdoSel.Location = new System.Drawing.Point(8, 64);
		this.rdoSel.Name = "rdoSel";
		this.rdoSel.Size = new System.Drawing.Size(144, 16);
		this.rdoSel.TabIndex = 2;
		this.rdoSel.Text = "Sólo la selección";
		this.rdoSel.CheckedChanged += new System.EventHandler(this.rdoSel_CheckedChanged);
		// 
		// rdoDoc
		// 
		this.rdoDoc.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.rdoDoc.Location = new System.Drawing.Point(8, 24);
		this.rdoDoc.Name = "rdoDoc";
		this.rdoDoc.Size = new System.Drawing.Size(144, 16);
		this.rdoDoc.TabIndex = 0;
		this.rdoDoc.Text = "Todo el documento";
		this.rdoDoc.CheckedChanged += new System.EventHandler(this.rdoDoc_CheckedChanged);
		// 
		// button1
		// 
		this.button1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.button1.Location = new System.Drawing.Point(176, 88);
		this.button1.Name = "button1";
		this.button1.Size = new System.Drawing.Size(192, 23);
		this.button1.TabIndex = 6;
		this.button1.Text = "&Buscar siguiente";
		this.button1.Click += new System.EventHandler(this.button1_Click);
		// 
		// button2
		// 
		this.button2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.button2.Location = new System.Drawing.Point(176, 116);
		this.button2.Name = "button2";
		this.button2.Size = new System.Drawing.Size(192, 23);
		this.button2.TabIndex = 7;
		this.button2.Text = "&Reemplazar";
		this.button2.Click += new System.EventHandler(this.button2_Click);
		// 
		// button3
		// 
		this.button3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.button3.Location = new System.Drawing.Point(176, 144);
		this.button3.Name = "button3";
		this.button3.Size = new System.Drawing.Size(192, 23);
		this.button3.TabIndex = 8;
		this.button3.Text = "Reemplazar &todo";
		this.button3.Click += new System.EventHandler(this.button3_Click);
		// 
		// label2
		// 
		this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.label2.Location = new System.Drawing.Point(4, 36);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(72, 16);
		this.label2.TabIndex = 2;
		this.label2.Text = "Reemplazar:";
		// 
		// txtReemplazar
		// 
		this.txtReemplazar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.txtReemplazar.Location = new System.Drawing.Point(80, 32);
		this.txtReemplazar.Name = "txtReemplazar";
		this.txtReemplazar.Size = new System.Drawing.Size(288, 21);
		this.txtReemplazar.TabIndex = 3;
		this.txtReemplazar.Text = "";
		// 
		// frmReplace
		// 
		this.AcceptButton = this.button1;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(372, 172);
		this.Controls.Add(this.txtReemplazar);
		this.Controls.Add(this.txtBuscar);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.button3);
		this.Controls.Add(this.button2);
		this.Controls.Add(this.button1);
		this.Controls.Add(this.groupBox1);
		this.Controls.Add(this.chkCase);
		this.Controls.Add(this.label1);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmReplace";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Reemplazar";
		this.TopMost = true;
		this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSearch_Closing);
		this.Load += new System.EventHandler(this.frmSearch_Load);
		this.groupBox1.ResumeLayout(false);
		this.ResumeLayout(false);

	}
	
	private void frmSearch_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		
	}

	/// <summary>
	/// Attaches the dialog to an editor and enables the buttons; resetting newSearch stops a match
	/// from a previous editor being continued.
	/// </summary>
	public void Link(ICSharpCode.TextEditor.TextAreaControl textArea)
	{
		area = textArea;
		button1.Enabled = true;
		button2.Enabled = true;
		button3.Enabled = true;
		newSearch = true;
	}
	
	/// <summary>
	/// Detaches the editor and disables the buttons, because every handler dereferences area.
	/// </summary>
	public void UnLink()
	{
		area = null;
		button1.Enabled = false;
		button2.Enabled = false;
		button3.Enabled = false;
		newSearch = true;
	}

	/// <summary>
	/// Both boxes must be non-blank after trimming, or the click does nothing.
	/// </summary>
	private void button1_Click(object sender, System.EventArgs e)
	{
		if(txtBuscar.Text.Trim() != "" && txtReemplazar.Text.Trim() != "")
		{
			if(!newSearch) // Continuar busqueda
			{
				// NextMatch keeps walking the text snapshot taken when the search began, so
				// offsets come from CaretStart and not from the current caret.
				m = m.NextMatch();
				if(m.Success)
				{
					// With CaretStart 40, m.Index 7 and a three-character match, the selection
					// runs from offset 47 to 50.
					int start = CaretStart + m.Index;
					int end = CaretStart + (m.Index + m.Value.Length);
					Point startP = area.Document.OffsetToPosition(start);
					Point endP = area.Document.OffsetToPosition(end);
					area.SelectionManager.ClearSelection();
					DefaultSelection s = new DefaultSelection(area.Document, startP, endP);
					area.SelectionManager.SetSelection(s);
					// Leaving the caret at the match end lets a later search from the cursor start
					// past this hit.
					area.Caret.Position = endP;
					area.ScrollToCaret();
				}
				else
				{
					newSearch = true;
					// If a previous hit is still selected, the message says there are no more
					// matches; otherwise it says the text was not found.
					if(area.SelectionManager.SelectedText.ToUpper() == txtBuscar.Text.ToUpper())
						MessageBox.Show(resx.GetString("NoMoreMatches"), "ILIDE#",
						                MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(resx.GetString("NotFound"), "ILIDE#",
						                MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			else // Nueva busqueda
			{
				int offset = 0;
				int size = 0;
				int len;
				string re = txtBuscar.Text;
				string text = "";
				if(rdoDoc.Checked)
				{
					offset = 0;
					size = len = area.Document.TextLength;
					text = area.Document.TextContent;
				}
				else if(rdoCursor.Checked)
				{
					offset = area.Caret.Offset;
					// When the selection already equals the pattern text (ignoring case), the
					// search starts after it so the same hit is not found again.
					if(area.SelectionManager.SelectedText.ToUpper() == txtBuscar.Text.ToUpper())
					{
						offset = area.SelectionManager.SelectionCollection[0].EndOffset;
					}
					size = area.Document.TextLength;
					// The rest of the document: a 200-character document searched from offset 150
					// gives 50 characters.
					len = size - offset;
					text = area.Document.GetText(offset, len);
				}
				else if(rdoSel.Checked)
				{
					// With no selection, indexing SelectionCollection[0] throws; the catch reports
					// it and stops.
					try
					{
						offset = area.SelectionManager.SelectionCollection[0].Offset;
						len = area.SelectionManager.SelectionCollection[0].Length;
						text = area.Document.GetText(offset, len);
					}
					catch
					{
						MessageBox.Show(resx.GetString("NoSelection"), "ILIDE#",
						                MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}
				Regex regex = null;
				try
				{
					// The case-insensitive regex is built first and replaced by a case-sensitive
					// one when Match case is checked. An invalid pattern throws here and is
					// reported.
					regex = new Regex(re, RegexOptions.IgnoreCase);
					if(chkCase.Checked)
					{
						regex = new Regex(re);
					}
				}
				catch
				{
					MessageBox.Show(resx.GetString("RegexError"), "ILIDE#",
					                MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				m = regex.Match(text);
				if(m.Success)
				{
					newSearch = false;
					// CaretStart is recorded only on success, so a continued search always uses
					// this search's scope start.
					CaretStart = offset;
					int start = offset + m.Index;
					int end = offset + (m.Index + m.Value.Length);
					Point startP = area.Document.OffsetToPosition(start);
					Point endP = area.Document.OffsetToPosition(end);
					area.SelectionManager.ClearSelection();
					DefaultSelection s = new DefaultSelection(area.Document, startP, endP);
					area.SelectionManager.SetSelection(s);
					area.Caret.Position = endP;
					area.ScrollToCaret();
				}
				else
				{
					newSearch = true;
					if(area.SelectionManager.SelectedText.ToUpper() == txtBuscar.Text.ToUpper())
						MessageBox.Show(resx.GetString("NoMoreMatches"), "ILIDE#",
						                MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(resx.GetString("NotFound"), "ILIDE#",
						                MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
	}
	
	private void frmSearch_Load(object sender, System.EventArgs e)
	{
	}

	private void txtBuscar_TextChanged(object sender, System.EventArgs e)
	{
		// A changed pattern makes the stored match meaningless.
		newSearch = true;
	}

	private void rdoDoc_CheckedChanged(object sender, System.EventArgs e)
	{
		// Changing scope forces the next Find Next to rebuild its text.
		newSearch = true;
	}

	private void rdoCursor_CheckedChanged(object sender, System.EventArgs e)
	{
		newSearch = true;
	}

	private void rdoSel_CheckedChanged(object sender, System.EventArgs e)
	{
		newSearch = true;
	}

	/// <summary>
	/// Rewrites the whole scope in one Regex.Replace call, so the replacement string can use the
	/// usual $-style group substitutions.
	/// </summary>
	private void button3_Click(object sender, EventArgs e)
	{
		if(txtBuscar.Text.Trim() != "" && txtBuscar.Text.Trim() != "")
		{
			int offset = 0;
			int size = 0;
			int len = 0;
			string re = txtBuscar.Text;
			string text = "";
			if(rdoDoc.Checked)
			{
				offset = 0;
				size = len = area.Document.TextLength;
				text = area.Document.TextContent;
			}
			else if(rdoCursor.Checked)
			{
				offset = area.Caret.Offset;
				if(area.SelectionManager.SelectedText.ToUpper() == txtBuscar.Text.ToUpper())
				{
					offset = area.SelectionManager.SelectionCollection[0].EndOffset;
				}
				size = area.Document.TextLength;
				len = size - offset;
				text = area.Document.GetText(offset, len);
			}
			else if(rdoSel.Checked)
			{
				try
				{
					offset = area.SelectionManager.SelectionCollection[0].Offset;
					len = area.SelectionManager.SelectionCollection[0].Length;
					text = area.Document.GetText(offset, len);
				}
				catch
				{
					MessageBox.Show(resx.GetString("NoSelection"), "ILIDE#",
					                MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
			}
			MessageBox.Show(text);
			try
			{
				string REs = "";
				if(!chkCase.Checked)
				{
					REs = Regex.Replace(text, re, txtReemplazar.Text, RegexOptions.IgnoreCase);
				}
				else
				{
					REs = Regex.Replace(text, re, txtReemplazar.Text);
				}

				// The range is taken from offset and len, which describe the scope before the
				// edit.
				Point start = area.Document.OffsetToPosition(offset);
				int end_offset = offset + len;
				Point end = area.Document.OffsetToPosition(end_offset);
				DefaultSelection s = new DefaultSelection(area.Document, start, end);
				area.SelectionManager.SetSelection(s);
				// Removing the old range and inserting the result at the same offset leaves text
				// outside the scope untouched. For example, scope 10 to 30 replaced by a
				// 25-character result then spans 10 to 35.
				area.SelectionManager.RemoveSelectedText();
				area.Document.Insert(offset, REs);
				area.Caret.Position = end;
				area.ScrollToCaret();
				area.Invalidate(true);
			}
			catch
			{
				// Any failure in the pattern, the replacement or the edit lands here.
				MessageBox.Show(resx.GetString("ReplaceError"), "ILIDE#",
				                MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
	    }			 
	}

	/// <summary>
	/// Replaces the current selection only when it equals the pattern as plain text, then searches
	/// onward from the inserted text.
	/// </summary>
	private void button2_Click(object sender, EventArgs e)
	{
		if(txtBuscar.Text.Trim() != "" && txtReemplazar.Text.Trim() != "")
		{
		    // Set first, so the next search is rebuilt even when nothing is replaced.
		    newSearch = true;
			bool reti = false;
			int Caret_offset = 0;
			if(chkCase.Checked)
			{
				// With Match case checked, the comparison is exact; otherwise both sides are
				// upper-cased.
				if(area.SelectionManager.SelectedText == txtBuscar.Text)
				{
					reti = true;
					int offset = area.SelectionManager.SelectionCollection[0].Offset;
					int length = area.SelectionManager.SelectionCollection[0].Length;
					area.SelectionManager.RemoveSelectedText();
					area.Document.Insert(offset, txtReemplazar.Text);
					// A selection at offset 30 replaced by "abc" puts the search start at 33.
					Caret_offset = offset + txtReemplazar.TextLength;
				}
			}
			else
			{
				if(area.SelectionManager.SelectedText.ToUpper() == txtBuscar.Text.ToUpper())
				{
					reti = true;
					int offset = area.SelectionManager.SelectionCollection[0].Offset;
					int length = area.SelectionManager.SelectionCollection[0].Length;
					area.SelectionManager.RemoveSelectedText();
					area.Document.Insert(offset, txtReemplazar.Text);
					Caret_offset = offset + txtReemplazar.TextLength;
				}
			}
			if(reti)
			{
				// Switching to From cursor matches what the follow-up search does. If the button
				// was not already checked, its CheckedChanged handler sets newSearch again, before
				// the match below clears it.
				rdoCursor.Checked = true;
			    int offset = Caret_offset;
			    int size = area.Document.TextLength;
			    int len = size - offset;
			    // Searching only after the inserted text keeps the replacement from being matched
			    // again.
			    string text = area.Document.GetText(offset, len);
			    string re = txtBuscar.Text;
			    Regex regex = null;
			    try
			    {
				    regex = new Regex(re, RegexOptions.IgnoreCase);
				    if(chkCase.Checked)
				    {
					    regex = new Regex(re);
				    }
			    }
			    catch
			    {
				    MessageBox.Show(resx.GetString("RegexError"), "ILIDE#",
				                    MessageBoxButtons.OK, MessageBoxIcon.Error);
				    return;
			    }
			    m = regex.Match(text);
			    if(m.Success)
			    {
				    // With m and CaretStart set and newSearch cleared, the next Find Next
				    // continues from this match.
				    newSearch = false;
				    CaretStart = offset;
				    int start = offset + m.Index;
				    int end = offset + (m.Index + m.Value.Length);
				    Point startP = area.Document.OffsetToPosition(start);
				    Point endP = area.Document.OffsetToPosition(end);
				    area.SelectionManager.ClearSelection();
				    DefaultSelection s = new DefaultSelection(area.Document, startP, endP);
				    area.SelectionManager.SetSelection(s);
				    area.Caret.Position = endP;
				    area.ScrollToCaret();
			    }
			    else
			    {
				    newSearch = true;
				    if(area.SelectionManager.SelectedText.ToUpper() == txtBuscar.Text.ToUpper())
					    MessageBox.Show(resx.GetString("NoMoreMatches"), "ILIDE#",
					                    MessageBoxButtons.OK, MessageBoxIcon.Information);
				    else
					    MessageBox.Show(resx.GetString("NotFound"), "ILIDE#",
					                    MessageBoxButtons.OK, MessageBoxIcon.Information);
			    }
			}
		}
	}
}
