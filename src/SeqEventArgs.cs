/*
 * Carries one sequencer state to event handlers in the public nState field.
 */
using System;

namespace LorriRel
{
    public class SeqEventArgs : EventArgs
    {
        public SequencerStates nState;

        public SeqEventArgs(SequencerStates nState) { 
            this.nState = nState; 
        }

    }

}
