/*
 * One node of a UI layout tree built by UITemp, plus the text generators that TSTemplate uses. A
 * node's generated identifier is its ancestors' names, from the top-level child down, joined with
 * "$", e.g. Panel$Title. ToTsScript, BuildPrivateVariableInit and GetDeepItems all build names
 * this way, so the field declarations, init methods and lookups line up. FindPath gives the
 * "/"-joined path starting at the root canvas. SimpleType resolves the TypeScript class through
 * GlobalVars.uiType.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ExportUI
{
    internal class UIItem
    {
        public readonly string name;
        public readonly List<UIItem> children;
        public readonly string type;
        private int lv = 0;

        private UIItem parent = null;

        public UIItem(string name, string type, int lv, UIItem parent)
        {
            this.name = name;
            this.children = new List<UIItem>();
            // For example, "MWButton_3" becomes "MWButton" after the split and then "Button" once
            // every "MW" is removed.
            this.type = type.Split('_')[0].Replace("MW", "");
            this.lv = lv;
            // An unknown type is added mapped to itself, so SimpleType then returns the bare name,
            // e.g. "Slider" rather than "UI.Slider".
            if (!GlobalVars.uiType.ContainsKey(this.type))
            {
                GlobalVars.uiType.Add(this.type, this.type);
            }
            this.parent = parent;
        }
        public override string ToString()
        {
            var lvStr = "";
            for (int i = 0; i < lv; i++)
            {
                lvStr += "  ";
            }
            var sb = new StringBuilder();
            sb.Append(lvStr).Append("<name:" + name + ",type:" + type + ">");
            if (children.Count > 0)
            {
                sb.Append("\n").Append(lvStr).Append("{");
                for (int i = 0; i < children.Count; i++)
                {
                    sb.Append("\n").Append(lvStr).Append(children[i].ToString());
                }
                sb.Append("\n").Append(lvStr).Append("}");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Emits a UIMarkPath decorator and a field for this node, then recurses with "private" for
        /// every descendant. For example, Panel with a child Title gives "protected Panel: ..."
        /// followed by "private Panel$Title: ...". The field type comes from GetChildrenDeepType,
        /// so a parent's type also lists its children.
        /// </summary>
        public string ToTsScript(string flag = "protected", string pName = "")
        {
            string markStr = "   @UI.UIMarkPath('" + FindPath + "')";
            string deepType = GetChildrenDeepType();
            string myName = (pName.Length > 0 ? (pName + "$") : "") + this.name;
            var selfDefine = "   " + flag + " " + myName + ": " + deepType + " = undefined;";
            if (children.Count <= 0)
            {

                return markStr + "\n" + selfDefine;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(markStr + "\n" + selfDefine);
                for (int i = 0; i < children.Count; i++)
                {
                    var child = children[i];
                    sb.Append("\n").Append(child.ToTsScript("private", myName));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Produces one init_ entry for each descendant, depth-first, but none for this node. For
        /// example, top-level Panel with child Title and grandchild Label yields init_Panel$Title
        /// with this.Panel.Title = this.Panel$Title. It then yields init_Panel$Title$Label with
        /// this.Panel.Title.Label = this.Panel$Title$Label.
        /// </summary>
        public List<KeyValuePair<string, string>> BuildPrivateVariableInit(string pName, string pPath = null)
        {
            var ret = new List<KeyValuePair<string, string>>();
            string _pName = pName.Length > 0 ? (pName + "$") : "";
            // The dotted path is joined from the names themselves; at the top level it is pName.
            pPath = pPath ?? pName;
            string _pPath = pPath.Length > 0 ? (pPath + ".") : "";
            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                var fieldName = new StringBuilder();
                fieldName.Append(_pName).Append(child.name ?? "");
                var childValue = new StringBuilder();
                childValue.Append("    private init_").Append($"{fieldName}() ").Append("{").Append($"this.{_pPath}{child.name} = this.{fieldName}").Append("}");
                ret.Add(new KeyValuePair<string, string>("init_" + fieldName.ToString(), childValue.ToString()));
                var childList = child.BuildPrivateVariableInit(fieldName.ToString(), _pPath + child.name);
                if (childList.Count > 0)
                {
                    ret.AddRange(childList);
                }
            }
            return ret;
        }


        /// <summary>
        /// Tests this node first and then its descendants in order. pName carries the ancestor
        /// prefix, so each key is the $-joined name.
        /// </summary>
        public List<KeyValuePair<string, UIItem>> GetDeepItems(Func<UIItem, bool> condition, string pName = "")
        {
            string _curName = (pName.Length > 0 ? (pName + "$") : "") + name;
            var ret = new List<KeyValuePair<string, UIItem>>();
            if (condition(this))
            {
                ret.Add(new KeyValuePair<string, UIItem>(_curName, this));
            }
            if (children.Count > 0)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    var child = children[i];
                    ret.AddRange(child.GetDeepItems(condition, _curName));
                }

            }

            return ret;
        }
        /// <summary>
        /// Walks parent links up to the root, whose parent is null, so the root canvas name comes
        /// first, e.g. "Root/Panel/Title".
        /// </summary>
        public string FindPath
        {
            get
            {
                string path = this.name;
                var item = this.parent;
                while (item != null)
                {
                    path = item.name + "/" + path;
                    item = item.parent;
                }
                return path;
            }
        }

        public string SimpleType
        {
            get
            {
                string tyName;
                if (!GlobalVars.uiType.TryGetValue(type, out tyName))
                {
                    tyName = "UI." + type;
                }
                return tyName;
            }
        }

        /// <summary>
        /// A leaf returns just SimpleType. Otherwise the result appends an intersection with an
        /// object type that lists each child's name and that child's own deep type. This is
        /// indented by two spaces plus two more per level, roughly "UI.Canvas &amp; { Title:
        /// UI.TextBlock, }".
        /// </summary>
        public string GetChildrenDeepType()
        {
            if (children.Count <= 0)
            {
                return SimpleType;
            }
            else
            {
                var preStr = "  ";
                for (int i = 0; i < lv; i++)
                {
                    preStr += "  ";
                }
                var sb = new StringBuilder();
                sb.Append("\n").Append(preStr).Append("&").Append("{");
                for (int i = 0; i < children.Count; i++)
                {
                    var child = children[i];
                    sb.Append(preStr).Append("\t\n" + child.name + ":" + child.GetChildrenDeepType() + ",");
                }
                sb.Append("\n").Append(preStr).Append("}");
                return SimpleType + sb.ToString();
            }
        }
    }
}
