namespace EncodingTags
{
    /// <summary>
    /// Settings of the tag reader.
    /// </summary>
    class ReaderSetting
    {
        /// <summary>
        /// Address of the reader, passed with every command.
        /// </summary>
        public byte btReadId = 0x01;
    }
}
