using System;
using System.Windows.Forms;

namespace SnapSetup
{
    static class Program
    {
        /// <summary>
        /// Opens the wizard on the licence page; Utils.PageChangeEvent swaps the pages from there.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Utils.LicenseAgreementForm = new LicenseAgreement();
            Utils.appContext = new ApplicationContext(Utils.LicenseAgreementForm);
            Application.Run(Utils.appContext);
        }
    }
}
