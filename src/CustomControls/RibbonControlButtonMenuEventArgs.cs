using System;

namespace CustomControls
{
    /// <summary>
    /// Arguments of a button menu event
    /// </summary>
    public class RibbonControlButtonMenuEventArgs : EventArgs
    {
        private object m_Tag;
        private MenuAction m_Action;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Tag">Tag of the picked menu item</param>
        /// <param name="Action">Action picked</param>
        public RibbonControlButtonMenuEventArgs( object Tag, MenuAction Action )
        {
            m_Tag = Tag;
            m_Action = Action;
        }

        /// <summary>
        /// Tag of the picked menu item
        /// </summary>
        public object Tag
        {
            get
            {
                return m_Tag;
            }
        }

        /// <summary>
        /// Action picked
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
