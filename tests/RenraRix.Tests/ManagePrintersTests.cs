/*
 * Checks that ManagePrinters reads printer and driver entries, filters its printer list and prints
 * a test page through CUPS. AddPrinter writes a printer entry under the local machine's Printers
 * key and records its path in strKeys. Dispose deletes every recorded key, including a driver key
 * that a test adds by hand. Run starts a command-line tool in the C locale, reads all of its
 * output and fails the test on a non-zero exit code. The printing test uses it to create a queue
 * that prints to /dev/null, count that queue's jobs with lpstat and delete the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using Microsoft.Win32;
using RenraRix;
using Xunit;

namespace RenraRix.Tests
{
    /// <summary>
    /// ManagePrinters on printers written into the registry here, and on a CUPS queue made here
    /// (cupsd runs: stubs/cups-start.sh).
    /// </summary>
    [Collection("Printers")]
    public class ManagePrintersTests : IDisposable
    {
        private const string strPrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";
        private const string strDriversKey = @"SYSTEM\CurrentControlSet\Control\Print\Environments\Windows x64\Drivers\Version-3";

        // Unique names, so that printers registered by others are left alone.
        private readonly string strTag = Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Every key a test created, so Dispose can delete them even after an assertion fails
        /// partway through.
        /// </summary>
        private readonly List<string> strKeys = new List<string>();

        private string AddPrinter(string strName, string strDriver, string strPort, int iAttributes)
        {
            string strKey = strPrintersKey + @"\" + strName;
            strKeys.Add(strKey);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(strKey))
            {
                key.SetValue("Name", strName);
                key.SetValue("Printer Driver", strDriver);
                key.SetValue("Port", strPort);
                // Stored as a DWORD; the listing test expects 0x40 to be listed as local and 0x10
                // as network.
                key.SetValue("Attributes", iAttributes, RegistryValueKind.DWord);
            }
            return strName;
        }

        public void Dispose()
        {
            // Passing false to DeleteSubKeyTree means a key that is already gone does not throw.
            foreach (string strKey in strKeys)
                Registry.LocalMachine.DeleteSubKeyTree(strKey, false);
        }

        private static string Run(string strCommand, string strArgs)
        {
            ProcessStartInfo info = new ProcessStartInfo(strCommand, strArgs);
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            // LC_ALL=C keeps the tools' output in the untranslated default locale.
            info.EnvironmentVariables["LC_ALL"] = "C";
            using (Process p = Process.Start(info))
            {
                // Output is read to the end before WaitForExit, so a full pipe cannot keep the
                // process from exiting.
                string strOutput = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, strCommand + " " + strArgs + " failed");
                return strOutput;
            }
        }

        [Fact]
        public void ReadsDriverPortAndDriverVersionOfARegisteredPrinter()
        {
            string strDriver = "RenraRix Test Driver " + strTag;
            string strPrinter = AddPrinter("RenraRix Test Printer " + strTag, strDriver, "COM7", 0x40);
            // The driver file is this test assembly (absolute path); the SDK gives a project
            // without a version the file version 1.0.0.0.
            strKeys.Add(strDriversKey + @"\" + strDriver);
            // The driver key is recorded above so that Dispose deletes it along with the printer
            // key.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(strDriversKey + @"\" + strDriver))
                key.SetValue("Driver", typeof(ManagePrintersTests).Assembly.Location);

            string strDriverName = null, strPort = null, strVersion = null;
            // The three results come back through the ref parameters, which start as null.
            ManagePrinters.GetPrinterDriverInfo(strPrinter, ref strDriverName, ref strPort, ref strVersion);

            Assert.Equal(strDriver, strDriverName);
            Assert.Equal("COM7", strPort);
            Assert.Equal("1.0.0.0", strVersion);
            Assert.Equal("COM7", ManagePrinters.GetInstalledPrinterPortName(strPrinter));
            Assert.Equal(strDriver, ManagePrinters.GetInstalledPrinterDriverName(strPrinter));
            // Given only the driver name, GetFileVersion is expected to return the version of the
            // file set in that driver's key.
            Assert.Equal("1.0.0.0", ManagePrinters.GetFileVersion(strDriver));
        }

        [Fact]
        public void ListsOnlySupportedPrintersOfTheAskedKinds()
        {
            string strLocal = AddPrinter("RenraRix Local " + strTag, DeviceKpm300HSelectorUCS.DriverName, "USB001", 0x40);
            string strNetwork = AddPrinter("RenraRix Network " + strTag, DeviceTk302.DriverName, "COM3", 0x10);
            string strOther = AddPrinter("RenraRix Other " + strTag, "Other Driver", "COM4", 0x40);

            // With the last argument true, only supported drivers are listed, so "Other Driver" is
            // left out; with false, below, it is listed too.
            List<string> strLocalOnly = new List<string>(ManagePrinters.ListInstalledPrinters(true, false, true));
            Assert.Contains(strLocal, strLocalOnly);
            Assert.DoesNotContain(strNetwork, strLocalOnly);
            Assert.DoesNotContain(strOther, strLocalOnly);

            List<string> strNetworkOnly = new List<string>(ManagePrinters.ListInstalledPrinters(false, true, true));
            Assert.Contains(strNetwork, strNetworkOnly);
            Assert.DoesNotContain(strLocal, strNetworkOnly);

            List<string> strAll = new List<string>(ManagePrinters.ListInstalledPrinters(true, true, false));
            Assert.Contains(strLocal, strAll);
            Assert.Contains(strNetwork, strAll);
            Assert.Contains(strOther, strAll);
        }

        [Fact]
        public void PrintsTheTestPageAsOneJobToThePrintersQueue()
        {
            string strQueue = "RenraRixTest_" + strTag;
            Run("lpadmin", "-p " + strQueue + " -E -v file:///dev/null");
            try
            {
                using (Bitmap image = new Bitmap(40, 20))
                    ManagePrinters.PrintImageToRollPage(strQueue, image);

                // One line per job, whether still queued or completed.
                int iJobs = 0;
                // Up to 50 checks, 200 ms apart (about ten seconds), stopping once a job shows up.
                for (int i = 0; i < 50 && iJobs == 0; i++)
                {
                    Thread.Sleep(200);
                    // -W all also lists completed jobs, so a job that has already finished still
                    // counts; empty lines are dropped before counting.
                    iJobs = Run("lpstat", "-W all -o " + strQueue).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
                }
                // Exactly one job: printing one image must not be split into several jobs.
                Assert.Equal(1, iJobs);
            }
            finally
            {
                // The queue is deleted even when an assertion above fails.
                Run("lpadmin", "-x " + strQueue);
            }
        }
    }
}
