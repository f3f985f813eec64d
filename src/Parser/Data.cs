using System;
using System.Windows.Forms;

namespace Parser
{
    /// <summary>
    /// Represents a .data token
    /// </summary>
    public class Data : Token
    {
        /// <summary>
        /// Type, Value and Count are left unassigned by Fill, so every one stays null after
        /// parsing.
        /// </summary>
        public string Type;
        public string Value;
        public string Count;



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
