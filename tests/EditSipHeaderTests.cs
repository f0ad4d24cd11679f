/*
 * Tests the EditSipHeader dialog through its named child controls ("ButtonOK", "ButtonCancel" and
 * the two text boxes). Each check shows the dialog modally and acts from its Shown event, so the
 * action runs inside the modal loop. Key presses go through the non-public ProcessCmdKey, reached
 * by reflection. Together the tests fix the dialog's titles, when OK is enabled, the "Name: Value"
 * form of Header and how setting Header splits it. They also check that Escape and Enter on a
 * focused Cancel both give Cancel.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using XTest;
using Xunit;

namespace Tests
{
    public class EditSipHeaderTests
    {
        /// <summary>
        /// Shows the dialog as a host does and lets Act work on it while it is open
        /// </summary>
        private static DialogResult ShowDialog( EditSipHeader Dialog, Action Act )
        {
            // Act runs once the modal loop is running. It must end the dialog itself, or
            // ShowDialog never returns.
            Dialog.Shown += delegate( object sender, EventArgs e ) { Act(); };
            return Dialog.ShowDialog();
        }

        private static void PressKey( EditSipHeader Dialog, Keys Key )
        {
            // Passing an empty Message with the key mimics how the form handles a command key such
            // as Escape or Enter.
            typeof( EditSipHeader ).GetMethod( "ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( Dialog, new object[] { new Message(), Key } );
        }

        [Fact]
        public void NewHeaderNeedsNameAndValue()
        {
            EditSipHeader dialog = new EditSipHeader();
            Control ok = dialog.Controls["ButtonOK"];
            string title = null;
            // Starting at true makes the assertion fail if the delegate never ran.
            bool okEnabledWithName = true;
            DialogResult result = ShowDialog( dialog, delegate
            {
                title = dialog.Text;
                dialog.Controls["textBoxSipHeaderName"].Text = "To";
                okEnabledWithName = ok.Enabled;
                dialog.Controls["textBoxSipHeaderValue"].Text = "<sip:bob@example.com>";
                ((Button) ok).PerformClick();
            } );
            Assert.Equal( "New SIP Header", title );
            // With only a name filled in, OK must still be disabled.
            Assert.False( okEnabledWithName );
            Assert.Equal( DialogResult.OK, result );
            // Name and value are joined with a colon and a space.
            Assert.Equal( "To: <sip:bob@example.com>", dialog.Header );

            EditSipHeader cancelled = new EditSipHeader();
            Assert.Equal( DialogResult.Cancel, ShowDialog( cancelled, delegate { ((Button) cancelled.Controls["ButtonCancel"]).PerformClick(); } ) );
            EditSipHeader escaped = new EditSipHeader();
            Assert.Equal( DialogResult.Cancel, ShowDialog( escaped, delegate { PressKey( escaped, Keys.Escape ); } ) );
            EditSipHeader enteredOnCancel = new EditSipHeader();
            Assert.Equal( DialogResult.Cancel, ShowDialog( enteredOnCancel, delegate
            {
                // Enter has to act on the focused Cancel button, not always confirm.
                enteredOnCancel.Controls["ButtonCancel"].Focus();
                PressKey( enteredOnCancel, Keys.Enter );
            } ) );
            EditSipHeader entered = new EditSipHeader();
            Assert.Equal( DialogResult.OK, ShowDialog( entered, delegate
            {
                entered.Controls["textBoxSipHeaderName"].Text = "To";
                PressKey( entered, Keys.Enter );
            } ) );
            // Enter with only a name still closes with OK, but Header stays null;
            // Program.EditHeader therefore treats null as nothing to add.
            Assert.Null( entered.Header );
        }

        [Fact]
        public void EditHeaderSplitsAtFirstColon()
        {
            EditSipHeader dialog = new EditSipHeader();
            dialog.Header = "To: <sip:bob@example.com>";
            // The space after the colon does not end up in the value box.
            Assert.Equal( "To", dialog.Controls["textBoxSipHeaderName"].Text );
            Assert.Equal( "<sip:bob@example.com>", dialog.Controls["textBoxSipHeaderValue"].Text );
            dialog.Header = "NoColon";
            dialog.Header = ":leading";
            // A string without a colon, or one with nothing before its first colon, leaves the
            // earlier header unchanged.
            Assert.Equal( "To: <sip:bob@example.com>", dialog.Header );

            string title = null;
            ShowDialog( dialog, delegate
            {
                title = dialog.Text;
                dialog.Close();
            } );
            // Once Header has been set, the dialog shows its edit title.
            Assert.Equal( "Edit SIP Header", title );
        }
    }
}
