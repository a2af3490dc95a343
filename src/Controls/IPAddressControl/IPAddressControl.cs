using System;
using System.Windows.Forms;

namespace LorriRel.Controls.IPAddressControl
{
    public class FieldChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A box in which the user types and reads a dotted IPv4 address.
    /// </summary>
    public class IPAddressControl : TextBox
    {
        public event EventHandler<FieldChangedEventArgs> FieldChangedEvent;

        public bool AllowInternalTab { get; set; }

        public bool AutoHeight { get; set; }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            FieldChangedEvent?.Invoke(this, new FieldChangedEventArgs());
        }
    }
}
