/*
 * Packages one scanned slave's address, its connected or disconnected state and the node's text
 * details for OnNodeChanged subscribers.
 */
using System;

namespace LorriRel
{
    public delegate void DriveNodeEventHandler(object sender, DriveNodeEventArgs e);

    public class DriveNodeEventArgs : EventArgs
    {
        public byte nSlaveAddr;
        public NodeStates nState;
        public string sNodeDesc;
        public string Model;
        public string SoftwareId;

        public DriveNodeEventArgs(byte nSlaveAddr, NodeStates nState, DriveNode node)
        {
            this.nSlaveAddr = nSlaveAddr;
            this.nState = nState;
            // The strings are copied when the object is built, and a null node leaves all three of
            // them null.
            this.sNodeDesc = node?.Description;
            this.Model = node?.Model;
            this.SoftwareId = node?.SoftwareId;
        }
    }
}
