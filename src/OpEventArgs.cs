/*
 * Carries an operation state, its result and a 32-bit error code as public fields, each set by the
 * constructor.
 */
using System;

namespace LorriRel
{
    public class OpEventArgs : EventArgs
    {
        public OperationStates nOp;
        public OperationResults nResult;
        public UInt32 nErrorCode;

        public OpEventArgs(OperationStates nOp, OperationResults nResult, UInt32 nErrorCode)
        {
            this.nOp = nOp;
            this.nResult = nResult;
            this.nErrorCode = nErrorCode;
        }

    }
}
