/*
 * Drives the setup wizard as a static state machine. PageChangeEvent reads which page sent a Back,
 * Next or Cancel click, hides appContext.MainForm and makes the chosen page the new MainForm. All
 * state lives in static fields that the pages and this class share: the feature bit masks, the
 * install location, the server Url, and the lists of dependencies and running programs.
 * DependencyCheckFailed and CheckRunningApps read lists that CreateDependencyandRunningAppsList
 * must first rebuild from FeaturesToInstall. The final Next writes the choices to the registry,
 * runs msiexec and waits for it to finish.
 */
using System;
using System.Collections.Specialized;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Drawing;
using System.Globalization;
using System.Security.Principal;

using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using System.Web.Services;

namespace SnapSetup
{
    class Utils
    {
        #region Public Variables

        /// <summary>
        /// Holds the FileDescription of each running process whose InternalName is in
        /// runningAppsCheck, and is refilled by every CheckRunningApps. There is one entry per
        /// matching process, so two copies of one program give two entries.
        /// </summary>
        public static StringCollection RunningApps = new StringCollection();
        /// <summary>
        /// Maps each regPath to its DependencyInstallCheck. Because regPath is the key, a
        /// dependency needed by several features appears only once.
        /// </summary>
        public static Hashtable dependencyList = new Hashtable(); 
        /// <summary>
        /// Holds the InternalName values, compared case-sensitively, that CheckRunningApps looks
        /// for. CreateDependencyandRunningAppsList rebuilds it from the chosen features.
        /// </summary>
        private static StringCollection runningAppsCheck = new StringCollection();
        /// <summary>
        /// Product name to install hint for each failed dependency, filled afresh by each
        /// DependencyCheckFailed.
        /// </summary>
        public static StringDictionary DependenciesText = new StringDictionary();

        /// <summary>
        /// Bit mask of the features to install. GetFeaturesToUninstall removes the bits the
        /// registry shows as already installed, and GetRequiredSpace, the dependency lists and
        /// InstallApplication all read the reduced mask.
        /// </summary>
        public static int FeaturesToInstall = 0;
        /// <summary>
        /// Installed features that were not chosen again, as worked out by GetFeaturesToUninstall;
        /// it stays 0 until Next is pressed on the scenario page.
        /// </summary>
        public static int FeaturesToUninstall = 0;
        /// <summary>
        /// SetScenarios sets it to the BDL flag alone.
        /// </summary>
        public static int VisibleScenarios = 0;

        /// <summary>
        /// InstallApplication writes it to the registry as TempLocation for the installer's run.
        /// </summary>
        public static string InstallLocation = String.Empty;
        public static string Url = String.Empty;

        /// <summary>
        /// Page instances. All but LicenseAgreementForm are created together by InitializeForms on
        /// the license page's first Next, and PageChangeEvent switches between these same instances
        /// rather than making new ones.
        /// </summary>
        public static LicenseAgreement LicenseAgreementForm;
        public static ScenarioSelector ScenarioSelectorForm;
        public static InputVars InputVarsForm;
        public static InstallLocation InstallLocationForm;
        public static SnifferChecks SnifferChecksForm;
        public static SysReqs SysReqsForm;
        public static InstallSummary InstallSummaryForm;

        /// <summary>
        /// Its MainForm is the page now shown. PageChangeEvent reassigns it on each move, and its
        /// ExitThread ends the wizard on Cancel.
        /// </summary>
        public static ApplicationContext appContext;
        /// <summary>
        /// Bounds of the page last left; it is Rectangle.Empty until the first page change.
        /// </summary>
        public static Rectangle CurrentDesktopBounds;

        /// <summary>
        /// InitializeForms sets this even when a constructor threw, so the pages are never built a
        /// second time.
        /// </summary>
        static bool formsInitialized = false;

