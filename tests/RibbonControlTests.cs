/*
 * Checks RibbonControl's layout, resizing, menus, placeholder text and item updates on a real,
 * shown form. xUnit builds a new instance for each test, so every test starts with the same three
 * groups: GroupA with a button and a drop-down, a Find group whose form item holds a label and two
 * text boxes, and a right-aligned logo. Child controls are looked up by item name on the ribbon.
 * Open menus, menu clicks and the private tooltip are reached through reflection into WinForms and
 * the ribbon. Parallel runs are turned off so that only one test's form and menus are open at a
 * time, which OpenMenu depends on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CustomControls;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Tests
{
    public class RibbonControlTests : IDisposable
    {
        /// <summary>
        /// Non-public instance members, used by Pick and by the tooltip lookup.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private Form m_Form = new Form();
        private RibbonControl m_Ribbon = new RibbonControl();
        private RibbonGroup m_Headers = new RibbonGroup();
        private RibbonGroup m_Find = new RibbonGroup();
        private RibbonGroup m_Logo = new RibbonGroup();

        public RibbonControlTests()
        {
            m_Headers.Name = "GroupA";
            m_Headers.Text = "Caption A";
            // 100 is only the starting width; LoadLaysOutGroupsAndItems expects it to grow by what
            // the buttons need.
            m_Headers.Width = 100;
            m_Headers.Items = new RibbonItem[] { Button( "New", "New header", RibbonItem.ControlType.Button ),
                                                 Button( "Headers", "Headers", RibbonItem.ControlType.ButtonDropDownList ) };
            m_Headers.Items[0].ToolTipText = "New tip";

            RibbonItem form = new RibbonItem();
            form.Type = RibbonItem.ControlType.Form;
            form.Name = "FindForm";
            form.Width = 140;
            form.FormItems = new RibbonFormItem[] { FormItem( RibbonFormItem.FormControlType.Label, "FindLabel", 0, "Find:" ),
                                                    FormItem( RibbonFormItem.FormControlType.TextBox, "FindBox", 22, "" ),
                                                    FormItem( RibbonFormItem.FormControlType.TextBox, "Plain", 44, "" ) };
            // Only FindBox has placeholder text; Plain is the contrast case.
            form.FormItems[1].TextBoxEmptyText = "Search";
            m_Find.Name = "Find";
            m_Find.Text = "Find";
            m_Find.Width = 150;
            m_Find.Items = new RibbonItem[] { form };

            RibbonItem image = new RibbonItem();
            image.Type = RibbonItem.ControlType.Image;
            image.Name = "Logo";
            image.Image = new Bitmap( 32, 32 );
            m_Logo.Name = "Logo";
            m_Logo.Alignment = RibbonGroup.AlignmentType.Right;
            m_Logo.Items = new RibbonItem[] { image };

            m_Ribbon.Items = new RibbonGroup[] { m_Headers, m_Find, m_Logo };
            m_Ribbon.Size = new Size( 600, 80 );
            m_Form.ClientSize = new Size( 600, 100 );
            // The host's own box takes the first focus, so the ribbon's text boxes start unfocused
            TextBox hostBox = new TextBox();
            hostBox.Location = new Point( 0, 80 );
            m_Form.Controls.Add( hostBox );
            // With the ribbon second in tab order, after hostBox, the text boxes start unfocused.
            m_Ribbon.TabIndex = 1;
            m_Form.Controls.Add( m_Ribbon );
            m_Form.Show();
            // Show raises Load, and DoEvents handles the pending messages, so the controls exist
            // and are laid out before any test asserts.
            Application.DoEvents();
        }

        public void Dispose()
        {
            m_Form.Close();
        }

        private static RibbonItem Button( string Name, string Text, RibbonItem.ControlType Type )
        {
            RibbonItem item = new RibbonItem();
            item.Type = Type;
            item.Name = Name;
            item.ButtonText = Text;
            // A width of 10 is below any measured caption width, so the widened button and group
            // show up in the layout checks.
            item.Width = 10;
            item.Height = 50;
            return item;
        }

        private static RibbonFormItem FormItem( RibbonFormItem.FormControlType Type, string Name, int Y, string Text )
        {
            RibbonFormItem item = new RibbonFormItem();
            item.Type = Type;
            item.Name = Name;
            item.Text = Text;
            // Y offsets 0, 22 and 44 stack the form items in the group.
            item.Location = new Point( 0, Y );
            item.Size = new Size( 100, 20 );
            return item;
        }

        private Control Find( string Name )
        {
            // Returns null for a name the ribbon did not create a control for.
            return m_Ribbon.Controls[Name];
        }

        /// <summary>
        /// The newest open context menu
        /// </summary>
        private static ContextMenuStrip OpenMenu()
        {
            ContextMenuStrip open = null;
            // Reads ToolStripManager's private static list of weak references to every tool strip;
            // the code depends on that field name.
            IList strips = (IList) typeof( ToolStripManager ).GetField( "toolstrips", BindingFlags.Static | BindingFlags.NonPublic ).GetValue( null );
            foreach (WeakReference strip in strips)
            {
                ContextMenuStrip menu = strip.Target as ContextMenuStrip;
                // Collected strips have a null Target and are skipped. The last visible one is
                // kept, so the newest open menu wins.
                if (menu != null && menu.Visible)
                {
                    open = menu;
                }
            }
            return open;
        }

        /// <summary>
        /// Picks a menu entry with a mouse button, raising the events as .NET does
        /// </summary>
        private static void Pick( ContextMenuStrip Menu, int Index, MouseButtons Button )
        {
            // The mouse click comes first so the menu knows which button was used before the item
            // click arrives.
            typeof( Control ).GetMethod( "OnMouseClick", Private ).Invoke( Menu, new object[] { new MouseEventArgs( Button, 1, 0, 0, 0 ) } );
            typeof( ToolStrip ).GetMethod( "OnItemClicked", Private ).Invoke( Menu, new object[] { new ToolStripItemClickedEventArgs( Menu.Items[Index] ) } );
        }

        private void Focus( Control Box )
        {
            Box.Focus();
            // Lets focus events run before the caller asserts.
            Application.DoEvents();
        }

        [Fact]
        public void LoadLaysOutGroupsAndItems()
        {
            Assert.Equal( "Caption A", m_Headers.LabelControl.Text );
            Control newButton = Find( "New" );
            Control headersButton = Find( "Headers" );
            Assert.Equal( "New header", newButton.Text );
            // The expected width is the text width plus twice the left and right margins, plus 5.
            // For example, with text 60 wide and margins of 3 this is 60 + 12 + 5 = 77.
            int newWidth = TextRenderer.MeasureText( "New header", m_Ribbon.Font ).Width + (newButton.Margin.Left + newButton.Margin.Right) * 2 + 5;
            Assert.Equal( newWidth, newButton.Width );
            // The second button starts 3 pixels right of the first and 3 pixels down.
            Assert.Equal( new Point( newWidth + 3, 3 ), headersButton.Location );
            // The group widens by each button's excess over its declared width of 10.
            Assert.Equal( 100 + (newWidth - 10) + (headersButton.Width - 10), m_Headers.Width );

            Assert.Equal( "Find:", Find( "FindLabel" ).Text );
            Assert.Equal( new Point( m_Headers.Width + 2, 3 ), Find( "FindLabel" ).Location );
            // Form items sit at the group's left edge plus 2 and at their own Y plus 3, so 0
            // becomes 3 and 22 becomes 25.
            Assert.Equal( new Point( m_Headers.Width + 2, 25 ), Find( "FindBox" ).Location );
            Assert.Equal( "Search", Find( "FindBox" ).Text );
            // An empty box with placeholder text shows that text in gray.
            Assert.Equal( Color.Gray, Find( "FindBox" ).ForeColor );
            // The right-aligned group ends at the ribbon's 600-pixel right edge.
            Assert.Equal( 600 - m_Logo.Width, Find( "Logo" ).Location.X );
        }

        [Fact]
        public void ResizeHidesAndShowsGroups()
        {
            // 50 extra pixels are less than the Find group's 150, so Find and Logo are hidden
            // while GroupA stays.
            m_Ribbon.Width = m_Headers.Width + 50;
            Assert.True( Find( "New" ).Visible );
            Assert.False( Find( "FindBox" ).Visible );
            Assert.False( m_Find.LabelControl.Visible );
            Assert.False( Find( "Logo" ).Visible );

            m_Ribbon.Width = 700;
            Assert.True( Find( "FindBox" ).Visible );
            Assert.True( m_Find.LabelControl.Visible );
            Assert.True( Find( "Logo" ).Visible );
            // After widening, the logo moves so it again ends at the right edge.
            Assert.Equal( 700 - m_Logo.Width, Find( "Logo" ).Location.X );
        }

        [Fact]
        public void ButtonClickCallsHandler()
        {
            int clicks = 0;
            m_Ribbon.RegisterButtonClickEvent( "New", delegate( object sender, EventArgs e ) { clicks++; } );
            ((Button) Find( "New" )).PerformClick();
            Assert.Equal( 1, clicks );
        }

        [Fact]
        public void DropDownMenuListsAndReportsEntries()
        {
            List<RibbonControlButtonMenuEventArgs> picks = new List<RibbonControlButtonMenuEventArgs>();
            m_Ribbon.RegisterButtonMenuEvents( "Headers", delegate( object sender, RibbonControlButtonMenuEventArgs e ) { picks.Add( e ); } );
            m_Ribbon.AddButtonMenuItem( "Headers", "To: a", null, "tagA", null );
            m_Ribbon.AddButtonMenuItem( "Headers", "", null, null, null );
            m_Ribbon.AddButtonMenuItem( "Headers", "From: b", null, "tagB", null );

            ((Button) Find( "Headers" )).PerformClick();
            ContextMenuStrip menu = OpenMenu();
            Assert.Equal( 3, menu.Items.Count );
            Assert.Equal( "To: a", menu.Items[0].Text );
            Assert.IsType<ToolStripSeparator>( menu.Items[1] );
            Assert.Equal( "From: b", menu.Items[2].Text );

            Pick( menu, 2, MouseButtons.Left );
            // Only the left click on entry 2 is reported, as Select with that entry's tag.
            Assert.Single( picks );
            Assert.Equal( "tagB", picks[0].Tag );
            Assert.Equal( MenuAction.Select, picks[0].Action );

            // This is the item's own list, so the removals below show up in it.
            List<ButtonMenuItem> entries = m_Headers.Items[1].MenuItems;
            m_Ribbon.RemoveButtonMenuItem( "Headers", "tagA" );
            Assert.Equal( 2, entries.Count );
            // After "tagA" is removed, the separator moves to index 0 and "tagB" to index 1.
            Assert.Equal( "tagB", entries[1].Tag );
            m_Ribbon.RemoveButtonMenuItems( "Headers" );
            Assert.Empty( entries );
        }

        [Fact]
        public void SubMenuReportsEntryAction()
        {
            RibbonControlButtonMenuEventArgs pick = null;
            m_Ribbon.RegisterButtonMenuEvents( "Headers", delegate( object sender, RibbonControlButtonMenuEventArgs e ) { pick = e; } );
            m_Ribbon.AddButtonMenuItem( "Headers", "To: a", null, "tagA", new RibbonSubMenuItem[] { new RibbonSubMenuItem( "Edit", null, MenuAction.Edit ),
                                                                                                    new RibbonSubMenuItem( "Delete", null, MenuAction.Delete ) } );

            ((Button) Find( "Headers" )).PerformClick();
            ContextMenuStrip menu = OpenMenu();
            // A right click on an entry with a submenu opens a second menu and reports nothing.
            Pick( menu, 0, MouseButtons.Right );
            ContextMenuStrip subMenu = OpenMenu();
            Assert.NotSame( menu, subMenu );
            Assert.Null( pick );
            Assert.Equal( new string[] { "Edit", "Delete" }, new string[] { subMenu.Items[0].Text, subMenu.Items[1].Text } );

            Pick( subMenu, 1, MouseButtons.Left );
            // A submenu pick reports the parent entry's tag together with the submenu entry's
            // action.
            Assert.Equal( "tagA", pick.Tag );
            Assert.Equal( MenuAction.Delete, pick.Action );
        }

        [Fact]
        public void TextBoxKeepsPlaceholderOutOfItsText()
        {
            List<string> texts = new List<string>();
            m_Ribbon.RegisterTextBoxChangedHandler( "FindBox", delegate( object sender, RibbonControlTextBoxEventArgs e ) { texts.Add( e.Text ); } );
            Control box = Find( "FindBox" );
            Control plain = Find( "Plain" );

            Focus( box );
            // Focusing the box clears the placeholder and drops the gray color.
            Assert.Equal( "", box.Text );
            Assert.NotEqual( Color.Gray, box.ForeColor );
            box.Text = "abc";
            Focus( plain );
            Assert.Equal( "abc", box.Text );
            Focus( box );
            Assert.Equal( "abc", box.Text );
            box.Text = "";
            Focus( plain );
            // Leaving the box empty brings the placeholder back in gray.
            Assert.Equal( "Search", box.Text );
            Assert.Equal( Color.Gray, box.ForeColor );
            Assert.Contains( "abc", texts );
            // The handler sees the typed text but never the placeholder.
            Assert.DoesNotContain( "Search", texts );

            // A box without placeholder text keeps what was typed too
            plain.Text = "typed";
            Focus( box );
            Focus( plain );
            Assert.Equal( "typed", plain.Text );

            m_Ribbon.SetItemText( "FindBox", "xyz" );
            Assert.Equal( "xyz", box.Text );
            Assert.NotEqual( Color.Gray, box.ForeColor );
            // Setting empty text by code also brings the placeholder back.
            m_Ribbon.SetItemText( "FindBox", "" );
            Assert.Equal( "Search", box.Text );
            Assert.Equal( Color.Gray, box.ForeColor );
        }

        [Fact]
        public void GroupTextIsCutToFitAndRestored()
        {
            m_Ribbon.SetGroupText( "GroupA", "Other" );
            Assert.Equal( "Other", m_Headers.LabelControl.Text );

            string longText = "one two three four five six seven eight nine ten eleven twelve";
            m_Ribbon.SetGroupText( "GroupA", longText );
            string shown = m_Headers.LabelControl.Text;
            Assert.EndsWith( " ...", shown );
            // The shown text without " ..." must be followed by a space in the original, so the
            // cut falls between words.
            Assert.StartsWith( shown.Substring( 0, shown.Length - 4 ) + " ", longText );

            m_Ribbon.RestoreGroupText( "GroupA" );
            // Restoring goes back to the caption from setup, not to "Other".
            Assert.Equal( "Caption A", m_Headers.LabelControl.Text );
        }

        [Fact]
        public void ButtonUpdatesReachControls()
        {
            Button button = (Button) Find( "New" );
            // The tooltip component is private, so reflection is the only way to read what is
            // shown.
            ToolTip toolTip = (ToolTip) typeof( RibbonControl ).GetField( "m_ButtonToolTip", Private ).GetValue( m_Ribbon );
            m_Ribbon.SetButtonText( "New", "Other" );
            Assert.Equal( "Other", button.Text );
            Bitmap image = new Bitmap( 16, 16 );
            m_Ribbon.SetButtonImage( "New", image );
            Assert.Same( image, button.Image );

            // The first tooltip comes from the item's ToolTipText.
            Assert.Equal( "New tip", toolTip.GetToolTip( button ) );
            m_Ribbon.SetButtonTooltip( "New", "Busy" );
            Assert.Equal( "Busy", toolTip.GetToolTip( button ) );
            m_Ribbon.RestoreButtonTooltip( "New" );
            Assert.Equal( "New tip", toolTip.GetToolTip( button ) );

            m_Ribbon.SetItemEnableState( "New", false );
            m_Ribbon.SetItemEnableState( "FindBox", false );
            Assert.False( button.Enabled );
            Assert.False( Find( "FindBox" ).Enabled );
            // Disabling by form item name affects only that box; Plain stays enabled.
            Assert.True( Find( "Plain" ).Enabled );

            Color normal = button.BackColor;
            m_Ribbon.SetItemHighlighted( "New", true );
            Assert.NotEqual( normal, button.BackColor );
            m_Ribbon.SetItemHighlighted( "New", false );
            Assert.Equal( normal, button.BackColor );

            Assert.Equal( new Point( button.Left, button.Bottom ), m_Ribbon.GetButtonLowerLeft( "New" ) );
            // The lower-left corner is given in ribbon coordinates; an unknown name gives (0, 0).
            Assert.Equal( new Point( 0, 0 ), m_Ribbon.GetButtonLowerLeft( "Unknown" ) );
        }
    }
}
