using System.Windows.Forms;

namespace CustomControls
{
    /// <summary>
    /// Button that shows no focus rectangle
    /// </summary>
    public class FlatButton : Button
    {
        /// <summary>
        /// No focus rectangle is drawn
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
    }
}
