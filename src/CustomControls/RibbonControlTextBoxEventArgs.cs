using System;

namespace CustomControls
{
    /// <summary>
    /// Arguments of a text box changed event
    /// </summary>
    public class RibbonControlTextBoxEventArgs : EventArgs
    {
        private string m_Text;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Text">Text of the text box</param>
        public RibbonControlTextBoxEventArgs( string Text )
        {
            m_Text = Text;
        }

        /// <summary>
        /// Text of the text box
        /// </summary>
        public string Text
        {
            get
            {
                return m_Text;
            }
        }
    }
}
