using System;
using System.Windows.Forms;

namespace SMSMan
{
    /// <summary>
    /// A transparent label control.
    /// </summary>
    public class TransparentLabel : System.Windows.Forms.Label
    {
        public TransparentLabel()
        {
            // Turn off background painting as the background
            // should never be drawn
            this.SetStyle(ControlStyles.Opaque, true);
            // Double buffering must be off for a transparent label,
            // otherwise the background flickers.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
        }

        protected override CreateParams CreateParams
        {
            get 
            {
                // WS_EX_TRANSPARENT makes Windows paint siblings underneath first, which the
                // skipped background relies on.
                CreateParams cp = base.CreateParams;
                cp.ExStyle = cp.ExStyle | 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Forces a repaint so the old text does not remain, since no background erase
                // clears it.
                this.Invalidate();
            }
        }
    }
}
