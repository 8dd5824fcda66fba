using System.Drawing;
using System.Windows.Forms;

namespace CustomControl
{
    /// <summary>
    /// The log box: each entry is a line of its own, in its own colour.
    /// </summary>
    public class LogRichTextBox : RichTextBox
    {
        public void AppendTextEx(string strText, Color clr)
        {
            Select(TextLength, 0);
            SelectionColor = clr;
            AppendText(strText + "\n");
        }
    }
}
