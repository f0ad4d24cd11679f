using System.Drawing;
using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// Label or text box of a form ribbon item
    /// </summary>
    public class RibbonFormItem
    {
        /// <summary>
        /// Kinds of form items
        /// </summary>
        public enum FormControlType
        {
            Label,
            TextBox
        }

        private FormControlType m_Type;
        private string m_Name;
        private string m_Text = "";
        private string m_TextBoxEmptyText = "";
        private HorizontalAlignment m_TextAlign;
        private Font m_Font;
        private bool m_Enabled = true;
        private Point m_Location;
        private Size m_Size;
        private Control m_Control;
        private Color m_ForegroundColor;
        private bool m_Focus;
        private bool m_Highlight;
        private RibbonControl.RibbonTextBoxChangedEvent m_TextBoxChangedEvent;

        /// <summary>
        /// Kind of control the form item creates
        /// </summary>
        public FormControlType Type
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
        /// Name of the form item and of its control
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
        /// Text of the form item
        /// </summary>
        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
            }
        }

        /// <summary>
        /// Grey placeholder text shown while a text box is empty
        /// </summary>
        public string TextBoxEmptyText
        {
            get
            {
                return m_TextBoxEmptyText;
            }
            set
            {
                m_TextBoxEmptyText = value;
            }
        }

        /// <summary>
        /// Alignment of the text
        /// </summary>
        public HorizontalAlignment TextAlign
        {
            get
            {
                return m_TextAlign;
            }
            set
            {
                m_TextAlign = value;
            }
        }

        /// <summary>
        /// Font of the control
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
        /// Enable state of the form item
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
        /// Offset of the control in the group
        /// </summary>
        public Point Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
            }
        }

        /// <summary>
        /// Size of the control
        /// </summary>
        public Size Size
        {
            get
            {
                return m_Size;
            }
            set
            {
                m_Size = value;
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
        /// Text colour of the control when it was created
        /// </summary>
        public Color ForegroundColor
        {
            get
            {
                return m_ForegroundColor;
            }
            set
            {
                m_ForegroundColor = value;
            }
        }

        /// <summary>
        /// True while the text box has the focus
        /// </summary>
        public bool Focus
        {
            get
            {
                return m_Focus;
            }
            set
            {
                m_Focus = value;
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
        /// Text box changed handler
        /// </summary>
        public RibbonControl.RibbonTextBoxChangedEvent TextBoxChangedEvent
        {
            get
            {
                return m_TextBoxChangedEvent;
            }
            set
            {
                m_TextBoxChangedEvent = value;
            }
        }

        /// <summary>
        /// Calls the text box changed handler, if there is one
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        public void OnTextBoxChanged( object sender, RibbonControlTextBoxEventArgs e )
        {
            if (m_TextBoxChangedEvent != null)
            {
                m_TextBoxChangedEvent( sender, e );
            }
        }
    }
}
