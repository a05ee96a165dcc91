/*
 * Turns one parsed .ui tree into a UIItem hierarchy and works out the layout's name and its folder
 * relative to the picked project folder. The constructor first derives uiName and innerDirPath
 * from json.path. initCanvas then finds the canvas node and creates the root item. buildChildrenUI
 * then attaches the element subtrees, and it needs both fields that initCanvas sets. An element
 * node is recognised by a key that starts with "MW" and contains "_".
 */
using System.Collections.Generic;
using System.Linq;

namespace ExportUI
{
    internal class UITemp
    {
        public readonly JsonTempObject json;

        public readonly string uiName;
        public readonly string innerDirPath;
        public UIItem RootCanvas => _rootCanvas;
        private JsonTempObject _rootJson;
        private UIItem _rootCanvas;

        public UITemp(JsonTempObject _json)
        {
            json = _json;
            // json.path must start with openDirPath; e.g. "D:\\P\\UI\\Sub\\Main.ui" gives
            // innerDirPath "UI\\Sub\\" and uiName "Main".
            // Mono's "/" separators become "\\", so the rest splits as on Windows.
            string innerPath = json.path.Remove(0, GlobalVars.openDirPath.Length).Replace('/', '\\');
            if (innerPath.StartsWith("\\"))
            {
                innerPath = innerPath.Substring(1);
            }
            var pathArr = innerPath.Split(new char[] { '\\' });
            innerDirPath = "";
            for (int i = 0; i < pathArr.Length - 1; i++)
            {
                innerDirPath += pathArr[i] + "\\";
            }
            uiName = pathArr.Last().Split('.')[0];
            initCanvas();
            buildChildrenUI();
        }

        /// <summary>
        /// Takes the first entry of the root object, then its first key containing "MW" and "_" as
        /// the canvas node. Unlike isElementKey, this test uses Contains. If no key matches,
        /// _rootJson stays null and the next loop throws, which Main prints. The root item is named
        /// from a key containing "Name", and if several keys match, the last one wins.
        /// </summary>
        private UIItem initCanvas()
        {
            string canvasName = null;
            string canvasType = "Canvas";
            var rootJson = json.objValues.First().Value;
            foreach (var item in rootJson.objValues)
            {
                if (item.Key.Contains("MW") && item.Key.Contains("_"))
                {
                    _rootJson = item.Value;
                    break;
                }
            }
            foreach (var item in _rootJson.objValues)
            {
                if (item.Key.Contains("Name"))
                {
                    canvasName = item.Value.value;
                    _rootCanvas = new UIItem(canvasName, canvasType, 0, null);
                }
            }
            return _rootCanvas;
        }

        private void buildChildrenUI()
        {
            // Each element entry directly under the canvas node becomes a level-1 child of the
            // root item, in dictionary order.
            foreach (var item in _rootJson.objValues)
            {
                if (isElementKey(item.Key))
                {
                    var uIItem = ConvertJsonToUI(item.Value, 1, _rootCanvas);
                    _rootCanvas.children.Add(uIItem);
                }
            }
        }

        /// <summary>
        /// The item's type is the node's JSON key, e.g. "MWTextBlock_2", which UIItem trims to
        /// "TextBlock". The name comes from a key starting with "Name", and entries with element
        /// keys recurse one level deeper. _json must be an object node, because objValues is read
        /// without a null check.
        /// </summary>
        private UIItem ConvertJsonToUI(JsonTempObject _json, int lv, UIItem parent)
        {
            string type = _json.name;
            string name = null;
            var children = new List<JsonTempObject>();
            foreach (var item in _json.objValues)
            {
                if (item.Key.StartsWith("Name"))
                {
                    name = item.Value.value;
                }
                else if (isElementKey(item.Key))
                {
                    children.Add(item.Value);
                }
            }
            var ret = new UIItem(name, type, lv, parent);
            if (children.Count > 0)
                for (int i = 0; i < children.Count; i++)
                {
                    ret.children.Add(ConvertJsonToUI(children[i], lv + 1, ret));
                }
            return ret;
        }

        private bool isElementKey(string key)
        {
            return key.StartsWith("MW") && key.Contains("_");
        }
    }


}
