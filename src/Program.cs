using System;
using System.Configuration;
using System.Windows.Forms;

namespace EncodingTags
{
    static class Program
    {
        /// <summary>
        /// Base address of the company's web service, from the setting baseurlApi of App.config.
        /// </summary>
        public static string baseurlApi = ConfigurationManager.AppSettings["baseurlApi"];

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(EncodingForm.CreateInstance());
        }
    }
}
