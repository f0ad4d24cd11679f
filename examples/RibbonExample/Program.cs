/*
 * Builds a demo window whose ribbon keeps an editable list of SIP headers. It has a find box and a
 * right-hand logo. Every ribbon item is declared as plain RibbonGroup, RibbonItem and
 * RibbonFormItem objects, and handlers are then attached by item name. The New button and the Edit
 * submenu entry both open EditSipHeader. The drop-down entry for a header uses the header string
 * as both text and tag, so menu events carry the header back and removal finds it by that tag.
 * Every outcome is echoed to the bottom status label and the console.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CustomControls;
using XTest;

namespace RibbonExample
{
    /// <summary>
    /// Example window: a ribbon that keeps a list of SIP headers, with a find box and a logo
    /// </summary>
    public class Program : Form
    {
        /// <summary>
        /// Holds the groups assigned in the constructor; all later calls reach items through it by
        /// name.
        /// </summary>
        private RibbonControl m_Ribbon = new RibbonControl();
        private Label m_Status = new Label();

        [STAThread]
        public static void Main()
        {
            // Blocks in the message loop until the window closes.
            Application.Run( new Program() );
        }

        public Program()
        {
            RibbonFormItem findLabel = new RibbonFormItem();
            findLabel.Type = RibbonFormItem.FormControlType.Label;
            findLabel.Name = "FindLabel";
            findLabel.Text = "Find:";
            findLabel.Location = new Point( 0, 5 );
            findLabel.Size = new Size( 40, 20 );
            RibbonFormItem findBox = new RibbonFormItem();
            findBox.Type = RibbonFormItem.FormControlType.TextBox;
            findBox.Name = "FindBox";
            findBox.TextBoxEmptyText = "Search headers";
            findBox.Location = new Point( 40, 2 );
            findBox.Size = new Size( 120, 20 );
            // The form item has no caption or image; its Width of 165 fits inside the 170-wide
            // Search group and covers the box, which ends at 40 + 120 = 160.
            RibbonItem find = Item( RibbonItem.ControlType.Form, "Find", null, null );
            find.Width = 165;
            find.FormItems = new RibbonFormItem[] { findLabel, findBox };

            // The logo group has no caption and a declared width of 0. It is the only
            // right-aligned group, so it sits apart from the two left groups.
            m_Ribbon.Items = new RibbonGroup[] {
                Group( "SipHeaders", "SIP headers", 150, RibbonGroup.AlignmentType.Left,
                       Item( RibbonItem.ControlType.Button, "NewHeader", "New header", Picture( 32, Color.SeaGreen ) ),
                       Item( RibbonItem.ControlType.ButtonDropDownList, "Headers", "Headers", null ) ),
                Group( "Search", "Find", 170, RibbonGroup.AlignmentType.Left, find ),
                Group( "Logo", null, 0, RibbonGroup.AlignmentType.Right, Item( RibbonItem.ControlType.Image, "Logo", null, Picture( 48, Color.SteelBlue ) ) ) };
            m_Ribbon.Dock = DockStyle.Top;
            m_Ribbon.Height = 80;
            // The string keys repeat the Name values set above ("NewHeader", "Headers",
            // "FindBox"). The text box is found by its form item name, not by its "Find" parent
            // item.
            m_Ribbon.RegisterButtonClickEvent( "NewHeader", OnNewHeader );
            m_Ribbon.RegisterButtonMenuEvents( "Headers", OnHeadersMenu );
            m_Ribbon.RegisterTextBoxChangedHandler( "FindBox", OnFindChanged );
            m_Status.Dock = DockStyle.Bottom;

            Text = "Ribbon example";
            ClientSize = new Size( 600, 160 );
            Controls.Add( m_Status );
            Controls.Add( m_Ribbon );
        }

        /// <summary>
        /// The params array is stored as the group's Items without a copy.
        /// </summary>
        private static RibbonGroup Group( string Name, string Text, int Width, RibbonGroup.AlignmentType Alignment, params RibbonItem[] Items )
        {
            RibbonGroup group = new RibbonGroup();
            group.Name = Name;
            group.Text = Text;
            group.Width = Width;
            group.Alignment = Alignment;
            group.Items = Items;
            return group;
        }

        private static RibbonItem Item( RibbonItem.ControlType Type, string Name, string ButtonText, Image Image )
        {
            RibbonItem item = new RibbonItem();
            item.Type = Type;
            item.Name = Name;
            item.ButtonText = ButtonText;
            item.Image = Image;
            // Every item gets the same 56-pixel height, which sits within the 80-pixel ribbon.
            item.Height = 56;
            return item;
        }

        /// <summary>
        /// A coloured disc on white; the ribbon makes the corner colour transparent
        /// </summary>
        private static Image Picture( int Size, Color Colour )
        {
            // For Size 32 the disc is drawn from (4, 4) with a 24-pixel diameter, leaving a white
            // border that includes all four corners.
            Bitmap bmp = new Bitmap( Size, Size );
            // The Graphics is disposed before the bitmap is returned; the bitmap itself goes to
            // the ribbon item.
            using (Graphics g = Graphics.FromImage( bmp ))
            {
                g.Clear( Color.White );
                g.FillEllipse( new SolidBrush( Colour ), 4, 4, Size - 8, Size - 8 );
            }
            return bmp;
        }

        private void Report( string Text )
        {
            m_Status.Text = Text;
            Console.WriteLine( Text );
        }

        /// <summary>
        /// Opens EditSipHeader; returns the header it gives on OK, or null
        /// </summary>
        private string EditHeader( string Header )
        {
            using (EditSipHeader dialog = new EditSipHeader())
            {
                // A null Header leaves the dialog in its new-header state, so OnNewHeader gets an
                // empty dialog.
                if (Header != null)
                {
                    dialog.Header = Header;
                }
                // Header is read before the using block disposes the dialog. Any result other than
                // OK gives null.
                return dialog.ShowDialog( this ) == DialogResult.OK ? dialog.Header : null;
            }
        }

        private void AddHeader( string Header )
        {
            // The header is passed as both the entry text and its tag. The tag is what
            // OnHeadersMenu receives and what RemoveButtonMenuItem matches.
            m_Ribbon.AddButtonMenuItem( "Headers", Header, null, Header,
                                        new RibbonSubMenuItem[] { new RibbonSubMenuItem( "Edit", null, MenuAction.Edit ),
                                                                  new RibbonSubMenuItem( "Delete", null, MenuAction.Delete ) } );
        }

        private void OnNewHeader( object sender, EventArgs e )
        {
            string header = EditHeader( null );
            // A null result means the dialog was not confirmed or gave no header, and nothing is
            // added.
            if (header != null)
            {
                AddHeader( header );
                Report( "Added: " + header );
            }
        }

        private void OnHeadersMenu( object sender, RibbonControlButtonMenuEventArgs e )
        {
            // The cast holds because every entry comes from AddHeader with a string tag.
            string header = (string) e.Tag;
            switch (e.Action)
            {
                case MenuAction.Select:
                    Report( "Selected: " + header );
                    break;
                case MenuAction.Edit:
                    // If the edit is cancelled, the old entry stays as it was.
                    string edited = EditHeader( header );
                    if (edited != null)
                    {
                        // Editing is done as removal under the old tag plus a new entry, because
                        // the tag carries the old text.
                        m_Ribbon.RemoveButtonMenuItem( "Headers", header );
                        AddHeader( edited );
                        Report( "Edited: " + edited );
                    }
                    break;
                case MenuAction.Delete:
                    m_Ribbon.RemoveButtonMenuItem( "Headers", header );
                    Report( "Deleted: " + header );
                    break;
            }
        }

        private void OnFindChanged( object sender, RibbonControlTextBoxEventArgs e )
        {
            // This runs for each text change the ribbon reports from FindBox.
            Report( "Find: " + e.Text );
        }
    }
}
