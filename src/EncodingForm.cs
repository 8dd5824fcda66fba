/*
 * Drives a serial RFID reader from a form: it writes an EPC to a tag, locks the tag and reads a
 * tag's EPC, then looks that EPC up in an HTTP API. Button handlers build the command parameters
 * and call the reader, and the reader hands its replies to AnalyData, which picks a Process method
 * by command byte; each Process method colours its result box and writes to the log. Typing a
 * 28-character identifier fetches the EPC from the API into lblTextEPC, and the encode button
 * writes that label's text to the tag. The reader is created in Load, so connecting and every tag
 * operation depend on Load having run first.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EncodingTags.Models;
using Reader;
using System;
using System.Data;
using System.Drawing;
using System.Net.Http;
using System.Threading;
using System.Windows.Forms;

namespace EncodingTags
{
    public partial class EncodingForm : Form
    {
        /// <summary>
        /// Signature used to re-run WriteLog on the UI thread through Invoke when it is called from
        /// the reader's thread.
        /// </summary>
        private delegate void WriteLogUnSafe(CustomControl.LogRichTextBox logRichTxt, string strLog, int nType);

        /// <summary>
        /// Signature used to re-run RefreshOpTag on the UI thread through Invoke.
        /// </summary>
        private delegate void RefreshOpTagUnsafe(byte btCmd);

        /// <summary>
        /// The one instance handed out by CreateInstance; FormClosing sets it back to null so the
        /// next call builds a fresh form.
        /// </summary>
        private static EncodingForm _encodingForm;

        /// <summary>
        /// Created in EncodingForm_Load, where its three callbacks are pointed at this form's
        /// methods; it stays null until Load runs.
        /// </summary>
        private Reader.ReaderMethod reader;

        /// <summary>
        /// Its dtTagTable gets one row from each successful read in ProcessReadTag; RefreshOpTag
        /// copies that row into ltvOperate, and btnRead_Click clears the table before each read.
        /// </summary>
        private OperateTagBuffer m_curOperateTagBuffer = new OperateTagBuffer();

        /// <summary>
        /// Supplies btReadId, the reader address passed to the write, lock and read commands.
        /// </summary>
        private ReaderSetting m_curSetting = new ReaderSetting();

        /// <summary>
        /// Decides whether ReceiveData and SendData convert the raw frames to a string.
        /// </summary>
        private bool m_bDisplayLog;

        /// <summary>
        /// Last EPC read from a tag, as hex with the spaces removed, used to build the lookup URL.
        /// </summary>
        string strEpc;

        private Label lblIdentifiant;

        private PictureBox pctboxResultEncoding;

        private Label lblTextEPC;

        private Label lblEPC;

        private Button btnEncoding;

        private CustomControl.LogRichTextBox lrtxtLog;

        private PictureBox pctboxResultLocking;

        private Label lblStateEncoding;

        private Label lblStateLocking;

        private Button btnLocking;

        private ContextMenu contextMenu1;

        private TextBox txtBoxIdentifiant;

        private ListView ltvOperate;

        private ColumnHeader ID;

        private ColumnHeader PC;

        private ColumnHeader CRC;

        private ColumnHeader EPC;

        private ColumnHeader Header;

        private ColumnHeader Type;

        private ColumnHeader Identifiant;

        private ColumnHeader GIAI;

        private ColumnHeader IdentifiantDatamatrix;

        private ColumnHeader Client;

        private Button btnReading;

        private PictureBox pctboxResultReading;

        private Button btnConnexionToLecteur;

        private Label lblStateReading;

        /// <summary>
        /// Private, so instances come only from CreateInstance.
        /// </summary>
        private EncodingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reuses the existing form if there is one, so repeated calls return the same window until
        /// it is closed.
        /// </summary>
        public static EncodingForm CreateInstance()
        {
            if (_encodingForm == null)
            {
                _encodingForm = new EncodingForm();
            }

            return _encodingForm;
        }

        private void EncodingForm_Load(object sender, EventArgs e)
        {
            // Creating the reader here is what allows the connect button to work; the callbacks
            // route every frame and parsed reply back into this form.
            reader = new Reader.ReaderMethod();
            reader.AnalyCallback = new Reader.AnalyDataCallback(AnalyData);
            reader.ReceiveCallback = new Reader.ReciveDataCallback(ReceiveData);
            reader.SendCallback = new Reader.SendDataCallback(SendData);
            // Disabling the controls at start means nothing can be sent until a connection
            // succeeds.
            SetFormEnable(false);
        }

        /// <summary>
        /// The connect button always takes the opposite state to the operation controls. Whatever
        /// the flag says, encoding and locking stay off while the identifier box is empty:
        /// SetFormEnable(true) with an empty box enables only reading and the text box.
        /// </summary>
        private void SetFormEnable(bool bIsEnable)
        {
            btnEncoding.Enabled = bIsEnable;
            btnLocking.Enabled = bIsEnable;
            btnReading.Enabled = bIsEnable;
            txtBoxIdentifiant.Enabled = bIsEnable;
            btnConnexionToLecteur.Enabled = !bIsEnable;
            if (txtBoxIdentifiant.Text.Length == 0)
            {
                btnEncoding.Enabled = false;
                btnLocking.Enabled = false;
            }
        }

        /// <summary>
        /// Process the data recived from the sender
        /// </summary>
        /// <param name="btAryReceiveData"></param>
        private void ReceiveData(byte[] btAryReceiveData)
        {
            if (m_bDisplayLog)
            {
                CCommondMethod.ByteArrayToString(btAryReceiveData, 0, btAryReceiveData.Length);
            }
        }

        /// <summary>
        /// Process the data that needs send
        /// </summary>
        /// <param name="btArySendData"></param>
        private void SendData(byte[] btArySendData)
        {
            if (m_bDisplayLog)
            {
                CCommondMethod.ByteArrayToString(btArySendData, 0, btArySendData.Length);
            }
        }

        /// <summary>
        /// Analysing data recived
        /// </summary>
        /// <param name="msgTran"></param>
        private void AnalyData(Reader.MessageTran msgTran)
        {
            // Replies arrive on the reader's receive thread; they are handled on the UI thread,
            // which owns the controls and the tag table.
            if (this.InvokeRequired)
            {
                this.Invoke(new Reader.AnalyDataCallback(this.AnalyData), new object[] { msgTran });
                return;
            }

            // Replies are handled only when their packet type byte is 0xA0; anything else is
            // dropped before the command byte is looked at.
            byte btCmd = msgTran.Cmd;
            if (msgTran.PacketType != 0xA0)
            {
                return;
            }

            // Both 0x82 and 0x94 go to the write check, 0x83 to the lock check and 0x81 to the
            // read parser; replies to any other command are ignored.
            switch (btCmd)
            {
                case 0x82:
                    ProcessWriteTag(msgTran);
                    break;

                case 0x83:
                    ProcessLockTag(msgTran);
                    break;

                case 0x94:
                    ProcessWriteTag(msgTran);
                    break;

                case 0x81:
                    ProcessReadTag(msgTran);
                    break;
            }
        }

        /// <summary>
        /// Write Log in the View
        /// </summary>
        /// <param name="logRichTxt"></param>
        /// <param name="strLog"></param>
        /// <param name="nType"></param>
        private void WriteLog(CustomControl.LogRichTextBox logRichTxt, string strLog, int nType)
        {
            // Appending to the RichTextBox must happen on the UI thread, so calls from another
            // thread are re-sent through Invoke and this call returns.
            if (this.InvokeRequired)
            {
                this.Invoke(new WriteLogUnSafe(this.WriteLog), new object[]
                {
                    logRichTxt,
                    strLog,
                    nType
                });
                return;
            }

            // A type of 0 is logged in indigo as success; any other value is logged in red as an
            // error.
            if (nType == 0)
            {
                logRichTxt.AppendTextEx(strLog, System.Drawing.Color.Indigo);
            }
            else
            {
                logRichTxt.AppendTextEx(strLog, System.Drawing.Color.Red);
            }

            // Moves the caret to the end and scrolls to it so the newest entry is visible.
            logRichTxt.Select(logRichTxt.TextLength, 0);
            logRichTxt.ScrollToCaret();
        }

        /// <summary>
        /// View that the data has been encoded
        /// </summary>
        /// <param name="btCmd"></param>
        private void RefreshOpTag(byte btCmd)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RefreshOpTagUnsafe(this.RefreshOpTag), new object[]
                {
                    btCmd,
                });
                return;
            }

            // Only a read reply (0x81) adds a list entry; other command bytes do nothing here.
            if (btCmd == 0x81)
            {
                int nIndex = ltvOperate.Items.Count;
                int intDtRows = m_curOperateTagBuffer.dtTagTable.Rows.Count;
                // Uses the last row, which is the one ProcessReadTag has just added; the table
                // must have at least one row when this runs.
                DataRow drTag = m_curOperateTagBuffer.dtTagTable.Rows[intDtRows - 1];
                ListViewItem lvi = new ListViewItem();
                // The first column holds the 1-based position in the list, but that column is 0
                // pixels wide. Row cells 0 to 8 fill the remaining columns in order, from PC
                // through CLIENT.
                lvi.Text = (nIndex + 1).ToString();
                lvi.SubItems.Add(drTag[0].ToString());
                lvi.SubItems.Add(drTag[1].ToString());
                lvi.SubItems.Add(drTag[2].ToString());
                lvi.SubItems.Add(drTag[3].ToString());
                lvi.SubItems.Add(drTag[4].ToString());
                lvi.SubItems.Add(drTag[5].ToString());
                lvi.SubItems.Add(drTag[6].ToString());
                lvi.SubItems.Add(drTag[7].ToString());
                lvi.SubItems.Add(drTag[8].ToString());
                ltvOperate.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Button to connect to reader
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnConnexionToLecteur_Click(object sender, EventArgs e)
        {
            string strLog;
            // Opens the port at the fixed name and baud rate; a return of 0 means success, and any
            // other value leaves the reason in strLog.
            if (reader.OpenCom("COM3", 115200, out strLog) == 0)
            {
                WriteLog(lrtxtLog, "ConnectCOM3@115200", 0);
                // Enables the operation controls only after a successful open; encoding and
                // locking still depend on the identifier box.
                SetFormEnable(true);
            }
            else
            {
                strLog = "La connexion au lecteur a échoué. La cause : " + strLog;
                WriteLog(lrtxtLog, strLog, 1);
            }
        }

        /// <summary>
        /// Button to encode tag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEncoding_Click(object sender, EventArgs e)
        {
            try
            {
                // In Gen2 coding, memory bank 1 is EPC memory and word 1 in it is the PC word. The
                // data written below therefore starts with a 4-hex-digit prefix that goes into the
                // PC word, followed by the EPC shown in the label.
                byte btMemBank = 0x01;

                byte btWordAdd = 0x01;

                byte btWrittenDataLen = 0x00;

                byte btCmd = 0x82;

                // The access password is parsed from a fixed hex string into 4 bytes.
                string[] strAryWriteData = CCommondMethod.StringToStringArray("00 00 00 00", 2);

                byte[] btAryPassWord = CCommondMethod.StringArrayToByteArray(strAryWriteData, 4);
                string[] strAryTempWriteData;

                // Substring(0, 4) throws when the label holds fewer than 4 characters, for example
                // its placeholder "...". The catch below then shows that exception in a message
                // box, and nothing is sent.
                if (lblTextEPC.Text.Substring(0, 4) == "340D")
                {
                    
                    // An EPC starting with "340D" gets the prefix "3000"; any other EPC gets
                    // "3109".
                    strAryTempWriteData = CCommondMethod.StringToStringArray("3000" + lblTextEPC.Text.ToUpper(), 2);
                }
                else
                {
                    strAryTempWriteData = CCommondMethod.StringToStringArray("3109" + lblTextEPC.Text.ToUpper(), 2);
                }

                byte[] btAryData = CCommondMethod.StringArrayToByteArray(strAryTempWriteData, strAryTempWriteData.Length);

                // Converts the count of 2-character pieces into 16-bit words, rounding up: 14
                // pieces give 7 words, and 13 pieces also give 7.
                btWrittenDataLen = System.Convert.ToByte(strAryTempWriteData.Length / 2 + strAryTempWriteData.Length % 2);

                // The outcome comes back later through AnalyData as a reply to command 0x82.
                reader.WriteTag(m_curSetting.btReadId, btAryPassWord, btMemBank, btWordAdd, btWrittenDataLen, btAryData, btCmd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Process that check if the tag has been encoded.
        /// </summary>
        /// <param name="msgTran"></param>
        private void ProcessWriteTag(Reader.MessageTran msgTran)
        {
            string strCmd = "Write Tag";
            string strErrorCode = string.Empty;

            // A reply of a single byte is a bare error code. In a longer reply the status byte
            // sits 3 from the end; with 8 bytes that is index 5. Only 0x10 there counts as
            // success.
            if (msgTran.AryData.Length == 1)
            {
                strErrorCode = CCommondMethod.FormatErrorCode(msgTran.AryData[0]);
                string strLog = strCmd + "Failure, failure cause: " + strErrorCode;
                WriteLog(lrtxtLog, strLog, 1);
                pctboxResultEncoding.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                int intDataLen = msgTran.AryData.Length;
                if (msgTran.AryData[intDataLen - 3] != 0x10)
                {
                    strErrorCode = CCommondMethod.FormatErrorCode(msgTran.AryData[intDataLen - 3]);
                    string strLog = strCmd + "Failure, failure cause: " + strErrorCode;
                    pctboxResultEncoding.BackColor = System.Drawing.Color.Red;
                    WriteLog(lrtxtLog, strLog, 1);
                }
                else
                {
                    pctboxResultEncoding.BackColor = System.Drawing.Color.Green;
                    WriteLog(lrtxtLog, strCmd, 0);
                }
            }
        }

        /// <summary>
        /// Button to lock a tag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLockTag_Click(object sender, EventArgs e)
        {
            // The lock parameters and the 4-byte password are fixed values; the reply arrives
            // through AnalyData as command 0x83.
            byte btMemBank = 0x03;
            byte btLockType = 3;

            string[] strAryPassWord = CCommondMethod.StringToStringArray("00 00 00 00", 2);
            byte[] btAryPassWord = CCommondMethod.StringArrayToByteArray(strAryPassWord, 4);
            reader.LockTag(m_curSetting.btReadId, btAryPassWord, btMemBank, btLockType);

        }

        /// <summary>
        /// Process that check if the tag has been locked.
        /// </summary>
        /// <param name="msgTran"></param>
        private void ProcessLockTag(Reader.MessageTran msgTran)
        {
            string strCmd = "Lock Tag";
            string strErrorCode = string.Empty;

            if (msgTran.AryData.Length == 1)
            {
                strErrorCode = CCommondMethod.FormatErrorCode(msgTran.AryData[0]);
                string strLog = strCmd + "Failure, failure cause: " + strErrorCode;
                pctboxResultLocking.BackColor = System.Drawing.Color.Red;
                WriteLog(lrtxtLog, strLog, 1);

            }
            else
            {
                int intDataLen = msgTran.AryData.Length;
                if (msgTran.AryData[intDataLen - 3] != 0x10)
                {
                    strErrorCode = CCommondMethod.FormatErrorCode(msgTran.AryData[intDataLen - 3]);
                    string strLog = strCmd + "Failure, failure cause: " + strErrorCode;
                    pctboxResultLocking.BackColor = System.Drawing.Color.Red;
                    WriteLog(lrtxtLog, strLog, 1);
                }
                else
                {
                    pctboxResultLocking.BackColor = System.Drawing.Color.Green;
                    WriteLog(lrtxtLog, strCmd, 0);
                }
            }
        }

        /// <summary>
        /// Button to read a tag
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRead_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads 6 words, starting at word 2 of bank 1.
                byte btMemBank = 0x01;
                byte btWordAdd = 0x02;
                byte btWordCnt = 0x06;

                byte[] btAryPassWord = null;

                string[] strAryPassWord = CCommondMethod.StringToStringArray("00 00 00 00", 2);

                if (strAryPassWord != null)
                {
                    btAryPassWord = CCommondMethod.StringArrayToByteArray(strAryPassWord, 4);
                }

                // Emptying the table and the list first means the reply to this read becomes the
                // only row, numbered 1.
                m_curOperateTagBuffer.dtTagTable.Clear();
                ltvOperate.Items.Clear();
                reader.ReadTag(m_curSetting.btReadId, btMemBank, btWordAdd, btWordCnt, btAryPassWord);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Process the tag that's recived
        /// </summary>
        /// <param name="msgTran"></param>
        private async void ProcessReadTag(Reader.MessageTran msgTran)
        {

            Etiquette etiquette = null; 

            string strCmd = "Read Tag";
            string strErrorCode = string.Empty;

            if (msgTran.AryData.Length == 1)
            {
                strErrorCode = CCommondMethod.FormatErrorCode(msgTran.AryData[0]);
                string strLog = strCmd + "Failure, failure cause: " + strErrorCode;
                pctboxResultReading.BackColor = System.Drawing.Color.Red;
                WriteLog(lrtxtLog, strLog, 1);
            }
            else
            {
                int intDataLen = msgTran.AryData.Length;
                // The byte at Length - 3 is the length of the data read. It is subtracted, together
                // with 2 PC bytes and 2 CRC bytes, from the count in byte 2. For example, byte 2 = 20
                // and byte Length - 3 = 4 give intEPCLen = 12: PC at 3-4, EPC at 5-16, CRC at 17-18.
                int intReadLen = msgTran.AryData[intDataLen - 3];
                int intEPCLen = msgTran.AryData[2] - intReadLen - 4;
 
                string strPC = CCommondMethod.ByteArrayToString(msgTran.AryData, 3, 2);
                string strEPC = CCommondMethod.ByteArrayToString(msgTran.AryData, 5, intEPCLen);
                string strCRC = CCommondMethod.ByteArrayToString(msgTran.AryData, 5 + intEPCLen, 2);
                // Spaces are removed so the EPC can be used as a URL path segment.
                strEpc = strEPC.Replace(" ", "");
                using (var client = new HttpClient())
                {
                    try
                    { 

                        // The body is read whatever the HTTP status code is.
                        using (var res = await client.GetAsync(Program.baseurlApi + "etiquette/byepc/" + strEpc))
                        {
                            using (var content = res.Content)
                            {       
                                string data = await content.ReadAsStringAsync();

                                // The service answers an unknown EPC with this plain text instead
                                // of JSON. Any other body is deserialized; a network or parse
                                // exception is shown as the read's failure cause.
                                if (data != "EPC inexistant")
                                {
                                    etiquette = JsonConvert.DeserializeObject<Etiquette>(data);

                                }
                            }
                        }
                      
                    }

                    catch (Exception exc)
                    {
                        Console.WriteLine(exc.ToString());
                        pctboxResultReading.BackColor = System.Drawing.Color.Red;
                        WriteLog(lrtxtLog, strCmd + "Failure, failure cause: " + exc.Message, 1);
                        // On a network or parse failure no row is added and the read box stays
                        // red.
                        return;
                    }

                }


                // Stays null when the service answered with the unknown-EPC text, and the read is
                // then reported as a failure.
                if (etiquette != null)
                {
                    DataRow drEPC = m_curOperateTagBuffer.dtTagTable.NewRow();
                    drEPC[0] = strPC;
                    drEPC[1] = strCRC;
                    drEPC[2] = strEPC;
                    // When code_GIAI is present it fills cell 3 and cell 6 is labelled "GIAI";
                    // otherwise cell 3 gets code_libre_header and cell 6 is labelled "Code libre".
                    if (etiquette.code_GIAI != null)
                    {
                        drEPC[3] = etiquette.code_GIAI;
                        drEPC[6] = "GIAI";
                    }
                    else
                    {
                        drEPC[3] = etiquette.code_libre_header;
                        drEPC[6] = "Code libre";
                    }
                    // An identifiant_type of 1 is shown as "Equipement/1"; any other value is
                    // shown as "Porteur/9".
                    if (etiquette.identifiant_type == 1)
                    {
                        drEPC[4] = "Equipement/1";
                    }
                    else
                    {
                        drEPC[4] = "Porteur/9";
                    }
                    drEPC[5] = etiquette.identifiant.ToString();
                    drEPC[7] = etiquette.allDatamatrixCode;
                    // A tag with no purchasing company id is shown as "Stock"; otherwise the name
                    // of the linked entreprise_achat is shown.
                    if (etiquette.entreprise_achat_id == null)
                    {
                        drEPC[8] = "Stock";
                    }
                    else
                    {
                        drEPC[8] = etiquette.entreprise_achat.name;
                    }

                    pctboxResultReading.BackColor = System.Drawing.Color.Green;
                    m_curOperateTagBuffer.dtTagTable.Rows.Add(drEPC);
                    // AcceptChanges marks the new row as unchanged in the DataTable before it is
                    // shown.
                    m_curOperateTagBuffer.dtTagTable.AcceptChanges();
                    // Must come after Rows.Add, because RefreshOpTag copies the table's last row.
                    RefreshOpTag(0x81);
                    WriteLog(lrtxtLog, strCmd, 0);
                }
                else
                {
                    pctboxResultReading.BackColor = System.Drawing.Color.Red;
                    WriteLog(lrtxtLog, "EPC inexistant dans notre base de données", 1);
                }
            }
        }

        /// <summary>
        /// Text box change that updates the view of the EPC code from the identifiant.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void txtBoxIdentifiant_TextChanged(object sender, EventArgs e)
        {
            // Every edit resets the label right away, so an EPC fetched for an earlier identifier
            // cannot be encoded after the text changes.
            lblTextEPC.Text = "...";

            // Only a 28-character identifier triggers a lookup. Any other length skips the request
            // and turns encoding off.
            if (txtBoxIdentifiant.Text.Length == 28)
            {
                using (var client = new HttpClient())
                {
                    try
                    {
                        using (var res = await client.GetAsync(Program.baseurlApi + "etiquette/epc/" + txtBoxIdentifiant.Text))
                        {
                            using (var content = res.Content)
                            {
                                var data = await content.ReadAsStringAsync();
                                // The response body is shown as it is, including the service's
                                // rejection text, and the encode button later writes whatever the
                                // label holds.
                                lblTextEPC.Text = data;
                            }
                        }
                       
                    }

                    catch (Exception exc)
                    {
                        Console.WriteLine(exc.ToString());
                    }

                }
                // An unknown identifier turns encoding and locking off; the text box stays usable
                // to correct it. If the request fails, the label keeps "...", which is not the
                // rejection text, so the controls are enabled.
                if (lblTextEPC.Text == "Identifiant inexistant")
                {
                    btnEncoding.Enabled = false;
                    btnLocking.Enabled = false;
                }
                else
                {
                    SetFormEnable(true);
                }
                // Clears the encode and lock result colours so they do not carry over to the new
                // identifier.
                pctboxResultEncoding.BackColor = System.Drawing.Color.White;
                pctboxResultLocking.BackColor = System.Drawing.Color.White;
            }
            else
            {
                // Only the encode button is turned off here; the lock button keeps the state it
                // already had.
                btnEncoding.Enabled = false;
            }
        }


        /// <summary>
        /// Close the reader connection if the form is closing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EncodingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Releases the serial port before the form goes, and clearing the static field makes
            // the next CreateInstance build a new form.
            reader.CloseCom();
            _encodingForm = null;
        }
    }
}
