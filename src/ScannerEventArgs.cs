/*
 * Event data that carries a single ScannerEvent value to scanner event handlers.
 */
using System;

namespace LorriRel
{
    //---------------------------------------
    //  ScannerEvent delegate and EventArgs
    //---------------------------------------

    public class ScannerEventArgs : EventArgs
    {
        public ScannerEvent nEvent;

        public ScannerEventArgs(ScannerEvent nEvent)
        {
            this.nEvent = nEvent;
        }
    }
}
