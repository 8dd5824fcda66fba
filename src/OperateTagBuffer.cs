using System.Data;

namespace EncodingTags
{
    /// <summary>
    /// The tags read, one row each, in the order of the list's columns after ID.
    /// </summary>
    class OperateTagBuffer
    {
        public DataTable dtTagTable = new DataTable();

        public OperateTagBuffer()
        {
            foreach (string strColumn in new[] { "PC", "CRC", "EPC", "Header", "Type", "Identifiant", "GIAI", "IdentifiantDatamatrix", "Client" })
            {
                dtTagTable.Columns.Add(strColumn);
            }
        }
    }
}
