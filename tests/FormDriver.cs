using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EncodingTags.Tests
{
    /// <summary>
    /// The stand-ins: the web service's for all the tests, and the reader's on ./COM3, started
    /// again for each test that needs it.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        private readonly Process service;

        private Process reader;

        public StandIns()
        {
            string baseurlApi = ConfigurationManager.AppSettings["baseurlApi"];
            service = Start("mono", "ServiceStandIn.exe " + baseurlApi);
            Until(() =>
            {
                try
                {
                    return new WebClient().DownloadString(baseurlApi + "etiquette/epc/none") != null;
                }
                catch (WebException)
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// A reader with a tag of this EPC in its field, or with an empty field when epc is "".
        /// </summary>
        public void StartReader(string epc)
        {
            StopReader();
            reader = Start("socat", "PTY,link=COM3,raw,echo=0 \"EXEC:" + ("mono ReaderStandIn.exe " + epc).Trim() + "\"");
            Until(() => File.Exists("COM3"));
        }

        public void StopReader()
        {
            if (reader != null)
            {
                Start("kill", reader.Id.ToString()).WaitForExit();
                reader.WaitForExit();
                reader = null;
            }
        }

        public void Dispose()
        {
            StopReader();
            service.Kill();
        }

        public static Process Start(string file, string arguments)
        {
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
        }

        public static void Until(Func<bool> condition)
        {
            DateTime deadline = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// The program's form from EncodingForm.CreateInstance(), shown on one message loop that
    /// every test shares, as the program's forms share its main thread.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        private static readonly SynchronizationContext messageLoop = StartMessageLoop();

        public readonly EncodingForm Form;

        private static SynchronizationContext StartMessageLoop()
        {
            SynchronizationContext context = null;
            ManualResetEvent started = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                context = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(context);
                started.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            started.WaitOne();
            return context;
        }

        public FormDriver()
        {
            EncodingForm form = null;
            messageLoop.Send(state =>
            {
                form = EncodingForm.CreateInstance();
                form.Show();
            }, null);
            Form = form;
        }

        public T On<T>(Func<T> read)
        {
            return (T)Form.Invoke(read);
        }

        public Control this[string name]
        {
            get { return Form.Controls[name]; }
        }

        public void Click(string button)
        {
            On(() => { ((Button)this[button]).PerformClick(); return 0; });
        }

        public void Type(string identifiant)
        {
            On(() => this["txtBoxIdentifiant"].Text = identifiant);
        }

        public void WaitFor(Func<bool> condition)
        {
            StandIns.Until(() => On(condition));
        }

        public string Log
        {
            get { return On(() => this["lrtxtLog"].Text); }
        }

        public bool Enabled(string name)
        {
            return On(() => this[name].Enabled);
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
            {
                On(() => { Form.Close(); return 0; });
            }
        }
    }
}
