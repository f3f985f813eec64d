/*
 * Keeps settings and state for the whole application in static fields of IntelliSense, so every
 * editor control reads the same font, parser, ILX compiler paths and flags. Also defines
 * Reference, a pair of an alias and a real path.
 */
using System.Windows.Forms;
using System.IO;
using Parser;

namespace ILIDE
{
    public struct Reference
    {
        public string Alias;
        public string RealPath;

        public Reference(string Alias, string Path)
        {
            this.Alias = Alias;
            this.RealPath = Path;
        }
    }

    public class IntelliSense
    {
        #region Atributos
        /// <summary>
        /// When true, the editor's key handler returns at once, so no parsing is done and no
        /// completion list opens.
        /// </summary>
        public static bool noIS=false;
        public static System.Drawing.Font textFont;		
		public static Reference[] refs;
		public static Global parser;
		public static string[] ass=null;
		public static bool Everett;
        public static frmDis diso=null;
		public static bool ILXSupport=false;
		public static bool GenericILX=false;
		public static string ILXComp="";
		public static string ILXConv="";
		public static string ILXLib="";
		public static ProgressBar pBar;
        #endregion

        /// <summary>
        /// Form principal del Desensamblador
        /// </summary>
        public static frmDis DisForm
        {
            get
            {
                // The form is created on first access and the same instance is returned
                // afterwards; diso is public, so setting it to null makes the next access build a
                // new form.
                if (diso==null)
                {
                    diso = new frmDis();
                }
                return diso;
            }
        }
    }

    
}
