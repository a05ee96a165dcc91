/*
 * Builds and writes one TypeScript source file per UI layout. ConvertTempUIToTS first emits a
 * generated UIBehavior subclass. It has a field per element, init_ methods that copy nested fields
 * onto dotted paths, and an onAwake that calls them and passes each Button and TextBlock to a
 * "lan" behavior. It then emits a WorldUI_ class that spawns a widget by asset guid and finds
 * every element by path. WriteTsScript places the output under JavaScripts/UIAutoFile, in a
 * subfolder that mirrors the layout's own folder.
 */
using System.Collections.Generic;
using System.IO;

namespace ExportUI
{
    internal static class TSTemplate
    {
        #region 转化UI
        private static List<string> ConvertTempUIToTS(UITemp ui)
        {
            List<string> list = new List<string>();
            // innerDirPath starts at the project folder and ends with a backslash, so "UI\\Sub\\" plus
            // "Main" gives "UI/Sub/Main.ui".
            list.Add(" @UI.UICallOnly('" + ui.innerDirPath.Replace("\\", "/") + ui.uiName + ".ui')");
            list.Add("export default class " + ui.uiName + "_Generate extends UI.UIBehavior {");
            List<KeyValuePair<string, string>> privateBuild = new List<KeyValuePair<string, string>>();
            List<KeyValuePair<string, UIItem>> targets = new List<KeyValuePair<string, UIItem>>();
            // Only the root canvas's children are walked here, and each child recurses into its
            // own descendants, so the canvas gets no field in this class.
            for (int i = 0; i < ui.RootCanvas.children.Count; i++)
            {
                var child = ui.RootCanvas.children[i];
                // Keys are init_ method names and values are the method bodies. The same order is
                // used to emit the bodies and then the calls in onAwake.
                privateBuild.AddRange(child.BuildPrivateVariableInit(child.name));
                list.Add(child.ToTsScript("protected", ""));
                // GetDeepItems also tests the child itself, so a top-level Button or TextBlock is
                // included. The keys match the $-joined field names that ToTsScript declares, e.g.
                // Panel$Title.
                targets.AddRange(child.GetDeepItems((obj) =>
                {
                    return obj.type == "Button" || obj.type == "TextBlock";
                }));
            }
            for (int i = 0; i < privateBuild.Count; i++)
            {
                list.Add(privateBuild[i].Value);
            }

            list.Add("    private onAwake() {");
            for (int i = 0; i < privateBuild.Count; i++)
            {
                list.Add("   this." + privateBuild[i].Key + "();");
            }
            for (int i = 0; i < targets.Count; i++)
            {
                list.Add("   this.initLanguage(this." + targets[i].Key + ")");
            }
            list.Add("    this.canUpdate = false;");
            list.Add("    this.layer = UI.UILayerBottom;");
            list.Add("    }");
            list.Add("    private initLanguage(ui: UI.StaleButton | UI.TextBlock) {");
            list.Add("        let call = UI.UIBehavior.getBehavior(\"lan\");");
            list.Add("        if (call && ui) {");
            list.Add("            call(ui);");
            list.Add("        }");
            list.Add("    }");
            list.Add("}");

            list.Add("const assetGuid = '" + ui.json.AssetGuid + "'");
            list.Add("export class WorldUI_" + ui.uiName + " {");
            list.Add("    public readonly ui:Gameplay.UIWidget = undefined;");
            // The canvas is excluded, but its name still prefixes every key, e.g.
            // "Root$Panel$Title". This differs from the field names in the first class.
            var allChild = ui.RootCanvas.GetDeepItems((obj) => { return obj != ui.RootCanvas; });
            for (int i = 0; i < allChild.Count; i++)
            {
                var item = allChild[i];
                list.Add("    public readonly " + item.Key + ": " + item.Value.SimpleType + " = undefined;");
            }
            list.Add("    public constructor() {");
            list.Add("        this.ui = Core.GameObject.spawn({guid:'UIWidget',replicates:false});");
            list.Add("        this.ui.widgetSpace = Gameplay.WidgetSpaceMode.OverheadUI;");
            list.Add("        this.ui.setUIbyGUID(assetGuid);");
            list.Add("        this.ui.pivot = new Type.Vector2(0.5, 0.5);");
            list.Add("        const targetUI = this.ui.getTargetUIWidget();");
            for (int i = 0; i < allChild.Count; i++)
            {
                var item = allChild[i];
                list.Add("        this." + item.Key + "=targetUI.findChildByPath('" + item.Value.FindPath + "') as " + item.Value.SimpleType + ";");
            }
            list.Add("    }");
            list.Add("}");

            return list;
        }
        #endregion 转化UI

        public static void WriteTsScript(UITemp ui)
        {
            // For example, innerDirPath "UI\\Sub\\" and uiName "Main" write
            // JavaScripts\UIAutoFile\UI\Sub\Main_Generate.ts under the project folder, replacing
            // any earlier file there.
            string innerPath = Path.Combine(GlobalVars.openDirPath, "JavaScripts", "UIAutoFile", ui.innerDirPath);
            Directory.CreateDirectory(innerPath);
            string writerPath = Path.Combine(innerPath, ui.uiName + "_Generate.ts");
            File.WriteAllLines(writerPath, ConvertTempUIToTS(ui));
        }
    }
}
