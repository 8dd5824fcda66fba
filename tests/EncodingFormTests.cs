using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EncodingTags.Tests
{
    /// <summary>
    /// The jobs of the window "Encodage Tags", through the real form, the Reader library and
    /// the stand-ins of stubs/.
    /// </summary>
    public class EncodingFormTests : IClassFixture<StandIns>
    {
        const string Equipement = "ETQ0000000000000000000000001";

        const string Porteur = "ETQ0000000000000000000000002";

        const string EpcNotInData = "E20000000000000000000099";

        private readonly StandIns standIns;

        public EncodingFormTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        private static Color ColourOf(FormDriver form, string name)
        {
            return form.On(() => form[name].BackColor);
        }

        private static Color FirstLogLineColour(FormDriver form)
        {
            return form.On(() => { RichTextBox log = (RichTextBox)form["lrtxtLog"]; log.Select(0, 1); return log.SelectionColor; });
        }

        private static FormDriver Connected()
        {
            FormDriver form = new FormDriver();
            form.Click("btnConnexionToLecteur");
            form.WaitFor(() => form["lrtxtLog"].Text.Contains("ConnectCOM3@115200"));
            return form;
        }

        [Fact]
        public void Start_EnablesOnlyTheConnectButton_AndConnectingWithoutAPortLogsTheCause()
        {
            standIns.StopReader();
            using (FormDriver form = new FormDriver())
            {
                Assert.Equal(10, form.On(() => ((ListView)form["ltvOperate"]).Columns.Count));
                Assert.True(form.Enabled("btnConnexionToLecteur"));
                Assert.DoesNotContain(new[] { "btnEncoding", "btnLocking", "btnReading", "txtBoxIdentifiant" }, form.Enabled);

                form.Click("btnConnexionToLecteur");

                Assert.StartsWith("La connexion au lecteur a échoué. La cause : ", form.Log);
                Assert.Equal(Color.Red, FirstLogLineColour(form));
                Assert.DoesNotContain(new[] { "btnEncoding", "btnLocking", "btnReading", "txtBoxIdentifiant" }, form.Enabled);
            }
        }

        [Fact]
        public void Connect_EnablesReadingAndTheIdentifier_ButNotEncodingOrLockingWhileItIsEmpty()
        {
            standIns.StartReader("");
            using (FormDriver form = Connected())
            {
                Assert.Equal(Color.Indigo, FirstLogLineColour(form));
                Assert.True(form.Enabled("btnReading"));
                Assert.True(form.Enabled("txtBoxIdentifiant"));
                Assert.DoesNotContain(new[] { "btnConnexionToLecteur", "btnEncoding", "btnLocking" }, form.Enabled);
            }
        }

        [Fact]
        public void LookUp_ShowsTheEpc_AnUnknownIdentifierTurnsEncodingAndLockingOff_AndOtherLengthsTurnEncodingOff()
        {
            standIns.StartReader("");
            using (FormDriver form = Connected())
            {
                form.Type(Equipement);
                form.WaitFor(() => form["lblTextEPC"].Text == "340D1A2B3C4D5E6F70819203");
                Assert.True(form.Enabled("btnEncoding"));

                form.Type(Equipement.Substring(1));
                Assert.Equal("...", form.On(() => form["lblTextEPC"].Text));
                Assert.False(form.Enabled("btnEncoding"));

                form.Type("ETQ9999999999999999999999999");
                form.WaitFor(() => form["lblTextEPC"].Text == "Identifiant inexistant");
                Assert.True(form.Enabled("txtBoxIdentifiant"));
                Assert.DoesNotContain(new[] { "btnEncoding", "btnLocking", "btnConnexionToLecteur" }, form.Enabled);
            }
        }

        [Fact]
        public void EncodeThenRead_WritesPcAndEpc_AndShowsTheLabelRecord()
        {
            standIns.StartReader(EpcNotInData);
            using (FormDriver form = Connected())
            {
                bool offTheFormsThread = false;
                foreach (string indicator in new[] { "pctboxResultEncoding", "pctboxResultReading" })
                {
                    form[indicator].BackColorChanged += (sender, e) => offTheFormsThread |= ((Control)sender).InvokeRequired;
                }

                form.Click("btnReading");
                form.WaitFor(() => form["pctboxResultReading"].BackColor == Color.Red);
                Assert.EndsWith("EPC inexistant dans notre base de données\n", form.Log);
                Assert.Equal(0, form.On(() => ((ListView)form["ltvOperate"]).Items.Count));

                Assert.Equal(new[] { "30 00", "34 0D 1A 2B 3C 4D 5E 6F 70 81 92 03", "401234", "Equipement/1", "000001", "GIAI", "DM-000001", "Transports Durand" }, EncodeAndRead(form, Equipement));
                Assert.Equal(Color.Green, ColourOf(form, "pctboxResultReading"));
                Assert.Equal(new[] { "31 09", "E2 80 11 60 60 00 02 A4 B5 C6 D7 E8", "CL", "Porteur/9", "000002", "Code libre", "DM-000002", "Stock" }, EncodeAndRead(form, Porteur));
                Assert.False(offTheFormsThread, "an indicator was set off the form's thread");
            }
        }

        /// <summary>
        /// The row shown for the tag encoded with the identifier's EPC, but for its CRC.
        /// </summary>
        private static string[] EncodeAndRead(FormDriver form, string identifiant)
        {
            form.Type(identifiant);
            form.WaitFor(() => form["lblTextEPC"].Text != "...");
            form.Click("btnEncoding");
            form.WaitFor(() => form["pctboxResultEncoding"].BackColor != Color.White);
            Assert.Equal(Color.Green, ColourOf(form, "pctboxResultEncoding"));
            Assert.EndsWith("Write Tag\n", form.Log);

            form.Click("btnReading");
            form.WaitFor(() => ((ListView)form["ltvOperate"]).Items.Count == 1);
            return form.On(() => ((ListView)form["ltvOperate"]).Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).Where((s, i) => i != 0 && i != 2).ToArray());
        }

        [Fact]
        public void Lock_TurnsGreen_AndALaterWriteIsRefused()
        {
            standIns.StartReader(EpcNotInData);
            using (FormDriver form = Connected())
            {
                form.Type(Equipement);
                form.WaitFor(() => form.Enabled("btnLocking"));
                form.Click("btnLocking");
                form.WaitFor(() => form["pctboxResultLocking"].BackColor != Color.White);
                Assert.Equal(Color.Green, ColourOf(form, "pctboxResultLocking"));
                Assert.EndsWith("Lock Tag\n", form.Log);

                form.Click("btnEncoding");
                form.WaitFor(() => form["pctboxResultEncoding"].BackColor != Color.White);
                Assert.Equal(Color.Red, ColourOf(form, "pctboxResultEncoding"));
                Assert.EndsWith("Write TagFailure, failure cause: Tag memory locked\n", form.Log);
            }
        }

        [Fact]
        public void WithNoTagInTheField_EncodeLockAndReadTurnRedWithTheCause()
        {
            standIns.StartReader("");
            using (FormDriver form = Connected())
            {
                form.Type(Equipement);
                form.WaitFor(() => form.Enabled("btnEncoding"));
                foreach (string[] job in new[] { new[] { "btnEncoding", "pctboxResultEncoding", "Write Tag" }, new[] { "btnLocking", "pctboxResultLocking", "Lock Tag" }, new[] { "btnReading", "pctboxResultReading", "Read Tag" } })
                {
                    form.Click(job[0]);
                    form.WaitFor(() => form[job[1]].BackColor == Color.Red);
                    Assert.EndsWith(job[2] + "Failure, failure cause: No tag in the field\n", form.Log);
                }
            }
        }

        [Fact]
        public void Close_ClosesThePort_AndCreateInstanceThenBuildsAFreshForm()
        {
            standIns.StartReader("");
            string port = StandIns.Start("readlink", "COM3").StandardOutput.ReadToEnd().Trim();
            string openFiles = "-l /proc/" + System.Diagnostics.Process.GetCurrentProcess().Id + "/fd";
            FormDriver first = Connected();
            Assert.Contains(" " + port + "\n", StandIns.Start("ls", openFiles).StandardOutput.ReadToEnd());

            first.Dispose();

            Assert.DoesNotContain(" " + port + "\n", StandIns.Start("ls", openFiles).StandardOutput.ReadToEnd());
            using (FormDriver second = new FormDriver())
            {
                Assert.NotSame(first.Form, second.Form);
            }
        }
    }
}
