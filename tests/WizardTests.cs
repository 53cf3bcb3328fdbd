using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SnapSetup.Tests
{
    /// <summary>
    /// Starts the CRM stand-in on a free loopback port for the tests, and points Mono's registry
    /// and PATH (for the msiexec stand-in) at the test's own folders.
    /// </summary>
    public class StandIns : IDisposable
    {
        public static readonly string StubsFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/bin"));
        public readonly string Address;
        private readonly Process server;

        public StandIns()
        {
            // The process id keeps concurrent test runs from sharing one registry folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "SnapSetupTests" + Process.GetCurrentProcess().Id));
            Environment.SetEnvironmentVariable("PATH", StubsFolder + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = Process.Start(new ProcessStartInfo(Path.Combine(StubsFolder, "CrmServer.exe"), port.ToString()) { UseShellExecute = false });
            Address = "127.0.0.1:" + port;
            // Waits up to 100 tries of 100 ms, about 10 s, for the listener to accept a
            // connection; if it never does, the loop just ends and the tests run anyway.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    break;
                }
                catch (SocketException)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    public class WizardTests : IClassFixture<StandIns>
    {
        /// <summary>
        /// Relative to Registry.LocalMachine; SeedProducts creates one subkey per code in
        /// BdlProducts.
        /// </summary>
        const string Products = "SOFTWARE\\Classes\\Installer\\Products\\";
        // .NET 2.0, the Office tools runtime, Outlook, Excel and Word: what Business Data Lookup needs.
        static readonly string[] BdlProducts = { "D6461317C3DC4F04799BDCE9E42626FE", "90B4E88317E3946498124FA4A392457A",
            "00002103A10090400000000000F01FEC", "00002103610090400000000000F01FEC", "00002103B10090400000000000F01FEC" };

        private readonly StandIns standIns;

        public WizardTests(StandIns standIns)
        {
            this.standIns = standIns;
            // Removes every key that an earlier test seeded; false makes a missing SOFTWARE key no
            // error.
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
        }

        /// <summary>
        /// Opens the licence page as Program.Main does, with the pages built anew on its Next as
        /// in a new run (the install test ends the wizard, which closes them).
        /// </summary>
        static void Start()
        {
            // Binds the private field by its name, so renaming it in Utils makes GetField return
            // null and this line throw.
            typeof(Utils).GetField("formsInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            Utils.LicenseAgreementForm = new LicenseAgreement();
            Utils.appContext = new ApplicationContext(Utils.LicenseAgreementForm);
            // Show rather than Application.Run: there is no message loop, so each click runs
            // synchronously and the test keeps control. PerformClick also needs the form visible.
            Utils.LicenseAgreementForm.Show();
        }

        static T Find<T>(string name) where T : Control
        {
            // Searches only the current main form, nested controls included, so the shared button
            // names such as nextButton reach this page's buttons; a missing name throws on [0].
            return (T)Utils.appContext.MainForm.Controls.Find(name, true)[0];
        }

        static void Click(string button)
        {
            // PerformClick does nothing on a disabled or hidden button, which is how a blocked
            // Next shows up in the tests.
            Find<Button>(button).PerformClick();
        }

        static void SeedProducts()
        {
            foreach (string product in BdlProducts)
            {
                Registry.LocalMachine.CreateSubKey(Products + product).SetValue("ProductName", product);
            }
        }

        static void SeedInstallCode(int installCode)
        {
            // Stored as an int: the FeatureList bits of the installed features.
            Registry.LocalMachine.CreateSubKey(Properties.Resources.InstallReg).SetValue("InstallCode", installCode);
        }

        /// <summary>
        /// From the start through the feature and server pages to the location page.
        /// </summary>
        static void GoToLocation(string url)
        {
            Start();
            Find<RadioButton>("acceptRadioButton").Checked = true;
            Click("nextButton");
            // Only BDL is chosen; the other boxes keep their unchecked state on the freshly built
            // page.
            Find<CheckBox>("checkBoxBDL").Checked = true;
            Click("nextButton");
            Find<TextBox>("textBoxUrl").Text = url;
            Click("nextButton");
            // Set after the page is shown, because showing it reloads the box from
            // Utils.InstallLocation.
            Find<TextBox>("textBoxLocation").Text = Path.GetTempPath();
        }

        [Fact]
        public void StartOpensLicencePageAndNextNeedsAcceptance()
        {
            Start();
            Assert.Equal(Properties.Resources.BaseScreenTitle, Utils.LicenseAgreementForm.Text);
            Assert.False(Find<Button>("backButton").Enabled);
            // Next is still disabled, so this click is ignored and the licence page stays.
            Click("nextButton");
            Assert.Same(Utils.LicenseAgreementForm, Utils.appContext.MainForm);

            Find<RadioButton>("acceptRadioButton").Checked = true;
            Click("nextButton");
            Assert.Same(Utils.ScenarioSelectorForm, Utils.appContext.MainForm);
            Assert.True(Utils.ScenarioSelectorForm.Visible);
            Assert.False(Utils.LicenseAgreementForm.Visible);

            Click("backButton");
            Assert.Same(Utils.LicenseAgreementForm, Utils.appContext.MainForm);
            // Disabled again because the page reapplies its rule each time it is shown.
            Assert.False(Find<Button>("backButton").Enabled);
            Assert.Contains("License agreement clicked", ReadLog());
        }

        [Fact]
        public void CancelEndsTheWizard()
        {
            Start();
            bool ended = false;
            // ThreadExit is raised when the context's ExitThread runs, so this works without a
            // message loop.
            Utils.appContext.ThreadExit += (sender, e) => ended = true;
            Click("cancelButton");
            Assert.True(ended);
            Assert.Contains("Installation cancelled", ReadLog());
        }

        [Fact]
        public void FeatureChoiceIsSplitAgainstInstallCode()
        {
            // Installed: CJ and BDL. Chosen: BDL, which is kept, so nothing is installed and CJ goes.
            SeedInstallCode((int)(FeatureList.CJ | FeatureList.BDL));
            // Installed 65 and chosen 64: 64 without the installed bits is 0 to install, and 65
            // without the chosen bits is 1 to remove.
            GoToLocation(standIns.Address);
            Assert.Equal(0, Utils.FeaturesToInstall);
            Assert.Equal((int)FeatureList.CJ, Utils.FeaturesToUninstall);

            Click("backButton");
            Click("backButton");
            // Back to the feature page and on again: the page re-reads its boxes, so the split is
            // computed afresh and gives the same result.
            Click("nextButton");
            Assert.Equal(0, Utils.FeaturesToInstall);
            Assert.Equal((int)FeatureList.CJ, Utils.FeaturesToUninstall);

            Click("backButton");
            Find<CheckBox>("checkBoxBDL").Checked = false;
            Click("nextButton");
            // Nothing chosen now, so all of 65 is to be removed.
            Assert.Equal((int)(FeatureList.CJ | FeatureList.BDL), Utils.FeaturesToUninstall);
        }

        [Fact]
        public void ServerAddressAndLocationReachUtils()
        {
            GoToLocation("crm.example:5555");
            Assert.Equal("crm.example:5555", Utils.Url);
            Assert.Equal(Path.GetTempPath(), Utils.InstallLocation);

            // The required space for BDL alone, the only feature GoToLocation checks.
            Assert.Equal("Space required: " + 1.29089 + " MB", Find<Label>("labelRequired").Text);
            long free = new DriveInfo(Path.GetPathRoot(Path.GetTempPath())).AvailableFreeSpace / (1024 * 1024);
            long shown = long.Parse(Find<Label>("labelAvailable").Text.Split(' ')[2]);
            // Slack of 100 MB either way, since free space can change between the two reads.
            Assert.InRange(shown, free - 100, free + 100);

            Find<TextBox>("textBoxLocation").Text = "";
            Assert.Equal("Space available: 0 MB", Find<Label>("labelAvailable").Text);
        }

        [Fact]
        public void MissingProductsAreListedOnceOnEachCheck()
        {
            GoToLocation(standIns.Address);
            Click("nextButton");
            Assert.Same(Utils.SnifferChecksForm, Utils.appContext.MainForm);
            string listed = Find<TextBox>("textBoxDependencies").Text;
            Assert.Contains("microsoft .net framework 2.0: Please install", listed);
            // With nothing seeded, each of the five BDL products is missing, one line each.
            Assert.Equal(5, listed.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Length);

            Click("backButton");
            Click("nextButton");
            Assert.Same(Utils.SnifferChecksForm, Utils.appContext.MainForm);
            // Going back and on again checks once more and lists the same entries, not doubled.
            Assert.Equal(listed, Find<TextBox>("textBoxDependencies").Text);
        }

        [Fact]
        public void CleanPassGoesToSummaryAndInstalls()
        {
            SeedProducts();
            SeedInstallCode((int)FeatureList.CJ);
            GoToLocation(standIns.Address);
            Click("nextButton");
            Assert.Same(Utils.InstallSummaryForm, Utils.appContext.MainForm);
            // The \r is stripped, so the comparison holds for either newline convention.
            Assert.Equal("Features to install:\nBusiness Data Lookup\n\nFeatures to remove:\nCustomer Journal\n\nInstall location: "
                + Path.GetTempPath() + "\nCRM server: " + standIns.Address, Find<TextBox>("textBoxSummary").Text.Replace("\r", ""));

            // Deleted first, so the assertion sees only this run's call; the path is relative to
            // the test's current folder.
            File.Delete("msiexec.log");
            Click("nextButton");
            Assert.Contains("msiexec.exe /i CRMWave2Setup.msi", File.ReadAllText("msiexec.log"));
            RegistryKey installKey = Registry.LocalMachine.OpenSubKey(Properties.Resources.InstallReg);
            Assert.Equal(new[] { "InstallCode" }, installKey.GetValueNames());
            Assert.Empty(installKey.GetSubKeyNames());
            Assert.Contains("Beginning installation", ReadLog());
        }

        [Fact]
        public void UnreachableServerGoesToSysReqsAndBackReversesThePath()
        {
            SeedProducts();
            // A loopback port where the tests start no listener, so the server check fails.
            GoToLocation("127.0.0.1:1");
            Click("nextButton");
            Assert.Same(Utils.SysReqsForm, Utils.appContext.MainForm);
            Assert.Contains("did not answer", Find<Label>("labelServer").Text);
            // Back returns to the page this one was reached from.
            Click("backButton");
            Assert.Same(Utils.InstallLocationForm, Utils.appContext.MainForm);

            Registry.LocalMachine.DeleteSubKeyTree(Products + BdlProducts[0]);
            Click("nextButton");
            // One product is now missing, so the path runs location, prerequisites, requirements,
            // and Back follows it in reverse.
            Click("nextButton");
            Assert.Same(Utils.SysReqsForm, Utils.appContext.MainForm);
            Click("backButton");
            Assert.Same(Utils.SnifferChecksForm, Utils.appContext.MainForm);
        }

        [Fact]
        public void NextPageOpensWhereThePreviousOneWas()
        {
            Start();
            Utils.LicenseAgreementForm.DesktopBounds = new System.Drawing.Rectangle(40, 30, 520, 380);
            Find<RadioButton>("acceptRadioButton").Checked = true;
            Click("nextButton");
            // The new page takes over the bounds of the page it replaces.
            Assert.Equal(Utils.LicenseAgreementForm.DesktopBounds, Utils.ScenarioSelectorForm.DesktopBounds);
        }

        static string ReadLog()
        {
            // Logger keeps the file open between writes; closing it first lets the whole file be
            // read, and the next write reopens it.
            Logger.Dispose();
            return File.ReadAllText(Logger.LogFile);
        }
    }
}
