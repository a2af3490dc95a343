/*
 * Declares two empty classes whose only members are parameterless constructors that do nothing.
 */
using System.Management;
using System.Windows.Forms;

using System.Net.Sockets;

namespace LorriRel
{
    class SYTERIACommon
    {
        public SYTERIACommon()
        {
        }

    }

    class SYTERIA
    {
        public SYTERIA()
        {
        }
    }
}
