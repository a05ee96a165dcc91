/*
 * Builds a layout in memory, turns it into a JsonTempObject and UITemp, and calls the script
 * writer directly without going through Main. It checks that a name containing '$' stays whole in
 * both the flattened member names and the dotted init paths. It also checks how component types
 * map to TypeScript types.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ExportUI.Tests
{
    public class TSTemplateTests
    {
        [Fact]
        public void ScriptKeepsDollarNamesInPathsAndMapsTypes()
        {
            var projectDir = Path.Combine(Path.GetTempPath(), "ExportUI_" + System.Guid.NewGuid().ToString("N"));
            // The button key MWButton_ has no number after the underscore, and the canvas name
            // Tab$1 contains the same '$' that the member names use to join path parts.
            var layout = JObject.Parse("{\"Root\":{\"MWCanvas_1\":{\"Name\":\"Root\",\"MWCanvas_2\":{\"Name\":\"Panel\","
                + "\"MWCanvas_3\":{\"Name\":\"Tab$1\",\"MWTextBlock_12\":{\"Name\":\"Label\"},\"MWButton_\":{\"Name\":\"Go\"},"
                + "\"MWSlider_7\":{\"Name\":\"Volume\"}}}}}}");
            JsonTempObject json = JsonTempObject.ConvertJson(layout, "Root");
            // The output path under UI/Sub follows this path's place relative to openDirPath.
            json.path = Path.Combine(projectDir, "UI", "Sub", "Tabs.ui");
            GlobalVars.openDirPath = projectDir;

            TSTemplate.WriteTsScript(new UITemp(json));

            var script = File.ReadAllLines(Path.Combine(projectDir, "JavaScripts", "UIAutoFile", "UI", "Sub", "Tabs_Generate.ts"));
            // The folder is deleted before the asserts so that a failing assert does not leave it
            // behind.
            Directory.Delete(projectDir, true);
            Assert.Contains(" @UI.UICallOnly('UI/Sub/Tabs.ui')", script);
            Assert.Contains("    private init_Panel$Tab$1() {this.Panel.Tab$1 = this.Panel$Tab$1}", script);
            Assert.Contains("    private init_Panel$Tab$1$Label() {this.Panel.Tab$1.Label = this.Panel$Tab$1$Label}", script);
            Assert.Contains("   private Panel$Tab$1$Label: UI.TextBlock = undefined;", script);
            // MWButton becomes UI.StaleButton here, while the MWGameButton in ProgramTests is cast
            // to UI.Button.
            Assert.Contains("   private Panel$Tab$1$Go: UI.StaleButton = undefined;", script);
            Assert.Contains("   private Panel$Tab$1$Volume: Slider = undefined;", script);
            // Slider has no UI. prefix, and the static uiType map holds that entry.
            Assert.Equal("Slider", GlobalVars.uiType["Slider"]);
        }
    }
}
