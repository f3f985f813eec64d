namespace ILIDE
{
	/// <summary>Names the assembly that holds the string table ILIDE.strings.</summary>
	public class frmSplash : System.Windows.Forms.Form
	{
	}
}
