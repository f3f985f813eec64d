/*
 * Builds a fixed-size dialog with no maximize or minimize box, centred on its owner, showing the
 * program's name in 14-point bold and an OK button that Enter also presses.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MyFormProject
{
	/// <summary>Help > About: the program's name and an OK button.</summary>
	public class frmAbout : Form
	{
		public frmAbout()
		{
			Label name = new Label();
			name.Text = "ILIDE#";
			name.Font = new Font(Font.FontFamily, 14, FontStyle.Bold);
			name.Location = new Point(12, 12);
			name.AutoSize = true;
			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Location = new Point(100, 60);
			Controls.Add(name);
			Controls.Add(ok);
			AcceptButton = ok;
			Text = "About ILIDE#";
			ClientSize = new Size(260, 96);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
		}
	}
}
