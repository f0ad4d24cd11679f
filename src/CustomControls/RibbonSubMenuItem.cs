using System.Drawing;

namespace CustomControls
{
    /// <summary>
    /// Entry of the submenu of a button menu item
    /// </summary>
    public class RibbonSubMenuItem
    {
        private string m_Text;
        private Image m_Icon;
        private MenuAction m_Action;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Text">Entry text</param>
        /// <param name="Icon">Entry image</param>
        /// <param name="Action">Action reported when the entry is picked</param>
        public RibbonSubMenuItem( string Text, Image Icon, MenuAction Action )
        {
            m_Text = Text;
            m_Icon = Icon;
            m_Action = Action;
        }

        /// <summary>
        /// Entry text
        /// </summary>
        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        /// <summary>
        /// Entry image
        /// </summary>
        public Image Icon
        {
            get
            {
                return m_Icon;
            }
        }

        /// <summary>
        /// Action reported when the entry is picked
        /// </summary>
        public MenuAction Action
        {
            get
            {
                return m_Action;
            }
        }
    }
}
