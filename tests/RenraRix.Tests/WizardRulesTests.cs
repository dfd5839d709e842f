/*
 * Checks rules that need no printer or window. These are how Log's verbosity gates writing and how
 * it formats bytes, and that the /log: switch sets the verbosity. They also cover how TabPagesList
 * orders wizard steps and how Device decides driver support and the minimum driver version for
 * each family. The log test changes static state and restores it in a finally block.
 */
using System.IO;
using RenraRix;
using Xunit;

namespace RenraRix.Tests
{
    public class WizardRulesTests
    {
        [Fact]
        public void LogWritesOnlyWithinTheVerbosityAndFormatsBytes()
        {
            // The file is deleted first, so its absence shows that nothing was written at
            // verbosity 0.
            string strLog = Path.Combine(GenericFunctions.GetCurrentPath(), "RenraRix.log");
            File.Delete(strLog);
            // BLogVerbosity is static, so its old value is kept here and restored in finally for
            // other tests.
            byte bOld = Log.BLogVerbosity;
            try
            {
                Log.BLogVerbosity = 0;
                // At verbosity 0 a level 1 message writes nothing, not even an empty file.
                Log.Write("T.A", 1, "silent");
                Assert.False(File.Exists(strLog));

                Log.BLogVerbosity = 3;
                // Level 4 is above verbosity 3 and is dropped, while the level 3 call below is
                // written.
                Log.Write("T.B", 4, "too verbose");
                Log.Write("T.C", 3, Log.MSG_HEXDATA, new byte[] { 0x1D, 0x49, 0x41 });
                string strText = File.ReadAllText(strLog);
                Assert.DoesNotContain("too verbose", strText);
                Assert.Contains("T.C: DATA %1DIA", strText);
            }
            finally
            {
                Log.BLogVerbosity = bOld;
                File.Delete(strLog);
            }
        }

        [Fact]
        public void CommandLineSetsTheVerbosity()
        {
            CommandLineVars vars = new CommandLineVars();
            // An unknown switch such as /other does not stop /log:5 from being read.
            ManageCommandLine.GestCommandLineParams(new[] { "RenraRix.exe", "/other", "/log:5" }, ref vars);
            Assert.Equal(5, vars.LogVerbosity);

            vars = new CommandLineVars();
            ManageCommandLine.GestCommandLineParams(new[] { "RenraRix.exe" }, ref vars);
            // Without a /log: switch the verbosity stays 0.
            Assert.Equal(0, vars.LogVerbosity);
        }

        [Fact]
        public void TabPagesListKeepsTheStepOrder()
        {
            // No pages: under Mono the first thread that makes a control must run a message loop
            TabPagesList list = new TabPagesList();
            list.Add(Const.WIZARDSTEP.STEP_WELCOME, null);
            list.Add(Const.WIZARDSTEP.STEP_PRNLIST, null);
            list.Add(Const.WIZARDSTEP.STEP_END, null);

            // IsTheFirst and IsTheLast take step IDs, while GetTabPos takes a position in adding
            // order (0 to 2 here) and returns null past the end.
            Assert.True(list.IsTheFirst((int)Const.WIZARDSTEP.STEP_WELCOME));
            Assert.False(list.IsTheFirst((int)Const.WIZARDSTEP.STEP_PRNLIST));
            Assert.True(list.IsTheLast((int)Const.WIZARDSTEP.STEP_END));
            Assert.False(list.IsTheLast((int)Const.WIZARDSTEP.STEP_PRNLIST));
            Assert.Equal((int)Const.WIZARDSTEP.STEP_END, list.GetTabPos(2).TabPageID);
            Assert.Null(list.GetTabPos(3));
            Assert.Equal((int)Const.WIZARDSTEP.STEP_PRNLIST, list.GetTab((int)Const.WIZARDSTEP.STEP_PRNLIST).TabPageID);
            // GetTab returns null for a step that was never added.
            Assert.Null(list.GetTab((int)Const.WIZARDSTEP.STEP_DEVINFO));
        }

        [Fact]
        public void DriverSupportAndVersionFollowEachFamily()
        {
            Assert.True(Device.IsDriverSupported(DeviceKpm180H.DriverName));
            Assert.True(Device.IsDriverSupported(DeviceTk302.DriverName));
            Assert.True(Device.IsDriverSupported(DeviceKpm300HSelectorUCS.DriverName));
            Assert.False(Device.IsDriverSupported("Generic Text Only"));

            // "1.04 build 7" is 104: enough for the 180H family, not for the 300H selector (125)
            Assert.True(Device.IsDriverLastVersion(DeviceKpm180H.DriverName, "1.04 build 7"));
            // 1.03 is below the version required for the 180H family.
            Assert.False(Device.IsDriverLastVersion(DeviceKpm180H.DriverName, "1.03"));
            Assert.False(Device.IsDriverLastVersion(DeviceKpm300HSelectorUCS.DriverName, "1.04 build 7"));
            Assert.True(Device.IsDriverLastVersion(DeviceTk302.DriverName, "1.27"));
            // A driver that is not supported fails whatever its version.
            Assert.False(Device.IsDriverLastVersion("Generic Text Only", "9.99"));
        }
    }
}
