using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using RenraRix;
using RenraRix.Properties;
using Xunit;

namespace RenraRix.Tests
{
    /// <summary>
    /// Communication, as the wizard uses it, on the stand-in printer (stubs/PrinterStandIn), which
    /// registers the printer and answers on a pseudo-terminal made with socat. Needs root (the
    /// registry and CUPS) and socat. Not run beside other tests that change the printers' keys.
    /// </summary>
    [Collection("Printers")]
    public class CommunicationTests : IDisposable
    {
        /// <summary>
        /// Eight hex characters of a new Guid make the name unique to this test instance, so
        /// Dispose removes only the printer this instance installed.
        /// </summary>
        private readonly string strName = "CommTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// Written from the process's output-reading thread and read by ReceivedFrom on the test
        /// thread, hence the lock in both places.
        /// </summary>
        private readonly List<string> strReceived = new List<string>();
        private readonly Communication communication = new Communication();
        private readonly WizardWindow window;
        /// <summary>
        /// Stays null until Install starts the process; Dispose uses that to skip the kill and
        /// remove steps.
        /// </summary>
        private Process standIn;
        private string strExe;

        public CommunicationTests(WizardWindow window)
        {
            this.window = window;
        }

        /// <summary>
        /// Installs and starts the stand-in with its COM link in the current directory, where
        /// ComPortSerial looks for it; returns the port.
        /// </summary>
        private string Install(string strModel, string strOptions = "")
        {
            string strBase = AppDomain.CurrentDomain.BaseDirectory;
            // The parent of the base directory names the build configuration: a base of
            // ".../tests/RenraRix.Tests/bin/Debug/net48/" gives "Debug". The five ".." steps below
            // then climb from net48 to the directory holding tests, where stubs is looked up in
            // the same configuration.
            string strConfig = new DirectoryInfo(strBase).Parent.Name;
            strExe = Path.GetFullPath(Path.Combine(strBase, "..", "..", "..", "..", "..",
                "stubs", "PrinterStandIn", "bin", strConfig, "net48", "PrinterStandIn.exe"));
            Assert.True(File.Exists(strExe), strExe + " is not built");
            // A COM port of its own; a USB printer takes USB001.
            if (!strOptions.Contains("--usb"))
                strOptions += " --port COM" + new Random().Next(100, 1000) + ":";

            // For example: "...PrinterStandIn.exe" install --name CommTestab12cd34 --model kpm180h
            // --dir "/work" --fw c02a --port COM473:.
            ProcessStartInfo info = new ProcessStartInfo("mono", string.Format(
                "\"{0}\" install --name {1} --model {2} --dir \"{3}\" {4}",
                strExe, strName, strModel, Environment.CurrentDirectory, strOptions));
            info.UseShellExecute = false;
            // BeginOutputReadLine below only works with standard output redirected.
            info.RedirectStandardOutput = true;
            ManualResetEvent ready = new ManualResetEvent(false);
            standIn = Process.Start(info);
            // The handler is attached after Start, but lines are only read once
            // BeginOutputReadLine runs, so none are missed.
            standIn.OutputDataReceived += (s, e) =>
            {
                // Null data marks the end of the output stream.
                if (e.Data == null)
                    return;
                if (e.Data.StartsWith("ready:"))
                    ready.Set();
                lock (strReceived)
                    strReceived.Add(e.Data.Split(':')[0]);
            };
            standIn.BeginOutputReadLine();
            // If the process exits without printing a ready line, this 30 second wait is how the
            // test fails.
            Assert.True(ready.WaitOne(30000), "the stand-in printer did not start");

            return ManagePrinters.GetInstalledPrinterPortName(strName);
        }

