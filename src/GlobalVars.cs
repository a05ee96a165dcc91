/*
 * Holds the state shared across one export run: the folder picked at startup, the parsed UI file
 * trees that Main collects, and a type-name table that UIItem reads and adds to.
 */
using System.Collections.Generic;

namespace ExportUI
{
    internal static class GlobalVars
    {
        public static List<JsonTempObject> JsonTempObjects => _JsonTempObjects;

        /// <summary>
        /// Maps editor element type names to the TypeScript class used in generated code. UIItem
        /// maps any type it has not seen to itself, so the table grows while a run is in progress.
        /// </summary>
        public static readonly Dictionary<string, string> uiType = new Dictionary<string, string>()
        {
            {"Canvas","UI.Canvas"},
            {"Image","UI.Image"},
            {"TextBlock","UI.TextBlock"},
            {"ProgressBar","UI.ProgressBar"},
            {"ScrollBox","UI.ScrollBox"},
            {"Button","UI.StaleButton"},
            {"GameButton","UI.Button"},
            {"InputBox","UI.InputBox"},
            {"VirtualJoystickPanelDesigner","UI.VirtualJoystickPanel"},
            {"TouchPadDesigner","UI.TouchPad"},
            {"UIMask","UI.MaskButton"},
        };

    

        /// <summary>
        /// Main sets this from the folder dialog. UITemp strips it from file paths, and TSTemplate
        /// writes its output beneath it.
        /// </summary>
        public static string openDirPath = null;

        private static List<JsonTempObject> _JsonTempObjects = new List<JsonTempObject>();
    }
}
