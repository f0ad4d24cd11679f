using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace CustomControls
{
    /// <summary>
    /// Ribbon control with buttons and form objects
    /// </summary>
    public class RibbonControl : UserControl
    {
        public delegate void RibbonButtonClickEvent( object sender, EventArgs e );

        public delegate void RibbonButtonMenuEvent( object sender, RibbonControlButtonMenuEventArgs e );

        public delegate void RibbonTextBoxChangedEvent( object sender, RibbonControlTextBoxEventArgs e );

        private int m_ButtonBorderSize;
        private ContextMenuStrip m_ContextMenu;
        private bool m_ContextMenuStaysOpen;
        private MouseButtons m_MouseButtonState;
        private IContainer components;
        private Pen m_LinePen = new Pen( Color.DarkGray );
        private RibbonGroup[] m_Groups = new RibbonGroup[] { };
        private int m_LeftSpaceInGroup = 2;
        private int m_SpaceBetweenControls = 1;
        private int m_TopSpaceInGroup = 3;
        private ToolTip m_ButtonToolTip = new ToolTip();

        /// <summary>
        /// Constructor
        /// </summary>
        public RibbonControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// List of groups in the ribbon bar
        /// </summary>
        [Category("Data"), Description("List of groups in the ribbon bar")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonGroup[] Items
        {
            get
            {
                return m_Groups;
            }
            set
            {
                m_Groups = value;
            }
        }

        /// <summary>
        /// Enables frames for control to show dimmensions
        /// </summary>
        [Category("Appearance"), Description("Enables frames for control to show dimmensions")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool EditMode
        {
            get
            {
                // Edit mode is simply a button border size of 1. It only affects buttons created
                // in OnLoad after it has been set.
                return m_ButtonBorderSize > 0;
            }
            set
            {
                m_ButtonBorderSize = value ? 1 : 0;
            }
        }

        /// <summary>
        /// Ribbon control paint event
        /// </summary>
        /// <param name="e">Paint event arguments</param>
        protected override void OnPaint( PaintEventArgs e )
        {
            Graphics g = e.Graphics;
            int xPos = 0;

            base.OnPaint( e );

            // Draw lines
            g.DrawLine( m_LinePen, new Point( 0, Height - 1 ), new Point( Width - 1, Height - 1 ) );
            // Draws a separator line 2 px inside the right edge of each group that is not
            // right-aligned. xPos adds up the group widths, so it must follow the same order as
            // the layout in OnLoad.
            if (m_Groups != null)
            {
                foreach (RibbonGroup group in m_Groups)
                {
                    if (group.Alignment != RibbonGroup.AlignmentType.Right)
                    {
                        g.DrawLine( m_LinePen, new Point( xPos + group.Width - 2, 0 ), new Point( xPos + group.Width - 2, Height - 4 ) );
                    }
                    xPos += group.Width;
                }
            }
        }

        protected override void OnResize( EventArgs e )
        {
            base.OnResize( e );
            // The separators depend on the width, so the whole control is redrawn on every resize.
            Invalidate();
        }

        /// <summary>
        /// Loads the ribbon control objects
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnLoad( object sender, EventArgs e )
        {
            int groupControlXPos = 0;
            int controlXPos;
            foreach (RibbonGroup group in m_Groups)
            {
                // Add group name
                if (group.Text != null && group.Text.Length > 0)
                {
                    group.LabelControl = new Label();
                    group.LabelControl.Name = "BottomText";
                    group.LabelControl.TabIndex = 0;
                    group.LabelControl.Text = group.Text;
                    group.LabelControl.TextAlign = ContentAlignment.MiddleCenter;
                    group.LabelControl.ForeColor = System.Drawing.SystemColors.ControlDark;
                    group.LabelControl.Location = new Point( groupControlXPos + 5, Height - 18 );
                    group.LabelControl.Size = new Size( group.Width - 10, 15 );
                    
                    Controls.Add( group.LabelControl );
                }

                controlXPos = groupControlXPos;
                int calcGroupWidth = 0;
                foreach (RibbonItem item in group.Items)
                {
                    // Buttons, button dropdown lists and images
                    if (item.Type == RibbonItem.ControlType.Button || item.Type == RibbonItem.ControlType.ButtonDropDownList)
                    {
                        // Create and configure buttons
                        Button btnControl = new FlatButton();
                        if (item.Image != null)
                        {
                            btnControl.Image = item.Image;
                            btnControl.ImageAlign = ContentAlignment.TopCenter;
                    
                            // Makes the colour of the top-left pixel transparent. Images that are
                            // not bitmaps, or that cannot be changed, are left as they are.
                            try
                            {
                                // Make images transparent using first pixel as the key
                                Bitmap bmp = (Bitmap) btnControl.Image;
                                Color transKey = bmp.GetPixel( 0, 0 );
                                bmp.MakeTransparent( transKey );
                            }
                            catch { }
                        }

                        // The button's width is grown to fit its caption. For example, a 40 px
                        // caption with margins of 3 px on each side gives 40 + (3 + 3) * 2 + 5 =
                        // 57 px.
                        Size buttonSize = TextRenderer.MeasureText( item.ButtonText, Font );
                        buttonSize.Width += (btnControl.Margin.Left + btnControl.Margin.Right) * 2 + 5;
                        
                        // When a button grows, its group's width grows by the same amount, so the
                        // group still covers all of its controls. A width equal to the measured
                        // one also passes this check but adds 0.
                        if (item.Width <= buttonSize.Width)
                        {
                            group.Width += (buttonSize.Width - item.Width);
                            item.Width = buttonSize.Width;
                        }

                        btnControl.BackgroundImageLayout = ImageLayout.None;
                        btnControl.FlatAppearance.BorderSize = m_ButtonBorderSize;
                        btnControl.FlatStyle = FlatStyle.Flat;
                        btnControl.Font = item.Font;
                        // Every button in a group shares the same top offset. Buttons are placed
                        // left to right, with m_SpaceBetweenControls between them.
                        btnControl.Location = new Point( controlXPos + m_LeftSpaceInGroup, m_TopSpaceInGroup );
                        btnControl.Name = item.Name;
                        btnControl.Size = new Size( item.Width, item.Height );
                        btnControl.TabIndex = 14;
                        btnControl.Text = item.ButtonText;
                        btnControl.TextAlign = ContentAlignment.BottomCenter;
                        btnControl.UseVisualStyleBackColor = true;
                        btnControl.Click += new EventHandler(this.OnClick);
                        btnControl.Enabled = item.Enabled;
                        if (item.ToolTipText != null && !item.ToolTipText.Equals( "" ))
                        {
                            m_ButtonToolTip.SetToolTip( btnControl, item.ToolTipText );
                        }

                        // Add button to form
                        Controls.Add( btnControl );
                        // Associate control with item
                        item.Control = btnControl;

                        // Only buttons move the position where the next control goes. Images and
                        // form items leave controlXPos unchanged, and form items are placed from
                        // their own Location offsets.
                        controlXPos += m_SpaceBetweenControls + item.Width;
                    }
                    // Image
                    else if (item.Type == RibbonItem.ControlType.Image)
                    {
                        if (item.Image != null)
                        {
                            // Create and configure PictureBox
                            PictureBox pictureBox = new PictureBox();
                            ((ISupportInitialize) (pictureBox)).BeginInit();
                            pictureBox.BackgroundImage = item.Image;
                    
                            try
                            {
                                // Make images transparent using first pixel as the key
                                Bitmap bmp = (Bitmap) pictureBox.BackgroundImage;
                                Color transKey = bmp.GetPixel( 0, 0 );
                                bmp.MakeTransparent( transKey );
                            }
                            catch { }

                            pictureBox.Name = item.Name;
                            pictureBox.TabIndex = 13;
                            pictureBox.TabStop = false;
                            // The image height is clamped to the ribbon's height, while the width
                            // is kept as it is.
                            pictureBox.Size = new Size( pictureBox.BackgroundImage.Size.Width,
                                                        pictureBox.BackgroundImage.Size.Height < this.Size.Height ? pictureBox.BackgroundImage.Size.Height : this.Size.Height );

                            // Only images in right-aligned groups get a location here. OnResize
                            // later moves every right-aligned control to the right edge.
                            if (group.Alignment == RibbonGroup.AlignmentType.Right)
                            {
                                pictureBox.Location = new Point( this.Size.Width - pictureBox.Size.Width, 0 );
                            }

                            // Add image to ribbon
                            Controls.Add( pictureBox );

                            // The item is widened to the image's width so the group width
                            // calculation below includes the whole image.
                            if (item.Width < pictureBox.Width)
                            {
                                item.Width = pictureBox.Width;
                            }

                            // Associate control with item
                            item.Control = pictureBox;
                        }
                    }
                    // Form
                    else if (item.Type == RibbonItem.ControlType.Form)
                    {
                        // Loop through items
                        foreach (RibbonFormItem formItem in item.FormItems)
                        {
                            // Currently supports labels, and textboxes
                            if (formItem.Type == RibbonFormItem.FormControlType.Label ||
                                formItem.Type == RibbonFormItem.FormControlType.TextBox)
                            {
                                // Create and configure label
                                if (formItem.Type == RibbonFormItem.FormControlType.Label)
                                {
                                    formItem.Control = new Label();
                                    switch (formItem.TextAlign)
                                    {
                                        // Current text alignment values
                                        case HorizontalAlignment.Left:
                                            ((Label)formItem.Control).TextAlign = ContentAlignment.TopLeft;
                                            break;
                                        case HorizontalAlignment.Center:
                                            ((Label)formItem.Control).TextAlign = ContentAlignment.TopCenter;
                                            break;
                                        case HorizontalAlignment.Right:
                                            ((Label)formItem.Control).TextAlign = ContentAlignment.TopRight;
                                            break;
                                    }
                                    // Setup item properties
                                    formItem.ForegroundColor = formItem.Control.ForeColor;
                                    formItem.Control.Text = formItem.Text;

                                }
                                // Create and configure textbox
                                else
                                {
                                    formItem.Control = new TextBox();
                                    ((TextBox)formItem.Control).TextAlign = formItem.TextAlign;
                                    // Setup item properties
                                    formItem.ForegroundColor = formItem.Control.ForeColor;
                                    formItem.Control.Text = formItem.Text;
                                    // This requires TextBoxEmptyText and Text to be non-null,
                                    // because Equals is called on them. The placeholder is shown
                                    // only when the real text is empty.
                                    if (!formItem.TextBoxEmptyText.Equals( "" ) && formItem.Text.Equals( "" ))
                                    {
                                        formItem.Control.Text = formItem.TextBoxEmptyText;
                                        formItem.Control.ForeColor = Color.Gray;
                                    }
                                    formItem.Control.TextChanged += new EventHandler( OnTextBoxChanged );
                                    formItem.Control.Enter += new EventHandler( OnTextBoxEnter );
                                    formItem.Control.Leave += new EventHandler( OnTextBoxLeave );
                                }

                                formItem.Control.TabIndex = 0;
                                formItem.Control.Font = formItem.Font;
                                formItem.Control.Name = formItem.Name;
                                formItem.Control.Enabled = formItem.Enabled;
                                formItem.Control.Location = new Point( controlXPos + m_LeftSpaceInGroup + formItem.Location.X, m_TopSpaceInGroup + formItem.Location.Y );
                                formItem.Control.Size = formItem.Size;

                                // Add control to RibbonBar Control
                                Controls.Add( formItem.Control );
                            }
                        }
                    }
                    // Calculate the width of the group based on the control size change
                    calcGroupWidth += (m_SpaceBetweenControls + item.Width);
                }

                // Correct the group width to accomodate for control resize
                if (group.Width < calcGroupWidth)
                {
                    group.Width = calcGroupWidth;
                }

                // Groups sit side by side, so the next group starts where this one ends.
                groupControlXPos += group.Width;
            }

            // Visibility and right-edge placement depend on the final group widths, so they are
            // applied once everything has been created.
            OnResize( sender, e );
        }

        /// <summary>
        /// Handles RibbonControl resize event
        /// </summary>
        /// <param name="sender">Event senders</param>
        /// <param name="e">Event arguments</param>
        private void OnResize( object sender, EventArgs e )
        {
            int controlXPos = 0;
            int width = Size.Width;

            SuspendLayout();

            foreach (RibbonGroup group in m_Groups)
            {
                if (group.Alignment == RibbonGroup.AlignmentType.Left)
                {
                    // A left-aligned group is shown or hidden as a whole. It is shown only when
                    // its right edge lies strictly inside the control. For example, at x = 250
                    // with a width of 60 in a 300 px control, 310 is not less than 300, so the
                    // group is hidden.
                    bool bVisible = controlXPos + group.Width < width;

                    foreach (RibbonItem item in group.Items)
                    {
                        // Group items
                        if (item.Type == RibbonItem.ControlType.Form)
                        {
                            foreach (RibbonFormItem formItem in item.FormItems)
                            {
                                if (formItem.Control != null)
                                {
                                    formItem.Control.Visible = bVisible;
                                }
                            }
                        }
                        // Other items
                        else
                        {
                            if (item.Control != null)
                            {
                                item.Control.Visible = bVisible;
                            }
                        }
                    }

                    if (group.LabelControl != null)
                    {
                        group.LabelControl.Visible = bVisible;
                    }
                    
                    // The position advances even for hidden groups, so every group after the first
                    // hidden one is hidden too.
                    controlXPos += group.Width;
                }
                else
                {
                    // Right aligned
                    if (controlXPos < width - group.Width)
                    {
                        // The controls are packed from the group's left edge at the right side of
                        // the control, each placed directly after the previous one. Their vertical
                        // positions are kept.
                        int groupControlXPos = width - group.Width;
                        
                        // Reposition all controls of the group again
                        foreach (RibbonItem item in group.Items)
                        {
                            // Form items of right-aligned groups are not handled here. Only
                            // item.Control is moved or hidden.
                            if (item.Control != null)
                            {
                                item.Control.Visible = true;
                                item.Control.Location = new Point( groupControlXPos, item.Control.Location.Y );

                                groupControlXPos += item.Control.Size.Width;
                            }
                        }
                    }
                    else
                    {
                        foreach (RibbonItem item in group.Items)
                        {
                            if (item.Control != null)
                            {
                                item.Control.Visible = false;
                            }
                        }
                    }
                }
            }

            ResumeLayout();

            Invalidate();
        }

        /// <summary>
        /// Button click event handler
        /// </summary>
        /// <param name="sender">Event senders</param>
        /// <param name="e">Event arguments</param>
        private void OnClick( object sender, EventArgs e )
        {
            // Find the corresponding button
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (sender == item.Control)
                    {
                        // Button click
                        if (item.Type == RibbonItem.ControlType.Button)
                        {
                            item.OnButtonClick( sender, e );
                        }
                        // Button with drop down menu
                        else if (item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            if (item.MenuItems.Count > 0)
                            {
                                // Build a context menu using ToolStripMenuItems
                                m_ContextMenu = new ContextMenuStrip();
                                foreach (ButtonMenuItem menuItem in item.MenuItems)
                                {
                                    if (!menuItem.IsSeparator)
                                    {
                                        ToolStripItem newMenuItem = new ToolStripMenuItem( menuItem.Text, menuItem.ItemImage );
                                        newMenuItem.Tag = menuItem;
                                        m_ContextMenu.Items.Add( newMenuItem );
                                    }
                                    else
                                    {
                                        m_ContextMenu.Items.Add( new ToolStripSeparator() );
                                    }
                                }

                                m_ContextMenuStaysOpen = false;
                                m_ContextMenu.ItemClicked += new ToolStripItemClickedEventHandler( this.OnButtonMenuItemClicked );
                                m_ContextMenu.MouseClick += new MouseEventHandler( this.OnButtonMenuMouseClick );
                                m_ContextMenu.Closing += new ToolStripDropDownClosingEventHandler( this.OnButtonMenuClosing );
                                Point location = new Point(0, item.Control.Height);
                                location = item.Control.PointToScreen( location );
                                m_ContextMenu.Show( location );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Structure to hold submenu items
        /// </summary>
        private class SubMenuTag
        {
            private ButtonMenuItem m_MenuItem;
            private MenuAction m_Action;

            public SubMenuTag( ButtonMenuItem MenuItem, MenuAction Action )
            {
                m_MenuItem = MenuItem;
                m_Action = Action;
            }

            /// <summary>
            /// The menu item
            /// </summary>
            public ButtonMenuItem MenuItem
            {
                get
                {
                    return m_MenuItem;
                }
            }

            /// <summary>
            /// The action
            /// </summary>
            public MenuAction Action
            {
                get
                {
                    return m_Action;
                }
            }
        }
        /// <summary>
        /// Menu event handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonMenuItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            // Get clicked item
            ToolStripItem menuItem = e.ClickedItem;
            // Get contextMenu
            ContextMenuStrip contextMenu = (ContextMenuStrip) sender;

            // Find button Item
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Type == RibbonItem.ControlType.ButtonDropDownList)
                    {
                        // Find and call menu item handler for the menu
                        foreach (ButtonMenuItem buttonMenuItem in item.MenuItems)
                        {
                            if (menuItem.Tag != null && menuItem.Tag.Equals( buttonMenuItem ))
                            {
                                // If right mouse button clicked, try and show the submenu
                                if (m_MouseButtonState == MouseButtons.Right)
                                {
                                    // If item has a submenu, add it to the submenu
                                    if (buttonMenuItem.HasSubMenu)
                                    {
                                        // Build a submenu
                                        ContextMenuStrip contextSubMenu = new ContextMenuStrip();
                                        // Each submenu entry's tag keeps both the parent menu item
                                        // and its action, so OnButtonMenuSubItemClicked can find
                                        // the owning button and report the action.
                                        foreach (RibbonSubMenuItem subMenuItem in buttonMenuItem.SubMenu)
                                        {
                                            try
                                            {
                                                // Make images transparent using first pixel as the key
                                                Bitmap bmp = (Bitmap) subMenuItem.Icon;
                                                Color transKey = bmp.GetPixel( 0, 0 );
                                                bmp.MakeTransparent( transKey );
                                            }
                                            catch { }
                                            // Map submenu items to ToolStripMenuItems
                                            ToolStripItem newSubMenuItem = new ToolStripMenuItem( subMenuItem.Text, subMenuItem.Icon );
                                            newSubMenuItem.Tag = new SubMenuTag( buttonMenuItem, subMenuItem.Action );
                                            contextSubMenu.Items.Add( newSubMenuItem );
                                        }

                                        contextSubMenu.ItemClicked += new ToolStripItemClickedEventHandler( this.OnButtonMenuSubItemClicked );
                                        contextSubMenu.MouseClick += new MouseEventHandler( this.OnButtonMenuMouseClick );
                                        contextSubMenu.Closing += new ToolStripDropDownClosingEventHandler( this.OnButtonSubMenuClosing );

                                        // Works out how far down the open menu the clicked entry
                                        // sits by adding up the heights of every entry above it.
                                        // Separators are included in this sum. For example,
                                        // entries 22, 22 and 7 pixels high above the clicked one
                                        // give a yPos of 51.
                                        int yPos = 0;
                                        foreach (ToolStripItem contextMenuItem in contextMenu.Items)
                                        {
                                            if (contextMenuItem == menuItem)
                                            {
                                                break;
                                            }
                                            yPos += contextMenuItem.Height;
                                        }

                                        // The submenu opens 40 pixels in from the menu's left
                                        // edge, just under the clicked entry, and 4 pixels up so
                                        // the two menus overlap. The point is converted from the
                                        // menu's client coordinates to screen coordinates.
                                        Point location = new Point( 40, yPos + menuItem.Height - 4 );
                                        location = contextMenu.PointToScreen( location );
                                        // Set just before Show, so that the main menu's Closing
                                        // handler cancels the close that opening the submenu would
                                        // otherwise cause.
                                        m_ContextMenuStaysOpen = true;
                                        contextSubMenu.Show( location );
                                    }
                                }
                                // Otherwise just call menu item handler
                                else
                                {
                                    // Close context Menu
                                    if (m_ContextMenu != null)
                                    {
                                        m_ContextMenu.Close();
                                        m_ContextMenu = null;
                                    }

                                    // A plain selection always reports MenuAction.Select. The menu
                                    // item's own Tag is passed to the host, not the ToolStrip
                                    // item.
                                    item.OnButtonMenuItem( sender, new RibbonControlButtonMenuEventArgs( buttonMenuItem.Tag, MenuAction.Select ) );
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            // Reset mouse button state
            m_MouseButtonState = MouseButtons.None;
        }

        /// <summary>
        /// Tracks Mouse Clicks
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonMenuMouseClick( object sender, MouseEventArgs e )
        {
            m_MouseButtonState = e.Button;
        }

        /// <summary>
        /// Called when the menu is closing
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonMenuClosing( object sender, ToolStripDropDownClosingEventArgs e )
        {
            // A click on an entry never closes the main menu here. It is closed explicitly once a
            // selection has been handled. The stay-open flag only suppresses one close, because it
            // is cleared on every call.
            if (m_ContextMenuStaysOpen || e.CloseReason == ToolStripDropDownCloseReason.ItemClicked)
            {
                e.Cancel = true;
            }
            m_ContextMenuStaysOpen = false;
        }

        /// <summary>
        /// Event handler for submenu clicked item
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonMenuSubItemClicked( object sender, ToolStripItemClickedEventArgs e )
        {
            ToolStripItem menuItem = e.ClickedItem;
            if (menuItem == null || menuItem.Tag == null)
                return;

            SubMenuTag subMenuTag = (SubMenuTag) menuItem.Tag;
            // A right click on a submenu entry does nothing except reset the mouse state. Any
            // other click reports the entry's action and closes the main menu.
            if (m_MouseButtonState != MouseButtons.Right)
            {
                // Find button Item
                foreach (RibbonGroup group in m_Groups)
                {
                    foreach (RibbonItem item in group.Items)
                    {
                        if (item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            // Find and call menu item handler for the menu
                            foreach (ButtonMenuItem buttonMenuItem in item.MenuItems)
                            {
                                // Entries are matched by ButtonMenuItem identity, so the first
                                // button whose menu holds this exact item receives the event.
                                if (subMenuTag.MenuItem.Equals( buttonMenuItem ))
                                {
                                    // Close the menus
                                    m_ContextMenuStaysOpen = false;
                                    if (m_ContextMenu != null)
                                    {
                                        m_ContextMenu.Close();
                                        m_ContextMenu = null;
                                    }

                                    // Reset mouse button state
                                    m_MouseButtonState = MouseButtons.None;

                                    // Call event handler
                                    item.OnButtonMenuItem( sender, new RibbonControlButtonMenuEventArgs( buttonMenuItem.Tag, subMenuTag.Action ) );
                                    return;
                                }
                            }
                        }
                    }
                }
                // Close the menus
                m_ContextMenuStaysOpen = false;
                if (m_ContextMenu != null)
                {
                    m_ContextMenu.Close();
                    m_ContextMenu = null;
                }
            }

            // Reset mouse button state
            m_MouseButtonState = MouseButtons.None;
        }

        /// <summary>
        /// Called when the submenu is closing
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnButtonSubMenuClosing( object sender, ToolStripDropDownClosingEventArgs e )
        {
            // When the submenu closes, the main menu is closed as well unless the cursor is still
            // over it. That lets the user move back and pick another entry.
            if (m_ContextMenu != null)
            {
                // If the cursor is not within the context menu, close it
                if (!m_ContextMenu.ClientRectangle.Contains( m_ContextMenu.PointToClient( Cursor.Position ) ))
                {
                    m_ContextMenu.Close();
                    m_ContextMenu = null;
                }
            }
        }

        #region TextBox event handlers
        /// <summary>
        /// Handles TextBox changed event
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event arguments</param>
        private void OnTextBoxChanged( object sender, EventArgs e )
        {
            RibbonFormItem item = GetFormItemByControl( (Control) sender );

            if (item != null)
            {
                // While the box does not have focus, its text may be the placeholder. The stored
                // item text is reported instead, so the host never sees the placeholder as real
                // input.
                item.OnTextBoxChanged( sender, new RibbonControlTextBoxEventArgs( (item.Focus) ? ((TextBox) sender).Text : item.Text ) );
            }
        }

        /// <summary>
        /// Handles Textbox enter event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event arguments</param>
        private void OnTextBoxEnter( object sender, EventArgs e )
        {
            RibbonFormItem item = GetFormItemByControl( (Control) sender );

            if (item != null)
            {
                // Focus is set before Text is assigned. The TextChanged that this assignment
                // raises then reports the box's real text, and the box shows the real text in its
                // normal colour in place of the placeholder.
                item.Focus = true;
                ((TextBox) sender).ForeColor = item.ForegroundColor;
                ((TextBox) sender).Text = item.Text;
            }
        }

        /// <summary>
        /// Handles Textbox leave event
        /// </summary>
        /// <param name="sender">Event senders</param>
        /// <param name="e">Event arguments</param>
        private void OnTextBoxLeave( object sender, EventArgs e )
        {
            RibbonFormItem item = GetFormItemByControl( (Control) sender );

            if (item != null)
            {
                // Focus is cleared first. The TextChanged raised by putting the placeholder back
                // then reports the empty item text, not the placeholder string.
                item.Focus = false;
                // Update the original text to match the new text in the text box.
                item.Text = ((TextBox) sender).Text;
                // Boxes with placeholder text show it again when they are left empty.
                if (!item.TextBoxEmptyText.Equals( "" ))
                {
                    if (((TextBox) sender).Text.Equals( "" ))
                    {
                        // Update the underlying object holding original text so no event is generated to 
                        // cause the underlying object to update. This essentially removes the placeholder
                        // empty text.
                        item.Text = "";
                        ((TextBox) sender).Text = item.TextBoxEmptyText;
                        ((TextBox)sender).ForeColor = Color.Gray;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Registers a ribbon button for a button click event handler
        /// </summary>
        /// <param name="ButtonName">Button name to register</param>
        /// <param name="Event">Click event function handler</param>
        public void RegisterButtonClickEvent( string ButtonName, RibbonButtonClickEvent Event )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    // Every item with this name gets the handler, not only the first one, and a
                    // later registration replaces an earlier one. Item names must be non-null.
                    if (item.Name.Equals( ButtonName ))
                    {
                        item.ButtonClick = Event;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a button with an event handler for handling button clicks
        /// </summary>
        /// <param name="ButtonName">Name of the button to register</param>
        /// <param name="Event">Event handler to handle button clicks</param>
        public void RegisterButtonMenuEvents( string ButtonName, RibbonButtonMenuEvent Event )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( ButtonName ))
                    {
                        // Any earlier menu handler on matching items is replaced.
                        item.ButtonMenuEvent = Event;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the lower left corner of the button relative to the ribbon control
        /// </summary>
        /// <param name="ButtonName">Button to find coordinates for</param>
        /// <returns>Lower left corner of the button, or (0, 0) if not found</returns>
        public Point GetButtonLowerLeft( string ButtonName )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( ButtonName ))
                    {
                        if (item.Control != null)
                        {
                            // Both coordinates are relative to the ribbon control, not the screen.
                            return new Point( item.Control.Location.X, item.Control.Location.Y + item.Control.Height );
                        }
                        // A matching item without a control also gives (0, 0), the same as when no
                        // item is found.
                        return new Point( 0, 0 );
                    }
                }
            }

            return new Point( 0, 0 );
        }
        
        /// <summary>
        /// Adds a button menu item to the specific button
        /// </summary>
        /// <param name="ButtonName">Button name to add menu item</param>
        /// <param name="MenuText">Text to add to button menu</param>
        /// <param name="MenuImage">Image for the menu item</param>
        /// <param name="Tag">Extra data to pass to menu item event handler</param>
        /// <param name="SubMenuItems">Submenu items to add to this menu item</param>
        public void AddButtonMenuItem( string ButtonName, string MenuText, Image MenuImage, object Tag, RibbonSubMenuItem[] SubMenuItems )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( ButtonName ))
                    {
                        if (item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            // Make images transparent using first pixel as the key
                            try
                            { 
                                Bitmap bmp = (Bitmap) MenuImage;
                                Color transKey = bmp.GetPixel( 0, 0 );
                                bmp.MakeTransparent( transKey );
                            }
                            catch { }
                            // Empty menu text adds a separator, and the image, tag and submenu are
                            // ignored. MenuText must be non-null.
                            item.MenuItems.Add( (MenuText.Equals( "" )) ? (new ButtonMenuItem()) : (new ButtonMenuItem( MenuText, MenuImage, Tag, SubMenuItems )) );
                        }
                        
                        // The search stops at the first item with the given name, even when that
                        // item is not a drop-down button.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Removes a button menu item from the specific ribbon button and tag
        /// </summary>
        /// <param name="ButtonName">Button name to add menu item</param>
        /// <param name="Tag">Extra data to pass to menu item event handler</param>
        public void RemoveButtonMenuItem( string ButtonName, object Tag )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( ButtonName ))
                    {
                        if (item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            foreach (ButtonMenuItem menuItem in item.MenuItems )
                            {
                                if (menuItem.Tag != null && menuItem.Tag.Equals( Tag ))
                                {
                                    // The method returns straight after Remove, so the enumerator
                                    // is never advanced over the changed list.
                                    item.MenuItems.Remove( menuItem );
                                    return;
                                }
                            }
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Removes all button menu items from a group
        /// </summary>
        /// <param name="ButtonName">Button name to remove menu items</param>
        public void RemoveButtonMenuItems( string ButtonName )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( ButtonName ))
                    {
                        if (item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            // Only drop-down buttons hold menu items. For other types the method
                            // just stops at the first name match.
                            item.MenuItems.Clear();
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the group header text
        /// </summary>
        /// <param name="GroupName">Group name to set text</param>
        /// <param name="Text">Text to show on group header</param>
        public void SetGroupText( string GroupName, string Text )
        {
            RibbonGroup foundGroup = null;
            // Find group
            foreach (RibbonGroup group in m_Groups)
            {
                if (group.Name.Equals( GroupName))
                {
                    foundGroup = group;
                    break;
                }
            }

            if (foundGroup != null)
            {
                if (foundGroup.LabelControl != null)
                {
                    // Cut off text until it fits and replace with ...
                    string scratchText = Text;
                    string appendedText = "";
                    // Words are dropped from the end one at a time until the text plus " ..." fits
                    // within the label width less 20 px.
                    Graphics g = foundGroup.LabelControl.CreateGraphics();

                    SizeF stringSize = g.MeasureString( scratchText, foundGroup.LabelControl.Font );

                    while (stringSize.Width + 20f > foundGroup.LabelControl.Size.Width)
                    {
                        appendedText = " ...";
                        int index = scratchText.LastIndexOf( ' ' );
                        // If no space is left to cut at, the method returns and the label keeps
                        // its current text.
                        if (index == -1)
                        {
                            g.Dispose();
                            return;
                        }
                        scratchText = scratchText.Substring( 0, index );
                        stringSize = g.MeasureString( scratchText + appendedText, foundGroup.LabelControl.Font );
                    }
                    g.Dispose();

                    foundGroup.LabelControl.Text = scratchText + appendedText;
                }
            }
        }

        /// <summary>
        /// Restores group header text
        /// </summary>
        /// <param name="GroupName">Group name to restore text</param>
        public void RestoreGroupText( string GroupName )
        {
            RibbonGroup foundGroup = null;
            // Find group
            foreach (RibbonGroup group in m_Groups)
            {
                if (group.Name.Equals( GroupName ))
                {
                    foundGroup = group;
                    break;
                }
            }

            if (foundGroup != null)
            {
                if (foundGroup.LabelControl != null)
                {
                    // Sets the label back to the group's caption.
                    foundGroup.LabelControl.Text = foundGroup.Text;
                }
            }
        }

        /// <summary>
        /// Sets a tooltip on the button
        /// </summary>
        /// <param name="ButtonName">Button name to set the tooltip</param>
        /// <param name="ToolTipText">New tooltip</param>
        public void SetButtonTooltip( string ButtonName, string ToolTipText )
        {
            RibbonItem foundButton = GetButtonItemByName( ButtonName );
            // Found button
            if (foundButton != null && foundButton.Control != null)
            {
                // Force tooltip refresh to correct bug when mouse is already hovering over button
                m_ButtonToolTip.SetToolTip( foundButton.Control, null );
                m_ButtonToolTip.SetToolTip( foundButton.Control, ToolTipText );
            }
        }

        /// <summary>
        /// Restores ribbon button tooltip
        /// </summary>
        /// <param name="ButtonName">Button name to restore tooltip</param>
        public void RestoreButtonTooltip( string ButtonName )
        {
            RibbonItem foundButton = GetButtonItemByName( ButtonName );
            // Found button
            if (foundButton != null && foundButton.Control != null)
            {
                // Force tooltip refresh to correct bug when mouse is already hovering over button
                m_ButtonToolTip.SetToolTip( foundButton.Control, null );
                // Restores the tooltip text the item was configured with.
                m_ButtonToolTip.SetToolTip( foundButton.Control, foundButton.ToolTipText );
            }
        }

        /// <summary>
        /// Sets the enable state of the specified control
        /// </summary>
        /// <param name="Name">Name of the control</param>
        /// <param name="bEnable">Enable state to set</param>
        public void SetItemEnableState( string Name, bool bEnable )
        {
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Type == RibbonItem.ControlType.Form)
                    {
                        // Find the corresponding form item and set the enable state and the associated control state
                        foreach (RibbonFormItem formItem in item.FormItems)
                        {
                            // All form items with this name are updated, together with any
                            // non-form items of the same name.
                            if (formItem.Name.Equals( Name ))
                            {
                                formItem.Enabled = bEnable;
                                if (formItem.Control != null)
                                {
                                    formItem.Control.Enabled = bEnable;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Find the corresponding item and set the enable state and the associated control state
                        if (item.Name.Equals( Name ))
                        {
                            item.Enabled = bEnable;
                            if (item.Control != null)
                            {
                                item.Control.Enabled = item.Enabled;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Highlights the specified control
        /// </summary>
        /// <param name="Name">Control to highlight</param>
        /// <param name="bEnable">true to highlight, false to remove highlight</param>
        public void SetItemHighlighted( string Name, bool bEnable )
        {
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Type == RibbonItem.ControlType.Form)
                    {
                        // Find the corresponding form item and set the highlight state
                        foreach (RibbonFormItem formItem in item.FormItems)
                        {
                            if (formItem.Name.Equals( Name ))
                            {
                                // Only the highlight flag is stored here. No control property is
                                // changed.
                                formItem.Highlight = bEnable;
                            }
                        }
                    }
                    else
                    {
                        // Find the corresponding item and set the highlight state
                        if (item.Name.Equals( Name ))
                        {
                            item.Highlight = bEnable;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the text of the form item
        /// </summary>
        /// <param name="Name">Item to alter</param>
        /// <param name="Text">Text to set</param>
        public void SetItemText( string Name, string Text )
        {
            // Find the corresponding form item and set the text and the associated control text
            RibbonFormItem foundItem = GetFormItemByName( Name );
            if (foundItem != null)
            {
                foundItem.Text = Text;
                if (foundItem.Control != null)
                {
                    // The placeholder only applies while the box is unfocused. A focused box, or
                    // one without placeholder text, simply shows the text as given.
                    if (!foundItem.TextBoxEmptyText.Equals("") && !foundItem.Focus)
                    {
                        // Empty text shows the grey placeholder. Any other text restores the
                        // colour captured when the control was created.
                        if (Text.Equals(""))
                        {
                            foundItem.Control.Text = foundItem.TextBoxEmptyText;
                            foundItem.Control.ForeColor = Color.Gray;
                        }
                        else
                        {
                            foundItem.Control.Text = Text;
                            foundItem.Control.ForeColor = foundItem.ForegroundColor;
                        }
                    }
                    else
                    {
                        foundItem.Control.Text = Text;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the button image
        /// </summary>
        /// <param name="Name">Button name to alter</param>
        /// <param name="ButtonImage">Button image to set</param>
        public void SetButtonImage( string Name, Image ButtonImage )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( Name ))
                    {
                        if (item.Type == RibbonItem.ControlType.Button || item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            // The image is stored on the item so it survives until the control is
                            // created, and it is applied at once if the control already exists.
                            item.Image = ButtonImage;
                            if (item.Control != null)
                            {
                                ((Button) item.Control).Image = ButtonImage;
                                ((Button) item.Control).ImageAlign = ContentAlignment.TopCenter;

                                try
                                {
                                    // Make images transparent using first pixel as the key
                                    Bitmap bmp = (Bitmap) ((Button) item.Control).Image;
                                    Color transKey = bmp.GetPixel( 0, 0 );
                                    bmp.MakeTransparent( transKey );
                                }
                                catch { }
                            }
                        } 
                        
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the button text
        /// </summary>
        /// <param name="Name">Button name to alter</param>
        /// <param name="ButtonText">Button text to set</param>
        public void SetButtonText( string Name, string ButtonText )
        {
            // Find button control
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Name.Equals( Name ))
                    {
                        if (item.Type == RibbonItem.ControlType.Button || item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            // Only the caption changes. The button is not resized to fit the new
                            // text.
                            item.ButtonText = ButtonText;
                            if (item.Control != null)
                            {
                                item.Control.Text = ButtonText;
                            }
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Registers a function handler to handle text changed events
        /// </summary>
        /// <param name="Name">Text box name</param>
        /// <param name="Event">Event handler function</param>
        public void RegisterTextBoxChangedHandler( string Name, RibbonTextBoxChangedEvent Event )
        {
            // Find form items
            RibbonFormItem foundItem = GetFormItemByName( Name );
            if (foundItem != null)
            {
                // Only the first form item with this name gets the handler.
                foundItem.TextBoxChangedEvent = Event;
            }
        }

        /// <summary>
        /// Finds form items by its control
        /// </summary>
        /// <param name="FormControl">Control created for the form item</param>
        /// <returns>Found form item - null if not found</returns>
        private RibbonFormItem GetFormItemByControl( Control FormControl )
        {
            // Find form items
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Type == RibbonItem.ControlType.Form)
                    {
                        // Find the corresponding text box form item
                        foreach (RibbonFormItem formItem in item.FormItems)
                        {
                            // Matched by reference to the created control, so this only works
                            // after OnLoad has run.
                            if (FormControl == formItem.Control)
                            {
                                return formItem;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a form item by name
        /// </summary>
        /// <param name="Name">Item name</param>
        /// <returns>Form item or null if not found</returns>
        private RibbonFormItem GetFormItemByName( string Name )
        {
            // Find form items
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    if (item.Type == RibbonItem.ControlType.Form)
                    {
                        // Find the corresponding form item
                        foreach (RibbonFormItem formItem in item.FormItems)
                        {
                            if (Name.Equals( formItem.Name ))
                            {
                                return formItem;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets a button item by name
        /// </summary>
        /// <param name="Name">Button name</param>
        /// <returns>Button item or null of not found</returns>
        private RibbonItem GetButtonItemByName( String Name )
        {
            foreach (RibbonGroup group in m_Groups)
            {
                foreach (RibbonItem item in group.Items)
                {
                    // Only the first item with the name counts. If it is not a button, null is
                    // returned even when a later item with the same name is one.
                    if (item.Name.Equals( Name ))
                    {
                        if (item.Type == RibbonItem.ControlType.Button || item.Type == RibbonItem.ControlType.ButtonDropDownList)
                        {
                            return item;
                        }

                        return null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose( bool disposing )
        {
            // The tooltip and the pen are not part of components and are disposed here. Child
            // controls are disposed by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                m_ButtonToolTip.Dispose();
                m_LinePen.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Initializes the control layout and event wiring
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF( 6F, 13F );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "RibbonControl";
            this.Load += new EventHandler( this.OnLoad );
            this.Resize += new EventHandler( this.OnResize );
            this.ResumeLayout( false );
        }
    }

    public class ButtonMenuItem
    {
        private string m_Text;
        private Image m_Image;
        private object m_Tag;
        private RibbonSubMenuItem[] m_SubMenu;
        private bool m_Separator;

        public ButtonMenuItem( string ItemText, Image ItemImage, object Tag, RibbonSubMenuItem[] SubMenu )
        {
            m_Text = ItemText;
            m_Image = ItemImage;
            m_Tag = Tag;
            m_Separator = false;
            m_SubMenu = SubMenu;
        }

        /// <summary>
        /// Separator entry. AddButtonMenuItem creates this form whenever it is given empty menu
        /// text.
        /// </summary>
        public ButtonMenuItem()
        {
            m_Text = null;
            m_Image = null;
            m_Tag = null;
            m_Separator = true;
            m_SubMenu = null;
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
        }

        public Image ItemImage
        {
            get
            {
                return m_Image;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
        }

        public bool IsSeparator
        {
            get
            {
                return m_Separator;
            }
        }

        /// <summary>
        /// True only when a submenu array is present and has at least one entry. A null array and
        /// an empty array both count as having no submenu.
        /// </summary>
        public bool HasSubMenu
        {
            get
            {
                return (m_SubMenu != null && m_SubMenu.Length > 0);
            }
        }

        public RibbonSubMenuItem[] SubMenu
        {
            get
            {
                return m_SubMenu;
            }
        }
    }
}