        /// <summary>Names of the commands the printer received, from strFirst to strLast.</summary>
        private List<string> ReceivedFrom(string strFirst, string strLast)
        {
            // Up to 50 tries, 100 ms apart, so about five seconds for the commands to arrive.
            for (int i = 0; i < 50; i++)
            {
                lock (strReceived)
                {
                    int iFirst = strReceived.IndexOf(strFirst);
                    // Uses the first strFirst and the last strLast, inclusive. For [ready,
                    // selector close, notch autosetting, get status, line feed, cut], from
                    // "selector close" (1) to "cut" (5), GetRange(1, 5) returns the last five
                    // entries.
                    if (iFirst >= 0 && strReceived.LastIndexOf(strLast) > iFirst)
                        return strReceived.GetRange(iFirst, strReceived.LastIndexOf(strLast) - iFirst + 1);
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException(strLast + " not received");
        }

        public void Dispose()
        {
            // The link is closed before the process behind it is killed.
            communication.ClosePrinter();
            if (standIn == null)
                return;
            if (!standIn.HasExited)
                standIn.Kill();
            Process.Start("mono", "\"" + strExe + "\" remove " + strName).WaitForExit();
        }

        [Theory]
        [InlineData("kpm180h", "DeviceKpm180H")]
        [InlineData("tk302", "DeviceTk302")]
        [InlineData("kpm300h", "DeviceKpm300HSelectorUCS")]
        public void IdentifiesEachFamilyOverCom(string strModel, string strFamily)
        {
            string strPort = Install(strModel, "--fw c02a");

            communication.OpenPrinter(strName, strPort);

            // The device object OpenPrinter created is checked by its class name, one class per
            // model.
            Assert.Equal(strFamily, communication.device.GetType().Name);
            Assert.Equal("c02a", communication.device.PrinterFwRelease);
        }

        [Fact]
        public void IdentifiesAPrinterOverUsb()
        {
            string strPort = Install("tk302", "--usb");
            Assert.Equal("USB001", strPort);

            communication.OpenPrinter(strName, strPort);

            Assert.IsType<DeviceTk302>(communication.device);
        }

        [Fact]
        public void NotchAndThresholdAreWrittenAndReadBack()
        {
            communication.OpenPrinter(strName, Install("kpm180h"));

            // Each value is written and read back in both directions, so a read that ignored the
            // written value fails one of the pairs.
            communication.SetNotchCurrentStatus(true);
            Assert.True(communication.GetNotchCurrentStatus());
            communication.SetNotchCurrentStatus(false);
            Assert.False(communication.GetNotchCurrentStatus());

            communication.SetNotchThreshold(11);
            Assert.Equal(11, communication.GetNotchThreshold());
            communication.SetNotchThreshold(3);
            Assert.Equal(3, communication.GetNotchThreshold());
        }

        [Fact]
        public void AutosettingClosesTheSelectorThenFeedsAndCutsAfterTheMotorRan()
        {
            communication.OpenPrinter(strName, Install("kpm300h"));

            communication.NotchAutosetting();

            // Starting the range at "selector close" ignores earlier output such as the ready
            // line.
            List<string> strOrder = ReceivedFrom("selector close", "cut");
            // The selector must close before autosetting, with a status poll straight after it;
            // line feed and cut must be the last two, however many status polls lie between.
            Assert.Equal(new[] { "selector close", "notch autosetting", "get status" }, strOrder.GetRange(0, 3));
            Assert.Equal(new[] { "line feed", "cut" }, strOrder.GetRange(strOrder.Count - 2, 2));
        }

        [Fact]
        public void CharacterizationFeedsAndCutsAfterTheMotorRan()
        {
            communication.OpenPrinter(strName, Install("kpm180h"));

            communication.NotchCharacterization();
            // The motor runs on for a moment: the wait ends once it has stayed off
            communication.WaitMotorOff(100);
            // Once the wait returns, the PAPERROLLING bit of the status must be clear.
            Assert.Equal(0L, communication.GetStatus() & (long)Const.STATUS.PAPERROLLING);

            List<string> strOrder = ReceivedFrom("notch characterization", "cut");
            // The first command after the characterization must be a status poll.
            Assert.Equal("get status", strOrder[1]);
            Assert.Equal(new[] { "line feed", "cut" }, strOrder.GetRange(strOrder.Count - 2, 2));
        }

        [Fact]
        public void TheThresholdDialogWritesTheThresholdEntered()
        {
            communication.OpenPrinter(strName, Install("tk302"));

            int iThreshold = communication.GetNotchThreshold();
            // The dialog is made and shown on the wizard's UI thread through Invoke, which hands
            // the dialog result back to the test thread.
            object result = window.form.Invoke(new Func<object>(() =>
            {
                using (NotchThresholdSettings dialog = new NotchThresholdSettings(communication, iThreshold))
                {
                    dialog.Show();
                    // Enters 12 and clicks the dialog's button; the value is then read back from
                    // the printer below.
                    dialog.textBox_notchthset_5.Text = "12";
                    dialog.baseButton_notchthset_p.PerformClick();
                    return dialog.DialogResult;
                }
            }));

            Assert.Equal(DialogResult.OK, result);

            Assert.Equal(12, communication.GetNotchThreshold());
        }

        [Fact]
        public void APrinterThatDoesNotAnswerGivesTheConnectionError()
        {
            // With --mute the printer is registered but does not answer.
            string strPort = Install("tk302", "--mute");

            WizException ex = Assert.Throws<WizException>(() => communication.OpenPrinter(strName, strPort));

            // The failure must carry both the communication error code and the localized
            // connection error text.
            Assert.Equal(WizException.WizError.ERR_DEVICECOMMUNICATION, ex.CErrorCode);
            Assert.Equal(Resources.ERR_CONNECTIONERROR, ex.ErrorDescription);
        }
    }
}
