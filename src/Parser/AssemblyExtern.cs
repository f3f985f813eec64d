using System.Windows.Forms;

namespace Parser
{
    /// <summary>
    /// Represents a .assembly extern token
    /// </summary>
    public class AssemblyExtern : Token
    {
        /// <summary>
        /// Stays null until Fill assigns it, and Fill never assigns anything, so this is null for
        /// every parsed token.
        /// </summary>
        public string Alias = null;

        /// <summary>
        /// Fills this object with values from the text parameter
        /// </summary>
        /// <remarks>
        /// Remember to numerate the lines offsetting initLine.
        /// If you are analyzing a global parameter file, initLine should be 0.
        /// </remarks>
        public override void Fill(string text, int initLine)
        {
            
        }
    }
}
