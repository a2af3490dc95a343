using System;
using System.Windows.Forms;

namespace LorriRel.Controls
{
    public class MacChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A box in which the user types and reads a MAC address such as 00:40:9D:6E:6C:EA.
    /// </summary>
    public class MacControl : TextBox
    {
        public event EventHandler<MacChangedEventArgs> FieldChangedEvent;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FieldChangedEvent?.Invoke(this, new MacChangedEventArgs());
        }
    }
}
