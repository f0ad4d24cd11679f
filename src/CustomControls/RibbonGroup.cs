using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// Group of ribbon items with a caption under them
    /// </summary>
    public class RibbonGroup
    {
        /// <summary>
        /// Side of the ribbon the group sits on
        /// </summary>
        public enum AlignmentType
        {
            Left,
            Right
        }

        private AlignmentType m_Alignment = AlignmentType.Left;
        private string m_Name;
        private string m_Text;
        private int m_Width;
        private RibbonItem[] m_Items = new RibbonItem[] { };
        private Label m_LabelControl;

        /// <summary>
        /// Side of the ribbon the group sits on
        /// </summary>
        public AlignmentType Alignment
        {
            get
            {
                return m_Alignment;
            }
            set
            {
                m_Alignment = value;
            }
        }

        /// <summary>
        /// Name of the group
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
        /// Caption shown under the group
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
        /// Width of the group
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
        /// Items in the group
        /// </summary>
        public RibbonItem[] Items
        {
            get
            {
                return m_Items;
            }
            set
            {
                m_Items = value;
            }
        }

        /// <summary>
        /// Caption label created when the ribbon loads
        /// </summary>
        public Label LabelControl
        {
            get
            {
                return m_LabelControl;
            }
            set
            {
                m_LabelControl = value;
            }
        }
    }
}
