/*
 * Modal dialog showing assembler output under a result line that defaults to success. Callers fill
 * textBox1 and, on failure, hide pictBien to uncover pictMal and replace lblResult's text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Descripción breve de frmCompile.
/// </summary>
public class frmCompile : System.Windows.Forms.Form
{
	private System.Windows.Forms.PictureBox pictMal;
	public System.Windows.Forms.TextBox textBox1;
	/// <summary>
	/// The same button is both the accept and cancel button, so Enter or Escape closes the dialog.
	/// </summary>
	private System.Windows.Forms.Button button;
	public System.Windows.Forms.Label lblResult;
	public System.Windows.Forms.PictureBox pictBien;

	public frmCompile()
	{
		//
		// Necesario para admitir el Diseñador de Windows Forms
		//
		InitializeComponent();
	}

	#region Código generado por el Diseñador de Windows Forms
	/// <summary>
	/// Método necesario para admitir el Diseñador, no se puede modificar
	/// el contenido de este método con el editor de código.
	/// </summary>
	private void InitializeComponent()
	{
		System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCompile));
		this.pictBien = new System.Windows.Forms.PictureBox();
		this.lblResult = new System.Windows.Forms.Label();
		this.button = new System.Windows.Forms.Button();
		this.textBox1 = new System.Windows.Forms.TextBox();
		this.pictMal = new System.Windows.Forms.PictureBox();
		this.SuspendLayout();
		// 
		// pictBien
		// 
		this.pictBien.Image = ((System.Drawing.Image)(resources.GetObject("pictBien.Image")));
		this.pictBien.Location = new System.Drawing.Point(8, 4);
		this.pictBien.Name = "pictBien";
		this.pictBien.Size = new System.Drawing.Size(34, 34);
		this.pictBien.TabIndex = 0;
		this.pictBien.TabStop = false;
		// 
		// lblResult
		// 
		this.lblResult.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.lblResult.Location = new System.Drawing.Point(42, 10);
		this.lblResult.Name = "lblResult";
		this.lblResult.Size = new System.Drawing.Size(518, 26);
		this.lblResult.TabIndex = 2;
		this.lblResult.Text = "Compilation OK";
		this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		// 
		// button
		// 
		this.button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		this.button.Location = new System.Drawing.Point(4, 208);
		this.button.Name = "button";
		this.button.Size = new System.Drawing.Size(556, 30);
		this.button.TabIndex = 4;
		this.button.Text = "&OK";
		// 
		// textBox1
		// 
		this.textBox1.Font = new System.Drawing.Font("Lucida Console", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.textBox1.Location = new System.Drawing.Point(4, 42);
		this.textBox1.Multiline = true;
		this.textBox1.Name = "textBox1";
		this.textBox1.Size = new System.Drawing.Size(556, 162);
		this.textBox1.TabIndex = 3;
		this.textBox1.Text = "";
		// 
		// pictMal
		// 
		this.pictMal.Image = ((System.Drawing.Image)(resources.GetObject("pictMal.Image")));
		this.pictMal.Location = new System.Drawing.Point(8, 4);
		this.pictMal.Name = "pictMal";
		this.pictMal.Size = new System.Drawing.Size(36, 36);
		this.pictMal.TabIndex = 1;
		this.pictMal.TabStop = false;
		// 
		// frmCompile
		// 
		this.AcceptButton = this.button;
		this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
		this.CancelButton = this.button;
		this.ClientSize = new System.Drawing.Size(564, 242);
		this.Controls.Add(this.button);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.lblResult);
		this.Controls.Add(this.pictBien);
		this.Controls.Add(this.pictMal);
		this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "frmCompile";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Compilation Results";
		this.ResumeLayout(false);

	}
	#endregion
}
