using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// Button, drop-down button, image or form of a ribbon group
    /// </summary>
    public class RibbonItem
    {
        /// <summary>
        /// Kinds of ribbon items
        /// </summary>
        public enum ControlType
        {
            Button,
            ButtonDropDownList,
            Image,
            Form
        }

        private ControlType m_Type;
        private string m_Name;
        private string m_ButtonText;
        private Image m_Image;
        private int m_Width;
        private int m_Height;
        private Font m_Font;
        private bool m_Enabled = true;
        private string m_ToolTipText;
        private Control m_Control;
        private RibbonFormItem[] m_FormItems = new RibbonFormItem[] { };
        private List<ButtonMenuItem> m_MenuItems = new List<ButtonMenuItem>();
        private bool m_Highlight;
        private RibbonControl.RibbonButtonClickEvent m_ButtonClick;
        private RibbonControl.RibbonButtonMenuEvent m_ButtonMenuEvent;

        /// <summary>
        /// Kind of control the item creates
        /// </summary>
        public ControlType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        /// <summary>
        /// Name of the item and of its control
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        /// <summary>
        /// Caption of the button
        /// </summary>
        public string ButtonText
        {
            get
            {
                return m_ButtonText;
            }
            set
            {
                m_ButtonText = value;
            }
        }

        /// <summary>
        /// Image of the button or image item
        /// </summary>
        public Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
            }
        }

        /// <summary>
        /// Width of the item
        /// </summary>
        public int Width
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
            }
        }

        /// <summary>
        /// Height of the button
        /// </summary>
        public int Height
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
            }
        }

        /// <summary>
        /// Font of the button
        /// </summary>
        public Font Font
        {
            get
            {
                return m_Font;
            }
            set
            {
                m_Font = value;
            }
        }

        /// <summary>
        /// Enable state of the item
        /// </summary>
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        /// <summary>
        /// Tooltip of the button
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return m_ToolTipText;
            }
            set
            {
                m_ToolTipText = value;
            }
        }

        /// <summary>
        /// Control created when the ribbon loads
        /// </summary>
        public Control Control
        {
            get
            {
                return m_Control;
            }
            set
            {
                m_Control = value;
            }
        }

        /// <summary>
        /// Labels and text boxes of a form item
        /// </summary>
        public RibbonFormItem[] FormItems
        {
            get
            {
                return m_FormItems;
            }
            set
            {
                m_FormItems = value;
            }
        }

        /// <summary>
        /// Entries of the drop-down menu
        /// </summary>
        public List<ButtonMenuItem> MenuItems
        {
            get
            {
                return m_MenuItems;
            }
        }

        /// <summary>
        /// Highlight state; the control gets a highlight back colour while it is set
        /// </summary>
        public bool Highlight
        {
            get
            {
                return m_Highlight;
            }
            set
            {
                m_Highlight = value;
                if (m_Control != null)
                {
                    m_Control.BackColor = value ? Color.LightSteelBlue : Color.Empty;
                }
            }
        }

        /// <summary>
        /// Button click handler
        /// </summary>
        public RibbonControl.RibbonButtonClickEvent ButtonClick
        {
            get
            {
                return m_ButtonClick;
            }
            set
            {
                m_ButtonClick = value;
            }
        }

        /// <summary>
        /// Menu entry handler
        /// </summary>
        public RibbonControl.RibbonButtonMenuEvent ButtonMenuEvent
        {
            get
            {
                return m_ButtonMenuEvent;
            }
            set
            {
                m_ButtonMenuEvent = value;
            }
        }

        /// <summary>
        /// Calls the button click handler, if there is one
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        public void OnButtonClick( object sender, EventArgs e )
        {
            if (m_ButtonClick != null)
            {
                m_ButtonClick( sender, e );
            }
        }

        /// <summary>
        /// Calls the menu entry handler, if there is one
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        public void OnButtonMenuItem( object sender, RibbonControlButtonMenuEventArgs e )
        {
            if (m_ButtonMenuEvent != null)
            {
                m_ButtonMenuEvent( sender, e );
            }
        }
    }
}