        /// <summary>
        /// Space per feature bit: GetRequiredSpace adds entry i when bit i of FeaturesToInstall is
        /// set, so only bits 0 to 9 count.
        /// </summary>
        static double[] _spaceRequired = new double[10] { 0.393498,0.4652395,0,0,0.0983028, 0.1061115, 1.29089, 0,0,0 };
        
        #endregion

        /// <summary>
        /// Win32 call through its ANSI entry point. The first out value is the number of bytes free
        /// to the calling user, which is what GetAvailableSpaceOnDrive returns.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpaceExA")]
        private static extern long GetDiskFreeSpaceEx(string lpDirectoryName, out long lpFreeBytesAvailableToCaller,
        out long lpTotalNumberOfBytes, out long lpTotalNumberOfFreeBytes);

        #region Private methods

        /// <summary>
        /// The first entry for a regPath wins; a later one with the same path is dropped, even if
        /// its text differs.
        /// </summary>
        private static void AddToDependencyList(DependencyInstallCheck dependency)
        {
            if (!dependencyList.ContainsKey(dependency.regPath))
                dependencyList.Add(dependency.regPath, dependency);
        }

        /// <summary>
        /// SetScenarios runs before any page is constructed. If a constructor throws, the pages
        /// built before it are kept, the later ones stay null, and the error is only logged, not
        /// raised.
        /// </summary>
        private static void InitializeForms()
        {
            try
            {
                SetScenarios();
                ScenarioSelectorForm = new ScenarioSelector();
                InputVarsForm = new InputVars();
                InstallLocationForm = new InstallLocation();
                SnifferChecksForm = new SnifferChecks();
                SysReqsForm = new SysReqs();
                InstallSummaryForm = new InstallSummary();
            }
            catch (Exception ex)
            {
                Logger.writeError("Error in wizard form initialization", ex);
            }

            formsInitialized = true;
            Logger.writeComment("Wizard forms initialized");
        }

