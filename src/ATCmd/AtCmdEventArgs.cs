using System;

namespace LorriRel.ATCmd
{
    /// <summary>
    /// An application layer event and the reply text that goes with it.
    /// </summary>
    public class AppLayerEventArgs : EventArgs
    {
        public AtCmdAppEvent nEvent;
        public string sValue;

        public AppLayerEventArgs(AtCmdAppEvent nEvent, string sValue)
        {
            this.nEvent = nEvent;
            this.sValue = sValue;
        }
    }

    /// <summary>
    /// A link layer event and the line received with it.
    /// </summary>
    public class LinkLayerEventArgs : EventArgs
    {
        public AtCmdLlcEvent nEvent;
        public string sValue;

        public LinkLayerEventArgs(AtCmdLlcEvent nEvent, string sValue)
        {
            this.nEvent = nEvent;
            this.sValue = sValue;
        }
    }
}
