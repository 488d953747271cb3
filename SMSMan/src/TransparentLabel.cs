using System.Windows.Forms;

namespace SMSMan
{
    public class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            // With Opaque set, the background is not painted, so what lies underneath shows
            // through. Double buffering is off so that a buffered background does not cover it.
            this.SetStyle(ControlStyles.Opaque, true);                      //Class used to create labels with a transparent background
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cpars = base.CreateParams;
                // 0x20 is the Win32 WS_EX_TRANSPARENT extended style.
                cpars.ExStyle |= 0x20;
                return cpars;
            }
        }

        public override string Text                                     //redraw the label each time a new string is set
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // Repaints straight away so the new text is drawn over the existing background.
                Invalidate();
            }
        }
    }
}
