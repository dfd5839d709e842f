using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using RenraRix;
using RenraRix.Multilang;
using Xunit;

namespace RenraRix.Tests
{
    /// <summary>
    /// The wizard's window, run in its own message loop as the program runs it (under Xvfb), with a
    /// printer installed. Under Mono, background work reports to the first thread that made a
    /// control, so the tests share this window and make their controls on its thread.
    /// </summary>
    public sealed class WizardWindow : IDisposable
    {
        private const string strPrintersKey = @"SYSTEM\CurrentControlSet\Control\Print\Printers";
        public readonly string strName = "FormTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        public MainForm form;
        private readonly Thread ui;

        public WizardWindow()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(strPrintersKey + @"\" + strName))
            {
                key.SetValue("Name", strName);
                key.SetValue("Port", "COM7:");
                key.SetValue("Printer Driver", DeviceTk302.DriverName);
                key.SetValue("Attributes", 0x40, RegistryValueKind.DWord);
            }
            ManualResetEvent shown = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                form = new MainForm();
                form.Shown += delegate { shown.Set(); };
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.WaitOne(30000), "the wizard did not open");
        }

        public void Dispose()
        {
            if (form != null && form.IsHandleCreated)
                form.Invoke(new MethodInvoker(form.Close));
            ui.Join(10000);
            Registry.LocalMachine.DeleteSubKeyTree(strPrintersKey + @"\" + strName, false);
        }
    }

    /// <summary>
    /// The tests that install printers, one at a time, with the wizard's window.
    /// </summary>
    [CollectionDefinition("Printers")]
    public class PrintersCollection : ICollectionFixture<WizardWindow>
    {
    }

    [Collection("Printers")]
    public class MainFormTests
    {
        private readonly MainForm form;
        private readonly string strName;

        public MainFormTests(WizardWindow window)
        {
            form = window.form;
            strName = window.strName;
        }

        private object OnUi(Func<object> f)
        {
            return form.Invoke(f);
        }

        /// <summary>Polls the window until the condition holds, for at most ten seconds.</summary>
        private bool Eventually(Func<object> condition)
        {
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
                if ((bool)OnUi(condition))
                    return true;
            return false;
        }

        [Fact]
        public void StartsOnTheWelcomePageAndNextListsTheInstalledPrinters()
        {
            Assert.Equal(0, OnUi(() => form.tabControl_main.SelectedIndex));
            Assert.Equal(false, OnUi(() => form.button_back.Enabled));

            // A tab of the hidden row does not change the page: only Next and Back do
            OnUi(() => { form.tabControl_main.SelectedIndex = 2; return null; });
            Assert.Equal(0, OnUi(() => form.tabControl_main.SelectedIndex));

            OnUi(() => { form.button_next.PerformClick(); return null; });

            Assert.True(Eventually(() => form.comboBox_psel_Printers.Items.Contains(strName)), "the installed printer is not listed");
            Assert.Equal(1, OnUi(() => form.tabControl_main.SelectedIndex));
            Assert.Equal(true, OnUi(() => form.button_back.Enabled));
        }

        [Fact]
        public void TheSystemMenuCommandOpensTheAboutBox()
        {
            // What the window manager sends when the About item of the system menu is chosen
            Message m = Message.Create(IntPtr.Zero, 0x112, (IntPtr)1000, IntPtr.Zero);
            MethodInfo wndProc = typeof(MainForm).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke(new MethodInvoker(() => wndProc.Invoke(form, new object[] { m })));

            Assert.True(Eventually(() => Application.OpenForms.OfType<AboutBox>().Any()), "no About box");
            OnUi(() => { Application.OpenForms.OfType<AboutBox>().First().Close(); return null; });
        }

        [Fact]
        public void PrinterPropertiesShowsWhyTheCommandCouldNotRun()
        {
            // The tests run without stubs/ on PATH, so there is no rundll32 to start
            string strCaption = Re6Cache.Current.GetTextElement("Error!");
            MethodInfo click = typeof(MainForm).GetMethod("button_printerproperties_Click", BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke(new MethodInvoker(() => click.Invoke(form, new object[] { null, EventArgs.Empty })));

            Assert.True(Eventually(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == strCaption)), "the failure is not shown");
            OnUi(() => { Application.OpenForms.Cast<Form>().First(f => f.Text == strCaption).Close(); return null; });
            Assert.True(Eventually(() => !Application.OpenForms.OfType<WaitForm>().Any()), "the wait dialog stays open");
        }

        /// <summary>A window that writes the language template of a control and loads it back.</summary>
        private sealed class TemplateForm : BaseForm
        {
            public void LoadBack(string strType, Control control)
            {
                Dictionary<string, string> list = GetComponentParameterized(strType, new[] { control });
                InitializeComponentParameterized(list.ToDictionary(entry => entry.Key, entry => entry.Value.ToUpper()), strType);
            }
        }

        [Fact]
        public void ALanguageTemplateLoadsBackIntoCombosGridsAndMenus()
        {
            string[] strTexts = (string[])OnUi(() =>
            {
                using (TemplateForm window = new TemplateForm())
                {
                    BaseComboBox combo = new BaseComboBox { Name = "combo" };
                    combo.Items.AddRange(new object[] { "first", "second" });
                    BaseDataGridView grid = new BaseDataGridView { Name = "grid" };
                    grid.Columns.Add("column", "v1.2 header");
                    BaseMenuStrip menu = new BaseMenuStrip { Name = "menu" };
                    menu.Items.Add(new ToolStripMenuItem("file") { Name = "item" });
                    window.Controls.AddRange(new Control[] { combo, grid, menu });

                    window.LoadBack("ComboBox", combo);
                    window.LoadBack("DataGridView", grid);
                    window.LoadBack("MenuStrip", menu);
                    return new[] { (string)combo.Items[1], grid.Columns[0].HeaderText, menu.Items[0].Text };
                }
            });

            Assert.Equal(new[] { "SECOND", "V1.2 HEADER", "FILE" }, strTexts);
            // A name with no text anywhere gives an empty text
            Assert.Equal("", Re6Cache.Current.GetTextElement("no text has this name"));
        }
    }
}