        /// <summary>
        /// Compares the InstallCode stored under Properties.Resources.InstallReg with the chosen
        /// mask. Example: stored 3 (bits 0 and 1) and chosen 6 (bits 1 and 2) give featInstall = 3
        /// &amp; 6 = 2, so FeaturesToInstall becomes 4 and FeaturesToUninstall becomes 3 - 2 = 1.
        /// With no key or no InstallCode value, FeaturesToInstall is unchanged and
        /// FeaturesToUninstall stays 0.
        /// </summary>
        private static void GetFeaturesToUninstall()
        {
            FeaturesToUninstall = 0;

            Logger.writeComment("Getting information on already installed snaps");

            try
            {
                RegistryKey rkInstall = Registry.LocalMachine.OpenSubKey(Properties.Resources.InstallReg);

                if (rkInstall != null)
                {
                    if (rkInstall.GetValue("InstallCode") != null)
                    {
                        // Convert.ToInt16 throws for a value outside the Int16 range or one that
                        // is not numeric. The catch then logs it before either mask changes, so
                        // FeaturesToInstall stays as chosen and FeaturesToUninstall stays 0.
                        int install = Convert.ToInt16(rkInstall.GetValue("InstallCode"));
                        int featInstall = 0;

                        featInstall = install & FeaturesToInstall;
                        FeaturesToInstall = FeaturesToInstall - featInstall;

                        // These are the installed bits that were not chosen again; subtracting
                        // works because featInstall holds only bits that install also has.
                        FeaturesToUninstall = install - featInstall;
                    }

                    rkInstall.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.writeError("Error in getting already installed snaps", ex);
            }

          
        }

        /// <summary>
        /// Runs RunDependencyCheck on every entry of dependencyList and records each failure's
        /// productName and description in DependenciesText. It returns true if at least one check
        /// failed, and false for an empty list.
        /// </summary>
        private static bool DependencyCheckFailed()
        {
            bool anyCheckFailed = false;

            DependenciesText.Clear();
            IDictionaryEnumerator dependencies = dependencyList.GetEnumerator();

            while(dependencies.MoveNext())
            {
                DependencyInstallCheck dep = (DependencyInstallCheck)dependencies.Value;

                if (!RunDependencyCheck(dep))
                {
                    // StringDictionary keys are case-insensitive and Add throws on a duplicate, so
                    // no two failing entries may share a productName.
                    DependenciesText.Add(dep.productName, dep.description);
                    anyCheckFailed = true;
                }
            }

            return anyCheckFailed;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the bytes free to the calling user on the given drive or path. Any managed
        /// exception is logged and then thrown again to the caller.
        /// </summary>
        public static long GetAvailableSpaceOnDrive(string drive)
        {
            Logger.writeComment("Getting space available on drive");

            try
            {
                long availableFreeSpace, bytesTotal, bytesFree;
                GetDiskFreeSpaceEx(drive, out availableFreeSpace, out bytesTotal, out bytesFree);

                return availableFreeSpace;
            }
            catch (Exception ex)
            {
                Logger.writeError("Error in getting space available", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Adds _spaceRequired[i] for each set bit i, lowest bit first, and stops once the bits
        /// seen add up to FeaturesToInstall. Example: mask 5 adds entries 0 and 2 (0.393498 + 0)
        /// and returns 0.393498 as a string, while mask 0 stops after bit 0 and returns "0". The
        /// number is formatted with the current culture.
        /// </summary>
        public static string GetRequiredSpace()
        {
            Logger.writeComment("Calculating required space");

            double requiredSpace = 0;
            int checker = 0;

            for (int i = 0; i < _spaceRequired.Length; i++)
            {
                if ((FeaturesToInstall & (1 << i)) == (1 << i))
                {
                    requiredSpace += _spaceRequired[i];
                    checker = checker + (1 << i);
                }

                if (checker == FeaturesToInstall) break;
            }

            return requiredSpace.ToString();
        }

        public static bool AreFormsInitialized()
        {
            return formsInitialized;
        }

        /// <summary>
        /// Scans every process for a main module whose InternalName equals an entry of
        /// runningAppsCheck. The matches go into RunningApps, and the return value tells whether
        /// there were any.
        /// </summary>
        private static bool CheckRunningApps()
        {
            bool anyAppRunning = false;
            
            RunningApps.Clear();

            Process[] runningProcesses = Process.GetProcesses();

            foreach (Process p in runningProcesses)
            {
                // Reading MainModule throws for processes this one may not inspect, and a null
                // InternalName throws as well. Each such process is logged and skipped, and the
                // scan goes on.
                try
                {
                    for (int i = 0; i < runningAppsCheck.Count; i++ )
                    {
                        if (p.MainModule.FileVersionInfo.InternalName.Equals(runningAppsCheck[i]))
                        {
                            RunningApps.Add(p.MainModule.FileVersionInfo.FileDescription);
                            anyAppRunning = true;
                        }
                            
                    }
                    
                }
                catch(Exception ex)
                {
                    Logger.writeError("Error in getting running application", ex);
                }
            }
            return anyAppRunning;
        }

        /// <summary>
        /// Passes only when the HKLM key at regPath exists and has a ProductName value; the using
        /// block closes the key.
        /// </summary>
        public static bool RunDependencyCheck(DependencyInstallCheck dep)
        {
            RegistryKey rk = Registry.LocalMachine.OpenSubKey(dep.regPath);
            if (rk == null) return false;
            else
            {
                using (rk) return rk.GetValue("ProductName") != null;
            }
        }

        public enum ButtonClicked { Back, Next, Cancel };

        
        /// <summary>
        /// Routes one button press from the page named formName. The forward order is
        /// LicenseAgreement, ScenarioSelector, InputVars, InstallLocation, then SnifferChecks when
        /// a dependency is missing, SysReqs when a watched program runs or the server can't be
        /// reached, and finally InstallSummary. Every Cancel ends appContext, and a formName that
        /// matches no case changes only CurrentDesktopBounds.
        /// </summary>
        public static void PageChangeEvent(string formName, ButtonClicked btnClick)
        {
            // Saves the outgoing page's bounds, so the next page opens in the same place
            // (BaseScreen.OnVisibleChanged).
            CurrentDesktopBounds = Utils.appContext.MainForm.DesktopBounds;

            switch (formName)
            {
                case "LicenseAgreement":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    // The pages after the license are built on this first Next
                                    // only; later passes reuse them.
                                    if (!formsInitialized) InitializeForms();

                                    Logger.writeComment("License agreement clicked");

                                    appContext.MainForm.Hide();
                                    appContext.MainForm = Utils.ScenarioSelectorForm;
                                    appContext.MainForm.Show();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            case ButtonClicked.Back:
                                {
                                    // The first page has no previous page, so this exception
                                    // leaves the method and reaches backButton_Click.
                                    throw new Exception("Invalid operation");
                                }
                        }
                    } break;

                case "ScenarioSelector":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    Logger.writeComment("Features to install selected");
                                    // Runs here, once the features are picked, so
                                    // FeaturesToInstall holds only the new features for every
                                    // later check and for InstallApplication.
                                    GetFeaturesToUninstall();

                                    appContext.MainForm.Hide();
                                    appContext.MainForm = InputVarsForm;
                                    appContext.MainForm.Show();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            case ButtonClicked.Back:
                                {
                                    appContext.MainForm.Hide();
                                    // LicenseAgreementForm must already be set, since
                                    // InitializeForms does not create it.
                                    appContext.MainForm = Utils.LicenseAgreementForm;
                                    appContext.MainForm.Show();
                                }
                                break;
                        }
                    } break;

                case "InputVars":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    Logger.writeComment("Server selected:" + Url);

                                    appContext.MainForm.Hide();
                                    appContext.MainForm = Utils.InstallLocationForm;
                                    appContext.MainForm.Show();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            case ButtonClicked.Back:
                                {
                                    appContext.MainForm.Hide();
                                    appContext.MainForm = Utils.ScenarioSelectorForm;
                                    appContext.MainForm.Show();
                                }
                                break;
                        }
                    } break;

                case "InstallLocation":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    
                                    Logger.writeComment("Location to install set to " + InstallLocation);

                                    appContext.MainForm.Hide();

                                    // The lists are rebuilt first because DependencyCheckFailed
                                    // and CheckRunningApps read them. CheckRunningApps runs only
                                    // when the dependencies pass, and because of the &&
                                    // IsServerRunning is called only when no watched program is
                                    // running.
                                    CreateDependencyandRunningAppsList();

                                    if (!DependencyCheckFailed())
                                    {
                                        CheckRunningApps();
                                        if ((Utils.RunningApps.Count == 0) && IsServerRunning())
                                        {
                                            appContext.MainForm = Utils.InstallSummaryForm;
                                        }
                                        else
                                        {
                                            appContext.MainForm = Utils.SysReqsForm;
                                        }
                                    }
                                    else
                                    {
                                        appContext.MainForm = Utils.SnifferChecksForm;
                                    }
                                                                         
                                    appContext.MainForm.Show();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            case ButtonClicked.Back:
                                {
                                    appContext.MainForm.Hide();
                                    appContext.MainForm = Utils.InputVarsForm;
                                    appContext.MainForm.Show();
                                }
                                break;
                        }
                    } break;

