/*
 * Converts a Newtonsoft JSON token into a tree of named nodes, each with its depth and a link to
 * its parent. Each node is given exactly one of three contents: a scalar string, a keyed map of
 * child nodes, or an ordered list of child nodes. ConvertJson recurses and gives each child its
 * parent's level plus one. Array items are named by their index and object members by their key.
 * ToString prints the tree with two spaces of indent per level, which Main uses for console
 * inspection. Main sets path and AssetGuid on the root only after conversion.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Text;

namespace ExportUI
{
    internal class JsonTempObject
    {
        /// <summary>
        /// Stays empty unless Main finds a sibling .meta file with a "Guid" entry. TSTemplate
        /// writes this value into the generated assetGuid constant.
        /// </summary>
        public string AssetGuid = "";

        public readonly int level = 0;
        public readonly JsonTempObject parent;

        public string path;

        public string value;
        public Dictionary<string, JsonTempObject> objValues;
        public List<JsonTempObject> arrValues;
        public readonly string name;

        private JsonTempObject(string _name, JsonTempObject _parent, int _level)
        {
            name = _name;
            parent = _parent;
            level = _level;
        }

        /// <summary>
        /// For example, [5,7] under "arr" gives a node whose arrValues are named "0" and "1", both
        /// at level lv+1 and holding "5" and "7". Null and other scalar tokens take the default
        /// branch and are stored as text.
        /// </summary>
        public static JsonTempObject ConvertJson(JToken tk, string name, JsonTempObject parent = null, int lv = 0)
        {
            var ret = new JsonTempObject(name, parent, lv);
            switch (tk.Type)
            {
                case JTokenType.Array:
                    var arrObj = tk.ToObject<JArray>();
                    ret.arrValues = new List<JsonTempObject>();
                    var index = 0;
                    foreach (var child in arrObj)
                    {
                        ret.arrValues.Add(ConvertJson(child, index.ToString(), ret, ret.level + 1));
                        index++;
                    }
                    break;
                case JTokenType.Object:
                    var objObj = tk.ToObject<JObject>();
                    ret.objValues = new Dictionary<string, JsonTempObject>();
                    foreach (var child in objObj)
                    {
                        // Each child node takes its key as its name, so UITemp can read an
                        // element's type from _json.name as well as from the dictionary key.
                        ret.objValues[child.Key] = ConvertJson(child.Value, child.Key, ret, ret.level + 1);
                    }
                    break;
                default:
                    ret.value = tk.ToString();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Each node's line gets its own level's indent, and its parent adds its own indent in
        /// front, so nested lines carry both.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            var lvStr = "";
            for (int i = 0; i < level; i++)
            {
                lvStr += "  ";
            }
            sb.Append(name).Append(":");
            if (value != null)
            {
                sb.Append(value);
            }
            if (objValues != null)
            {
                sb.Append("\n").Append(lvStr).Append("{");
                var enumerator = objValues.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    sb.Append("\n");
                    sb.Append(lvStr).Append(enumerator.Current.Value.ToString());
                }
                sb.Append("\n").Append(lvStr).Append("}");
            }
            if (arrValues != null)
            {
                sb.Append("\n").Append(lvStr).Append("[");
                for (int i = 0; i < arrValues.Count; i++)
                {
                    sb.Append("\n");
                    sb.Append(lvStr).Append(arrValues[i].ToString());
                }
                sb.Append("\n").Append(lvStr).Append("]");
            }
            return sb.ToString();
        }
    }
}
