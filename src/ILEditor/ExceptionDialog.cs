/*
 * Builds the error window: the exception's message, type and stack trace in a read-only scrolling
 * box, over a strip whose buttons close a modal showing with Abort or Ignore.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ILEditor
{
	/// <summary>
	/// Shows an exception's message, type and stack. Abort ends the program (the caller acts on
	/// DialogResult.Abort); Continue goes on.
	/// </summary>
	public class ExceptionDialog : Form
	{
		public ExceptionDialog(Exception exception)
		{
			TextBox details = new TextBox();
			details.Multiline = true;
			details.ReadOnly = true;
			details.ScrollBars = ScrollBars.Both;
			details.Dock = DockStyle.Fill;
			details.Text = exception.Message + "\r\n\r\n" + exception.GetType() + "\r\n\r\n" + exception.StackTrace;
			Button abort = new Button();
			abort.Text = "&Abort";
			abort.DialogResult = DialogResult.Abort;
			abort.Location = new Point(8, 8);
			Button goOn = new Button();
			goOn.Text = "&Continue";
			goOn.DialogResult = DialogResult.Ignore;
			goOn.Location = new Point(96, 8);
			Panel buttons = new Panel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 40;
			buttons.Controls.Add(abort);
			buttons.Controls.Add(goOn);
			// Added before the strip because Windows Forms docks from the end of the collection
			// backwards, so the strip takes the bottom first and the box fills the rest.
			Controls.Add(details);
			Controls.Add(buttons);
			Text = "ILIDE# - Error";
			ClientSize = new Size(480, 300);
			AcceptButton = goOn;
			CancelButton = goOn;
			StartPosition = FormStartPosition.CenterScreen;
		}
	}
}
