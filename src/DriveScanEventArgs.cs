using System;

namespace LorriRel
{
    public delegate void DriveScanEventHandler(object sender, DriveScanEventArgs e);

    public enum DriveScanEvent
    {
        ConnectSucceeded = 0,           // TCP connection established
        ConnectFailed,                  // Connection failed
        SocketClosure,                  // Connection closed by local application
        ConnectionClosedByDevice,       // Connection closed by device
    };

    public class DriveScanEventArgs : EventArgs
    {
        public DriveScanEvent nEvent;

        public DriveScanEventArgs(DriveScanEvent nEvent)
        {
            this.nEvent = nEvent;
        }
    }
}
