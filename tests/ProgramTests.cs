/*
 * Runs the tool's entry point end to end against a throwaway project folder: the constructor
 * builds the folder and points readpath.txt at it, RunMain starts a helper thread that waits for
 * the folder dialog and presses a button on it, and then calls Main on the test thread. The tests
 * check which TypeScript files appear under JavaScripts/UIAutoFile/UI. GlobalVars state is static
 * and shared, so parallel test runs are turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExportUI.Tests
{
    /// <summary>
    /// Runs Program.Main as the tool runs: readpath.txt names the project folder and the test
    /// answers the folder dialog by pressing one of its buttons.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance gives each test its own folder, so files from one test
        /// never show up in another.
        /// </summary>
        private readonly string projectDir = Path.Combine(Path.GetTempPath(), "ExportUI_" + Guid.NewGuid().ToString("N"));
        private readonly string readPathFile = Path.Combine(Application.StartupPath, "readpath.txt");
        private bool titleShown;

        public ProgramTests()
        {
            Directory.CreateDirectory(Path.Combine(projectDir, "UI", "Sub"));
            File.WriteAllText(readPathFile, projectDir);
        }

        public void Dispose()
        {
            Directory.Delete(projectDir, true);
        }

        private void WriteFile(string innerPath, string text)
        {
            File.WriteAllText(Path.Combine(projectDir, innerPath), text);
        }

        private void RunMain(string buttonText)
        {
            // JsonTempObjects is static and keeps layouts from earlier runs, so it is emptied
            // before Main starts.
            GlobalVars.JsonTempObjects.Clear();
            // An empty reader makes any console read return at once instead of waiting for input.
            Console.SetIn(new StringReader(""));
            // Main blocks while the dialog is open, so only another thread can find the form and
            // click on it.
            var presser = new Thread(() =>
            {
                Form form = null;
                while (form == null)
                {
                    Thread.Sleep(100);
                    form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsHandleCreated && f.Visible);
                }
                // The controls belong to the UI thread, so the lookup and the click go through
                // Invoke.
                form.Invoke((Action)(() =>
                {
                    titleShown = FindControl(form, "获取UI文件路径") != null;
                    ((Button)FindControl(form, buttonText)).PerformClick();
                }));
            });
            // As a background thread it cannot keep the test process alive if no form ever
            // appears.
            presser.IsBackground = true;
            presser.Start();
            // Main is static and non-public, so it is called through reflection with an empty
            // argument array.
            typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
        }

        /// <summary>
        /// Depth-first search that returns the first control whose Text matches, or null.
        /// </summary>
        private static Control FindControl(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                var found = control.Text == text ? control : FindControl(control, text);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        [Fact]
        public void OkWritesAScriptForEachLayoutPastTheBadOnes()
        {
            WriteFile("UI/Main.ui", "{\"Root\":{\"MWCanvas_1\":{\"Name\":\"Root\",\"MWButton_2\":{\"Name\":\"Start\"},"
                + "\"MWCanvas_3\":{\"Name\":\"Panel\",\"MWTextBlock_4\":{\"Name\":\"Title\"},\"MWGameButton_5\":{\"Name\":\"Close\"}}}}}");
            WriteFile("UI/Main.ui.meta", "{\"Guid\":\"A1B2C3\"}");
            WriteFile("UI/NoCanvas.ui", "{\"Root\":{\"Foo\":1}}");
            WriteFile("UI/Sub/Bag.ui", "{\"Root\":{\"MWCanvas_1\":{\"Name\":\"Bag\",\"MWImage_2\":{\"Name\":\"Icon\"}}}}");
            WriteFile("UI/Sub/Broken.ui", "not json");

            RunMain("OK");

            var outDir = Path.Combine(projectDir, "JavaScripts", "UIAutoFile", "UI");
            var main = File.ReadAllLines(Path.Combine(outDir, "Main_Generate.ts"));
            Assert.Contains(" @UI.UICallOnly('UI/Main.ui')", main);
            Assert.Contains("const assetGuid = 'A1B2C3'", main);
            Assert.Contains("   @UI.UIMarkPath('Root/Panel/Title')", main);
            Assert.Contains("   private Panel$Title: UI.TextBlock = undefined;", main);
            Assert.Contains("    private init_Panel$Title() {this.Panel.Title = this.Panel$Title}", main);
            // Only Start and Panel$Title get initLanguage calls; the Close game button and the
            // canvases do not.
            Assert.Equal(new[] { "   this.initLanguage(this.Start)", "   this.initLanguage(this.Panel$Title)" },
                main.Where(l => l.Contains("this.initLanguage(")));
            // The component path drops the leading Root name, but this lookup uses the full path
            // including it.
            Assert.Contains("        this.Root$Panel$Close=targetUI.findChildByPath('Root/Panel/Close') as UI.Button;", main);
            var bag = File.ReadAllLines(Path.Combine(outDir, "Sub", "Bag_Generate.ts"));
            Assert.Contains(" @UI.UICallOnly('UI/Sub/Bag.ui')", bag);
            // Bag.ui has no .meta file next to it, so its guid is empty.
            Assert.Contains("const assetGuid = ''", bag);
        }

        [Fact]
        public void CancelEndsTheRunAndWritesNothing()
        {
            WriteFile("UI/Main.ui", "{\"Root\":{\"MWCanvas_1\":{\"Name\":\"Root\"}}}");

            RunMain("Cancel");

            // Shows that the dialog was really on screen before Cancel was pressed.
            Assert.True(titleShown);
            Assert.False(Directory.Exists(Path.Combine(projectDir, "JavaScripts")));
            // Cancel leaves the saved project path as it was.
            Assert.Equal(projectDir, File.ReadAllText(readPathFile));
        }
    }
}
