using System;
using ICSharpCode.TextEditor;
using ICSharpCode.TextEditor.Gui.CompletionWindow;
using ILEditor;

namespace ILIDEAddins
{
    /// <summary>
    /// Completion entry for the IL editor. Each entry holds one description, an image index and an
    /// array of text, of which only the first element is ever inserted.
    /// </summary>
    public class ILIDEData : ICompletionData
    {
        string[] _text;
        int _imageindex;
        string _description;

        /// <summary>
        /// Crea un objeto ILIDEData
        /// </summary>
        /// <param name="Description">La descripción del código de autocompletado</param>
        /// <param name="ImageIndex">El índice de la imagen en el ImageList</param>
        /// <param name="Text">El texto que se insertará</param>
        public ILIDEData(string Description, int ImageIndex, string[] Text)
        {
            this._text = Text;
            this._imageindex = ImageIndex;
            this._description = Description;
        }
        /// <summary>
        /// Wraps the single text in a one-element array so the actions can always read element
        /// zero.
        /// </summary>
        public ILIDEData(string Description, int ImageIndex, string Text)
        {
            this._text = new string[] { Text };
            this._imageindex = ImageIndex;
            this._description = Description;
        }

        /// <summary>
        /// Obtiene la descripción del objeto de autocompletado
        /// </summary>
        public string Description
        {
            get { return this._description; }
        }
        /// <summary>
        /// Obtiene el text que se insertará en el código.
        /// </summary>
        public string[] Text
        {
            get { return this._text; }
        }
        /// <summary>
        /// Obtiene el índice del ImageList que se muestra al lado de la description
        /// </summary>
        public int ImageIndex
        {
            get { return this._imageindex; }
        }

        /// <summary>
        /// Se ejecuta cuando el usario pulsa la teclaInser y se inserta el código de autocompletado
        /// </summary>
        /// <param name="control">El control que solicitó el autocompletado)</param>
        public void InsertAction(TextEditorControl control)
        {
            // Inserts only the first element of the text array; an empty array throws here.
            control.ActiveTextAreaControl.TextArea.InsertString(this._text[0]);
        }
        /// <summary>
        /// Se ejecuta cuando el usario pulsa la tecla Tab y se inserta el código de autocompletado
        /// </summary>
        /// <param name="control">El control que solicitó el autocompletado)</param>
        public void TabAction(TextEditorControl control)
        {
            switch (this._imageindex)
            {
                case 3:
                case 5:
                case 7:
                    // Takes descriptions with no dot or with a dot after the first character; a
                    // description that starts with a dot is inserted whole below.
                    if (this._description.IndexOf(".") > 0 | this._description.IndexOf(".") == -1)
                    {
                        // Split(null) splits on whitespace, so firstWord is the first word of the
                        // description.
                        string firstWord = this._description.Split(null)[0];
                        if (firstWord != "class" && firstWord != "valuetype" && firstWord != "unsigned")
                        {
                            // Drops the first word. For "int32 Count" this inserts "Count"; with
                            // no space, IndexOf returns -1 and the whole description is kept.
                            string rest = this._description.Substring(this._description.IndexOf(' ') + 1);
                            control.ActiveTextAreaControl.TextArea.InsertString(rest);
                            return;
                        }
                        else
                        {
                            // Type keywords such as class, valuetype and unsigned come with one
                            // more word, so two words are dropped: "class Foo Bar" inserts "Bar".
                            string rest = this._description.Substring(this._description.IndexOf(' ') + 1);
                            rest = rest.Substring(rest.IndexOf(' ') + 1);
                            control.ActiveTextAreaControl.TextArea.InsertString(rest);
                            return;
                        }
                    }
                    else
                    {
                        control.ActiveTextAreaControl.TextArea.InsertString(this._description);
                        return;
                    }
                // Image indices other than 3, 5 and 7 insert the stored text instead of the
                // description.
                default:
                    control.ActiveTextAreaControl.TextArea.InsertString(this._text[0]);
                    break;
            }
        }
        /// <summary>
        /// Se ejecuta cuando el usario pulsa la tecla Enter y se inserta el código de autocompletado
        /// </summary>
        /// <remarks>
        /// Cuando se insertan en el código espacios de nombre o "Enter" se usa EnterAction 
        /// en lugar de InserAction o TabAction ya que facilita al usuario continuar trabajando
        /// ya que se sangra el código automáticamente
        /// </remarks>
        /// <param name="control">El control que solicitó el autocompletado)</param>
        public void EnterAction(TextEditorControl control)
        {
            // Reads the current line's indentation before inserting, so the new line starts at the
            // same level. The cast throws unless the document uses ILFormattingStrategy.
            string sangria = ((ILFormattingStrategy)control.Document.FormattingStrategy).GetIndentation(control.ActiveTextAreaControl.TextArea, control.ActiveTextAreaControl.Caret.Line);
            switch (this._imageindex)
            {
                case 3:
                case 5:
                case 7:
                    if (this._description.IndexOf(".") > 0 | this._description.IndexOf(".") == -1)
                    {
                        string firstWord = this._description.Split(null)[0];
                        if (firstWord != "class" && firstWord != "valuetype" && firstWord != "unsigned")
                        {
                            string rest = this._description.Substring(this._description.IndexOf(' ') + 1);
                            // Same trimming as TabAction, followed by a line break and the saved
                            // indentation.
                            control.ActiveTextAreaControl.TextArea.InsertString(rest + "\r\n" + sangria);
                            return;
                        }
                        else
                        {
                            string rest = this._description.Substring(this._description.IndexOf(' ') + 1);
                            rest = rest.Substring(rest.IndexOf(' ') + 1);
                            control.ActiveTextAreaControl.TextArea.InsertString(rest + "\r\n" + sangria);
                            return;
                        }
                    }
                    else
                    {
                        control.ActiveTextAreaControl.TextArea.InsertString(this._description + "\r\n" + sangria);
                        return;
                    }
                default:
                    control.ActiveTextAreaControl.TextArea.InsertString(this._text[0] + "\r\n" + sangria);
                    break;
            }
        }
    }
}
