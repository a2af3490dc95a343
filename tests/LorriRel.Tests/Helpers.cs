using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The device roles bind fixed ports, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorriRel.Tests
{
    static class Helpers
    {
        /// <summary>Pumps the UI messages until the condition holds or the time runs out.</summary>
        public static bool WaitFor(Func<bool> condition, int nMilliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > nMilliseconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Runs an action that opens modal boxes, closing each box; returns their texts.</summary>
        public static List<string> CloseDialogs(Action action)
        {
            List<string> texts = new List<string>();
            using (new System.Threading.Timer(state =>
            {
                try
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        form.BeginInvoke((Action)(() => { lock (texts) texts.Add(DialogText(form)); form.Close(); }));
                }
                catch (InvalidOperationException)
                {
                    // the list of open forms changed under the loop; the next tick sees it
                }
            }, null, 300, 300))
            {
                action();
            }
            return texts;
        }

        /* A box's caption, its message and the text of its controls */
        private static string DialogText(Form form)
        {
            FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            return form.Text + " " + message?.GetValue(form) + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text));
        }

        public static T Field<T>(object target, string sName)
        {
            return (T)target.GetType().GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static object Call(object target, string sName, params object[] args)
        {
            return target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(m => m.Name == sName && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        public static void Click(object form, string sHandler)
        {
            Call(form, sHandler, form, EventArgs.Empty);
        }

        /// <summary>
        /// A serial link named COM&lt;n&gt; in the working folder, bridged by socat to TCP 14001 at
        /// the address, as stubs/serial/serial-link.sh makes one. The program needs the
        /// stubs/serial shim in LD_PRELOAD to open it.
        /// </summary>
        public sealed class SerialLink : IDisposable
        {
            private readonly Process m_Socat;
            public readonly string Path;

            public SerialLink(int nPort, string sAddress)
            {
                Assert.Contains("ptyshim.so", Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "");
                Path = System.IO.Path.Combine(Environment.CurrentDirectory, "COM" + nPort);
                File.Delete(Path);
                m_Socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Path} tcp:{sAddress}:14001") { UseShellExecute = false });
                Assert.True(WaitFor(() => File.Exists(Path), 5000), "socat made no link");
            }

            public void Dispose()
            {
                m_Socat.Kill();
                m_Socat.WaitForExit();
            }
        }
    }
}
