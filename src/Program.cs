/*
 * This is a console entry point. It asks for a project folder, remembers the choice in
 * readpath.txt beside the executable, and parses every .ui file under that folder's UI subfolder
 * into a JsonTempObject tree. It then turns each tree into a UITemp and writes one TypeScript file
 * per tree. Every file is parsed before any generation starts. GlobalVars.openDirPath must be set
 * first because UITemp and TSTemplate both read it. A failure in one file is printed in red, and
 * the run moves on to the next file.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Windows.Forms;

namespace ExportUI
{
    class Program
    {
        static void Main(string[] args)
        {
            string readPathFile = Application.StartupPath + "\\readpath.txt";
          
            // On the first run the file is seeded with the executable's folder, so the dialog has
            // a folder to open at.
            if (!File.Exists(readPathFile))
            {
                File.WriteAllText(readPathFile, Application.StartupPath);
            }
            GlobalVars.openDirPath = File.ReadAllText(readPathFile);
            GlobalVars.openDirPath = ReadFile.GetOpenDirPath(GlobalVars.openDirPath, "获取UI文件路径");
            // A cancelled dialog returns null and ends the run, leaving readpath.txt as it was.
            if (GlobalVars.openDirPath == null)
            {
                return;
            }
            // The choice is saved before scanning, so the next run's dialog opens at this folder.
            File.WriteAllText(readPathFile, GlobalVars.openDirPath);
            string uiPath = Path.Combine(GlobalVars.openDirPath, "UI");
            ToolUtils.Log("UI文件路径：", uiPath);
            var uiFiles = ReadFile.GetAllFiles(uiPath, "ui");
            for (int i = 0; i < uiFiles.Count; i++)
            {
                var filePath = uiFiles[i].FullName;
                var metaPath = filePath + ".meta";
                try
                {
                    JObject obj = JObject.Parse(File.ReadAllText(filePath));
                    JsonTempObject tmp = JsonTempObject.ConvertJson(obj, "Root");
                    tmp.path = filePath;
                    GlobalVars.JsonTempObjects.Add(tmp);
                    // The meta file's root must be an object with a "Guid" key, or the indexer
                    // throws and the catch prints the message. Because tmp was already added, that
                    // layout is still generated, with an empty AssetGuid.
                    if (File.Exists(metaPath))
                    {
                        JObject metaObj = JObject.Parse(File.ReadAllText(metaPath));
                        var metaTmp = JsonTempObject.ConvertJson(metaObj, "Root");
                        tmp.AssetGuid = metaTmp.objValues["Guid"].value;
                    }
                }
                catch (Exception ex)
                {
                    ToolUtils.LogColorLine(ex.Message, ConsoleColor.Red);
                }
            }
            GlobalVars.JsonTempObjects.ForEach((obj) =>
            {
                try
                {
                    UITemp uiTemp = new UITemp(obj);
                    ToolUtils.LogColorLine(uiTemp.uiName, ConsoleColor.Green);
                    Console.WriteLine(uiTemp.RootCanvas);
                    ToolUtils.Log("开始写入");
                    TSTemplate.WriteTsScript(uiTemp);
                }
                catch (Exception ex)
                {
                    ToolUtils.LogColorLine(ex.Message, ConsoleColor.Red);
                }
            }
            );
            ToolUtils.Log("UI文件自动生成完毕");
            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
