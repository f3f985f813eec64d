using System.Windows.Forms;

namespace Parser
{
    /// <summary>
    /// Represents a .module extern token
    /// </summary>
    public class ModuleExtern : Token
    {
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
