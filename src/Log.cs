/*
 * Passes log text to subscribers of the static OnEvent, raised with a null sender; when nobody
 * subscribes, Append drops the text.
 */
using System;


namespace LorriRel
{
    public class LogEventArgs : EventArgs
    {
        public string sAppend;
        public LogEventArgs(string sAppend) { this.sAppend = sAppend; }
    }

    static class Log
    {
        public static event LogEventHandler OnEvent;

        public static void Append(string sEvent)
        {
            if (OnEvent != null)
            {
                OnEvent(null, new LogEventArgs(sEvent));
            }
            return; 
        }


    }
}