                case "SnifferChecks":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    Logger.writeComment("Running server checks/dependency lists");
                                    // Only running programs and the server are checked here, not
                                    // dependencies. Unlike on the InstallLocation path,
                                    // IsServerRunning is called every time.
                                    CreateDependencyandRunningAppsList();
                                    
                                    CheckRunningApps();
                                    bool ServerRequirementFailed = !IsServerRunning();

                                    appContext.MainForm.Hide();
                                    if ((Utils.RunningApps.Count == 0) && (!ServerRequirementFailed))
                                    {
                                        appContext.MainForm = Utils.InstallSummaryForm;
                                    }
                                    else
                                    {
                                        appContext.MainForm = Utils.SysReqsForm;
                                    }
                                    appContext.MainForm.Show();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            case ButtonClicked.Back:
                                {
                                    appContext.MainForm.Hide();
                                    appContext.MainForm = InstallLocationForm;
                                    appContext.MainForm.Show();
                                }
                                break;
                        }
                    } break;

                case "SysReqs":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    appContext.MainForm.Hide();
                                    appContext.MainForm = InstallSummaryForm;
                                    appContext.MainForm.Show();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            // No page history is kept, so the previous page is found again by the
                            // forward rule: a failing dependency means SnifferChecks came before,
                            // otherwise InstallLocation did.
                            case ButtonClicked.Back:
                                {
                                    appContext.MainForm.Hide();

                                    CreateDependencyandRunningAppsList();
                                    
                                    if (DependencyCheckFailed())
                                    {
                                        appContext.MainForm = SnifferChecksForm;
                                    }
                                    else
                                    {
                                        appContext.MainForm = InstallLocationForm;
                                    }
                                    
                                    appContext.MainForm.Show();
                                }
                                break;
                        }
                    } break;

                case "InstallSummary":
                    {
                        switch (btnClick)
                        {
                            case ButtonClicked.Next:
                                {
                                    appContext.MainForm.Hide();

                                    Logger.writeComment("Beginning installation");
                                    // Runs on the UI thread and returns only after msiexec exits;
                                    // Application.ExitThread then ends this thread's message loop.
                                    InstallApplication();

                                    System.Windows.Forms.Application.ExitThread();
                                } break;

                            case ButtonClicked.Cancel:
                                {
                                    Logger.writeComment("Installation cancelled");
                                    appContext.ExitThread();
                                } break;

                            // Works out the previous page by running the forward rule in reverse.
                            // A running watched program or an unreachable server means SysReqs;
                            // otherwise a failing dependency means SnifferChecks; otherwise
                            // InstallLocation.
                            case ButtonClicked.Back:
                                {
                                    appContext.MainForm.Hide();

                                    CreateDependencyandRunningAppsList();
                                    CheckRunningApps();

                                    // Because of the ||, IsServerRunning is skipped when a watched
                                    // program is already running.
                                    if ((Utils.RunningApps.Count != 0) || (!IsServerRunning()))
                                    {
                                        appContext.MainForm = SysReqsForm;
                                    }
                                    else
                                    {
                                        if (DependencyCheckFailed())
                                        {
                                            appContext.MainForm = SnifferChecksForm;
                                        }
                                        else
                                        {
                                            appContext.MainForm = InstallLocationForm;
                                        }
                                    }
                                    
                                    appContext.MainForm.Show();
                                }
                                break;
                        }
                    } break;
            }

        }

        public static bool IsServerRunning()
        {
            Logger.writeComment("Connecting to the server");

            string serverUrl = string.Empty;
            WhoAmIResponse whoAmIResponse = null;
            if (Url.StartsWith("http://", true, CultureInfo.InvariantCulture)
                || Url.StartsWith("https://", true, CultureInfo.InvariantCulture))
            {
                serverUrl = Url;
            }
            else
            {
                serverUrl = "http://" + Url;
            }

            //Connect to the CRM Web service
            CrmService service = new CrmService();
            service.Url = serverUrl + "/mscrmservices/2006/crmservice.asmx";
            try
            {
                service.Credentials = System.Net.CredentialCache.DefaultNetworkCredentials;
                //Execute the WhoAmI Request
                WhoAmIRequest whoAmIRequest = new WhoAmIRequest();
                whoAmIResponse = (WhoAmIResponse)service.Execute(whoAmIRequest);
            }
            catch (Exception e)
            {
                Logger.writeError("Error in connecting to server", e);
                return false;
            }

            return whoAmIResponse != null;
        }

        /// <summary>
        /// Returns one line per set flag among CJ, CRG and BDL, in that order, each line ending in
        /// a newline. An input of 0 gives "None", while a nonzero mask with none of these flags
        /// gives an empty string.
        /// </summary>
        public static string GetFeaturesList(int featureList)
        {
            System.Text.StringBuilder SBScenarioStr = new System.Text.StringBuilder();
            if ((featureList & (int)FeatureList.CJ) == (int)FeatureList.CJ)
            {
                SBScenarioStr.AppendLine("Customer Journal");
            }
            if ((featureList & (int)FeatureList.CRG) == (int)FeatureList.CRG)
            {
                SBScenarioStr.AppendLine("Custom Report Generator");
            }
            if ((featureList & (int)FeatureList.BDL) == (int)FeatureList.BDL)
            {
                SBScenarioStr.AppendLine("Business Data Lookup");
            }

            if (featureList == 0) SBScenarioStr.AppendLine("None");

            return SBScenarioStr.ToString();
        }


        /// <summary>
        /// Clears and rebuilds dependencyList and runningAppsCheck from FeaturesToInstall. Any
        /// nonzero mask adds the first dependency, and each of the CJ, CRG and BDL flags adds its
        /// own dependencies and InternalName values to watch. Each feature has its own try block,
        /// so an error in one is logged and the others still run.
        /// </summary>
        private static void CreateDependencyandRunningAppsList()
        {
            Logger.writeComment("Detecting required applications and applications required to close");
            
            dependencyList.Clear();
            runningAppsCheck.Clear();

            DependencyInstallCheck dependency;
            try
            {
                if (FeaturesToInstall > 0)
                {
                    dependency = new DependencyInstallCheck("Microsoft .NET Framework 2.0", "Please install Microsoft .NET Framework from http://go.microsoft.com/fwlink/?LinkId=9832", "SOFTWARE\\Classes\\Installer\\Products\\D6461317C3DC4F04799BDCE9E42626FE");
                    AddToDependencyList(dependency);
                }
            }
            catch (Exception ex)
            {
                Logger.writeError("Error in getting running apps", ex);
            }
            
            RegistryKey rkOffice;
            //CJ SCENARIO
            if ((FeaturesToInstall & (int)FeatureList.CJ) == (int)FeatureList.CJ)
            {
                Logger.writeComment("Checking for required/running apps for Customer Journal");
                
                try
                {
                    dependency = new DependencyInstallCheck("Microsoft Visual Studio 2005 Tools for Office Runtime", "Please install Microsoft Visual Studio 2005 Tools for Office Runtime from http://www.microsoft.com/downloads/details.aspx?FamilyID=f5539a90-dc41-4792-8ef8-f4de62ff1e81&DisplayLang=en", "SOFTWARE\\Classes\\Installer\\Products\\90B4E88317E3946498124FA4A392457A");
                    AddToDependencyList(dependency);

                    // Whether this probe key exists decides which of two registry paths the next
                    // dependency is checked at. The key is opened read-only and closed straight
                    // away.
                    rkOffice = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\Installer\\Products\\00002109030000000000000000F01FEC", false);
                    if (rkOffice != null)
                    {
                        rkOffice.Close();
                        dependency = new DependencyInstallCheck("Infopath 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002109440090400000000000F01FEC");
                    }
                    else
                    {
                        dependency = new DependencyInstallCheck("Infopath 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002103440090400000000000F01FEC");
                    }
                    AddToDependencyList(dependency);


                    // The Contains check keeps an InternalName listed once when several features
                    // need it.
                    if (!runningAppsCheck.Contains("infopath.exe")) runningAppsCheck.Add("infopath.exe");
                }
                catch (Exception ex)
                {
                    Logger.writeError("Error in getting running apps/dependencies for Customer Journal", ex);
                }
            }

            //CRG SCENARIO
            if ((FeaturesToInstall & (int)FeatureList.CRG) == (int)FeatureList.CRG)
            {
                Logger.writeComment("Checking for required/running apps for Custom Report Generator");
                
                try
                {
                    // Uses the same regPath as the CJ branch, so AddToDependencyList drops it when
                    // both flags are set.
                    dependency = new DependencyInstallCheck("Microsoft Visual Studio 2005 Tools for Office Runtime", "Please install Microsoft Visual Studio 2005 Tools for Office Runtime from http://www.microsoft.com/downloads/details.aspx?FamilyID=f5539a90-dc41-4792-8ef8-f4de62ff1e81&DisplayLang=en", "SOFTWARE\\Classes\\Installer\\Products\\90B4E88317E3946498124FA4A392457A");
                    AddToDependencyList(dependency);

                    rkOffice = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\Installer\\Products\\00002109030000000000000000F01FEC", false);
                    if (rkOffice != null)
                    {
                        rkOffice.Close();
                        dependency = new DependencyInstallCheck("Excel 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002109610090400000000000F01FEC");
                    }
                    else
                    {
                        dependency = new DependencyInstallCheck("Excel 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002103610090400000000000F01FEC");
                    }
                    AddToDependencyList(dependency);
                    if (!runningAppsCheck.Contains("Excel")) runningAppsCheck.Add("Excel");
                }
                catch (Exception ex)
                {
                    Logger.writeError("Error in getting running apps/dependencies for Custom Report Generator", ex);
                }
            }

            //BDL SCENARIO
            if ((FeaturesToInstall & (int)FeatureList.BDL) == (int)FeatureList.BDL)
            {
                Logger.writeComment("Checking for required/running apps for Business Data Lookup");
                try
                {
                    dependency = new DependencyInstallCheck("Microsoft Visual Studio 2005 Tools for Office Runtime", "Please install Microsoft Visual Studio 2005 Tools for Office Runtime from http://www.microsoft.com/downloads/details.aspx?FamilyID=f5539a90-dc41-4792-8ef8-f4de62ff1e81&DisplayLang=en", "SOFTWARE\\Classes\\Installer\\Products\\90B4E88317E3946498124FA4A392457A");
                    AddToDependencyList(dependency);

                    // The probe key chooses one of two path sets for all three dependencies in
                    // this branch.
                    rkOffice = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\Installer\\Products\\00002109030000000000000000F01FEC", false);
                    if (rkOffice != null)
                    {
                        rkOffice.Close();
                        dependency = new DependencyInstallCheck("Outlook 2007", "Please install Microsoft Office Outlook 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002109A10090400000000000F01FEC");
                        AddToDependencyList(dependency);
                        dependency = new DependencyInstallCheck("Excel 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002109610090400000000000F01FEC");
                        AddToDependencyList(dependency);
                        dependency = new DependencyInstallCheck("Word 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002109B10090400000000000F01FEC");
                    }
                    else
                    {
                        dependency = new DependencyInstallCheck("Outlook 2007", "Please install Microsoft Office Outlook 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002103A10090400000000000F01FEC");
                        AddToDependencyList(dependency);
                        dependency = new DependencyInstallCheck("Excel 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002103610090400000000000F01FEC");
                        AddToDependencyList(dependency);
                        dependency = new DependencyInstallCheck("Word 2007", "Please install Microsoft Office Excel 2007 from http://www.microsoft.com/office/preview/programs/default.mspx", "SOFTWARE\\Classes\\Installer\\Products\\00002103B10090400000000000F01FEC");
                    }

                    // Adds the third dependency built in either branch; the first two were already
                    // added inside the branches.
                    AddToDependencyList(dependency);

                    if (!runningAppsCheck.Contains("Outlook")) runningAppsCheck.Add("Outlook");
                    if (!runningAppsCheck.Contains("Excel")) runningAppsCheck.Add("Excel");
                    if (!runningAppsCheck.Contains("Winword")) runningAppsCheck.Add("Winword");
                }
                catch (Exception ex)
                {
                    Logger.writeError("Error in getting running apps/dependencies for Business Data Lookup", ex);
                }
            }
        }

        /// <summary>
        /// Hands the choices to the installer through the registry under
        /// Properties.Resources.InstallReg. The subkeys TempInstall and TempUninstall get a value 1
        /// named CJ, CRG or BDL for each flag set, and the values TempLocation and TempUrl hold the
        /// strings. All four are deleted once msiexec exits. It needs HKLM write access, and a
        /// registry exception here is not caught.
        /// </summary>
        private static void InstallApplication()
        {
            RegistryKey rkInstall = Registry.LocalMachine.CreateSubKey(Properties.Resources.InstallReg);
                       
            RegistryKey rkTempInstall;
            if (FeaturesToInstall > 0)
            {
                rkTempInstall = rkInstall.CreateSubKey("TempInstall");

                if ((FeaturesToInstall & (int)FeatureList.CJ) == (int)FeatureList.CJ)
                {
                    rkTempInstall.SetValue("CJ", 1);
                } 
                
                if ((FeaturesToInstall & (int)FeatureList.CRG) == (int)FeatureList.CRG)
                {
                    rkTempInstall.SetValue("CRG",1);
                }

                if ((FeaturesToInstall & (int)FeatureList.BDL) == (int)FeatureList.BDL)
                {
                    rkTempInstall.SetValue("BDL",1);
                }
                rkTempInstall.Close();
                                
            }

            RegistryKey rkTempUninstall;
            if (FeaturesToUninstall > 0)
            {
                rkTempUninstall = rkInstall.CreateSubKey("TempUninstall");
                
                if ((FeaturesToUninstall & (int)FeatureList.CJ) == (int)FeatureList.CJ)
                {
                    rkTempUninstall.SetValue("CJ", 1);
                }

                if ((FeaturesToUninstall & (int)FeatureList.CRG) == (int)FeatureList.CRG)
                {
                    rkTempUninstall.SetValue("CRG", 1);
                }
                
                if ((FeaturesToUninstall & (int)FeatureList.BDL) == (int)FeatureList.BDL)
                {
                    rkTempUninstall.SetValue("BDL", 1);
                }
                rkTempUninstall.Close();
            }

            rkInstall.SetValue("TempLocation", InstallLocation);
            rkInstall.SetValue("TempUrl", Url);

            // Logger is disposed before the installer starts, so nothing after this point logs.
            Logger.Dispose();

            // The package name has no path, so msiexec looks for it in the current directory.
            ProcessStartInfo StartInfo = new ProcessStartInfo("msiexec.exe", " /i CRMWave2Setup.msi");
            StartInfo.CreateNoWindow = true;
            StartInfo.UseShellExecute = false;
            Process msiInstall = Process.Start(StartInfo);
            // The loop spins on HasExited, so this thread does nothing else until msiexec ends.
            do { } while (!msiInstall.HasExited);
            msiInstall.Close();

            //Delete registry sub keys used during installation
            if (FeaturesToInstall > 0) rkInstall.DeleteSubKey("TempInstall");
            // Each delete mirrors a create above. DeleteSubKey throws when the subkey is missing,
            // so these conditions must stay the same as the ones that created the subkeys.
            if (FeaturesToUninstall > 0) rkInstall.DeleteSubKey("TempUninstall");
            rkInstall.DeleteValue("TempLocation");
            rkInstall.DeleteValue("TempUrl");
            rkInstall.Close();
        }


        /// <summary>
        /// Only the BDL flag is made visible.
        /// </summary>
        private static void SetScenarios()
        {
            VisibleScenarios = (int)FeatureList.BDL;
        }


        #endregion

        #region Struct DependencyInstallCheck

        /// <summary>
        /// regPath is both the HKLM key that RunDependencyCheck opens and the key in
        /// dependencyList; productName and description go into DependenciesText when the check
        /// fails.
        /// </summary>
        public struct DependencyInstallCheck
        {
            public string productName;
            public string description;
            public string regPath;

            public DependencyInstallCheck(string productName, string description, string regPath)
            {
                this.productName = productName;
                this.description = description;
                this.regPath = regPath;
            }
        }
        #endregion

    }
}
