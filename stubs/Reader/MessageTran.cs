// Stand-in for the tag reader's SDK, which can't be had here: one frame of the reader's protocol.
using System.IO;

namespace Reader
{
    /// <summary>
    /// A frame: 0xA0, length of what follows it, address, command, data, checksum. The same
    /// layout serves commands and replies.
    /// </summary>
    public class MessageTran
    {
        public byte PacketType { get; private set; }

        public byte Address { get; private set; }

        public byte Cmd { get; private set; }

        public byte[] AryData { get; private set; }

        /// <summary>
        /// The whole frame, as sent on the port.
        /// </summary>
        public byte[] AryTranData { get; private set; }

        public MessageTran(byte btAddress, byte btCmd, byte[] btAryData)
        {
            AryTranData = new byte[btAryData.Length + 5];
            AryTranData[0] = 0xA0;
            AryTranData[1] = (byte)(btAryData.Length + 3);
            AryTranData[2] = btAddress;
            AryTranData[3] = btCmd;
            btAryData.CopyTo(AryTranData, 4);
            AryTranData[AryTranData.Length - 1] = CheckSum(AryTranData);
            Parse();
        }

        private MessageTran(byte[] btAryTranData)
        {
            AryTranData = btAryTranData;
            Parse();
        }

        private void Parse()
        {
            PacketType = AryTranData[0];
            Address = AryTranData[2];
            Cmd = AryTranData[3];
            AryData = new byte[AryTranData.Length - 5];
            System.Array.Copy(AryTranData, 4, AryData, 0, AryData.Length);
        }

        /// <summary>
        /// The two's complement of the sum of every byte before the checksum.
        /// </summary>
        private static byte CheckSum(byte[] btAryFrame)
        {
            byte btSum = 0;
            for (int i = 0; i < btAryFrame.Length - 1; i++)
            {
                btSum += btAryFrame[i];
            }
            return (byte)-btSum;
        }

        /// <summary>
        /// Reads the next frame whose checksum holds, skipping anything else; null at the end of
        /// the stream.
        /// </summary>
        public static MessageTran ReadFrom(Stream stream)
        {
            int nHead;
            while ((nHead = stream.ReadByte()) != -1)
            {
                int nLength = nHead == 0xA0 ? stream.ReadByte() : 0;
                if (nLength == -1)
                {
                    return null;
                }
                if (nLength < 3)
                {
                    continue;
                }
                byte[] btAryFrame = new byte[nLength + 2];
                btAryFrame[0] = 0xA0;
                btAryFrame[1] = (byte)nLength;
                for (int i = 2; i < btAryFrame.Length; i++)
                {
                    int nByte = stream.ReadByte();
                    if (nByte == -1)
                    {
                        return null;
                    }
                    btAryFrame[i] = (byte)nByte;
                }
                if (CheckSum(btAryFrame) == btAryFrame[btAryFrame.Length - 1])
                {
                    return new MessageTran(btAryFrame);
                }
            }
            return null;
        }
    }
}
