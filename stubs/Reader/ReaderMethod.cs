// Stand-in for the tag reader's SDK, which can't be had here: the reader on its port.
using System.IO;
using System.Threading;

namespace Reader
{
    public delegate void AnalyDataCallback(MessageTran msgTran);

    public delegate void ReciveDataCallback(byte[] btAryReceiveData);

    public delegate void SendDataCallback(byte[] btArySendData);

    /// <summary>
    /// Sends command frames to the reader and hands its reply frames on. The port is opened as a
    /// file, which a pseudo-terminal allows and a serial port too; it has no baud rate to set.
    /// </summary>
    public class ReaderMethod
    {
        public AnalyDataCallback AnalyCallback;

        public ReciveDataCallback ReceiveCallback;

        public SendDataCallback SendCallback;

        private FileStream streamIn;

        private FileStream streamOut;

        /// <summary>
        /// 0 when the port opened, else -1 with the reason in strException.
        /// </summary>
        public int OpenCom(string strPort, int nBaudrate, out string strException)
        {
            try
            {
                streamOut = new FileStream(strPort, FileMode.Open, FileAccess.Write, FileShare.ReadWrite);
                streamIn = new FileStream(strPort, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (IOException ex)
            {
                CloseCom();
                strException = ex.Message;
                return -1;
            }
            new Thread(Receive) { IsBackground = true }.Start(streamIn);
            strException = "";
            return 0;
        }

        public void CloseCom()
        {
            streamIn?.Close();
            streamOut?.Close();
            streamIn = null;
            streamOut = null;
        }

        private void Receive(object stream)
        {
            try
            {
                MessageTran msgTran;
                while ((msgTran = MessageTran.ReadFrom((Stream)stream)) != null)
                {
                    ReceiveCallback?.Invoke(msgTran.AryTranData);
                    AnalyCallback?.Invoke(msgTran);
                }
            }
            catch (IOException)
            {
            }
            catch (System.ObjectDisposedException)
            {
            }
        }

        private void SendMessage(byte btReadId, byte btCmd, params byte[][] btAryParts)
        {
            MemoryStream data = new MemoryStream();
            foreach (byte[] btAryPart in btAryParts)
            {
                data.Write(btAryPart, 0, btAryPart.Length);
            }
            byte[] btAryTranData = new MessageTran(btReadId, btCmd, data.ToArray()).AryTranData;
            SendCallback?.Invoke(btAryTranData);
            streamOut.Write(btAryTranData, 0, btAryTranData.Length);
            streamOut.Flush();
        }

        /// <summary>
        /// Writes btAryData to memory bank btMemBank from word btWordAdd, btWordCnt words.
        /// </summary>
        public void WriteTag(byte btReadId, byte[] btAryPassWord, byte btMemBank, byte btWordAdd, byte btWordCnt, byte[] btAryData, byte btCmd)
        {
            SendMessage(btReadId, btCmd, btAryPassWord, new[] { btMemBank, btWordAdd, btWordCnt }, btAryData);
        }

        public void LockTag(byte btReadId, byte[] btAryPassWord, byte btMemBank, byte btLockType)
        {
            SendMessage(btReadId, 0x83, btAryPassWord, new[] { btMemBank, btLockType });
        }

        /// <summary>
        /// Reads btWordCnt words of memory bank btMemBank from word btWordAdd.
        /// </summary>
        public void ReadTag(byte btReadId, byte btMemBank, byte btWordAdd, byte btWordCnt, byte[] btAryPassWord)
        {
            SendMessage(btReadId, 0x81, new[] { btMemBank, btWordAdd, btWordCnt }, btAryPassWord);
        }
    }
}
