using System.Drawing;
using System.Windows.Forms;

namespace ZALBEFEN.Addins.WindowsWordAddin.Components
{
    /// <summary>
    ///     Represents a text box that is able to display a cue message when it does not have
    ///     focus or is not selected.
    /// </summary>
    public class CueTextBox : TextBox
    {
        #region Fields

        private string _cueText;

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the text to be displayed as a Cue when the TextBox doesn't have
        ///     focus.
        /// </summary>
        public string CueText
        {
            set
            {
                _cueText = value;
                // Repaints at once so a changed hint shows without waiting for another paint.
                Invalidate();
            }
            get
            {
                return _cueText;
            }
        }

        #endregion

        #region Native

        /// <summary>
        ///     We override the underlying WndProc method to intercept its normal behaviour.
        /// </summary>
        /// <param name="m">The Windows Message to process.</param>
        protected override void WndProc(ref Message m)
        {
            // The base paint runs first and the hint is drawn over it. In the other order, the
            // normal paint would cover the hint.
            base.WndProc(ref m);

            //Only WM_PAINT messages sent when the control is not focused are of interest.
            if ((m.Msg == 0xF) && (!Focused && string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(CueText)))
                using (var graphics = CreateGraphics())
                {
                    // Grey text on the box's own background. A disabled box uses the Control
                    // colour so the hint matches its disabled look.
                    TextRenderer.DrawText(
                        graphics,
                        CueText,
                        Font,
                        ClientRectangle,
                        SystemColors.GrayText,
                        Enabled ? BackColor : SystemColors.Control,
                        TextFormatFlags.Default);
                }
        }

        #endregion
    }
}
