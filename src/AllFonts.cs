/*
 * Holds a font and a color for each of seven names (normal, ins, types, comment, string, md,
 * mdPoint) as public fields, marked serializable so a whole set can be stored and restored.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Document;
using ICSharpCode.TextEditor.Actions;
using System.Xml.Serialization;
using System.Resources;

/*****Clase que maneja todas las fuentes************/
[Serializable()]
public class AllFonts
{
	public System.Drawing.Font normalFont;
	public System.Drawing.Font insFont;
	public System.Drawing.Font typesFont;
	public System.Drawing.Font commentFont;
	public System.Drawing.Font stringFont;
	public System.Drawing.Font mdFont;
	public System.Drawing.Font mdPointFont;

	/// <summary>
	/// Color is a struct, so an unset color field is an empty color rather than null, unlike the
	/// Font fields above.
	/// </summary>
	public System.Drawing.Color normalColor;
	public System.Drawing.Color insColor;
	public System.Drawing.Color typesColor;
	public System.Drawing.Color commentColor;
	public System.Drawing.Color stringColor;
	public System.Drawing.Color mdColor;
	public System.Drawing.Color mdPointColor;
}
