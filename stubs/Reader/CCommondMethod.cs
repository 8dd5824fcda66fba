// Stand-in for the tag reader's SDK, which can't be had here: hex text and error codes.
using System;

namespace Reader
{
    public class CCommondMethod
    {
        /// <summary>
        /// Cuts hex text into pieces of nLength characters, spaces skipped; null when there is
        /// nothing.
        /// </summary>
        public static string[] StringToStringArray(string strValue, int nLength)
        {
            string strHex = strValue.Replace(" ", "");
            if (strHex.Length == 0)
            {
                return null;
            }
            string[] strAryHex = new string[(strHex.Length + nLength - 1) / nLength];
            for (int i = 0; i < strAryHex.Length; i++)
            {
                strAryHex[i] = strHex.Substring(i * nLength, Math.Min(nLength, strHex.Length - i * nLength));
            }
            return strAryHex;
        }

        /// <summary>
        /// The first nLen hex pieces as bytes.
        /// </summary>
        public static byte[] StringArrayToByteArray(string[] strAryHex, int nLen)
        {
            byte[] btAryHex = new byte[nLen];
            for (int i = 0; i < nLen; i++)
            {
                btAryHex[i] = Convert.ToByte(strAryHex[i], 16);
            }
            return btAryHex;
        }

        /// <summary>
        /// Uppercase hex, one space between bytes.
        /// </summary>
        public static string ByteArrayToString(byte[] btAryHex, int nStartIndex, int nLength)
        {
            return nLength == 0 ? "" : BitConverter.ToString(btAryHex, nStartIndex, nLength).Replace('-', ' ');
        }

        /// <summary>
        /// A short text for each error code that the reader answers, else the code in hex.
        /// </summary>
        public static string FormatErrorCode(byte btErrorCode)
        {
            switch (btErrorCode)
            {
                case 0x01:
                    return "No tag in the field";
                case 0x02:
                    return "Tag memory locked";
                case 0x03:
                    return "Parameter not supported";
                default:
                    return btErrorCode.ToString("X2");
            }
        }
    }
}
