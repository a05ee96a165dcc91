/*
 * File system helpers for Main. One shows a folder picker on its own single-threaded apartment
 * thread, and the other searches a folder tree recursively for files with a given extension.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace ExportUI
{
    internal static class ReadFile
    {
        /// <summary>
        /// 打开获取文件夹
        /// </summary>
        public static string GetOpenDirPath(string defpath, string title = "打开文件夹")
        {
            string path = null;

            Thread dialogThread = new Thread(() =>
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.SelectedPath = defpath;
                dialog.Description = title;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    path = dialog.SelectedPath;
                }
            });
            // FolderBrowserDialog needs an STA thread. The caller loops until that thread stops,
            // so path holds the chosen folder, or stays null if the dialog is cancelled.
            dialogThread.SetApartmentState(ApartmentState.STA);
            dialogThread.Start();
            while (dialogThread.ThreadState != ThreadState.Stopped)
            {
            }
            return path;
        }

        /// <summary>
        /// 读取指定文件夹的文件
        /// </summary>
        public static List<FileInfo> GetAllFiles(string path, string tyName)
        {
            List<FileInfo> result = new List<FileInfo>();
            if (path == null)
            {
                return result;
            }
            DirectoryInfo dir = new DirectoryInfo(path);
            FileInfo[] files = dir.GetFiles("*." + tyName);
            if (files != null && files.Length > 0)
            {
                result.AddRange(files);
            }
            DirectoryInfo[] dirs = dir.GetDirectories();
            if (dirs != null && dirs.Length > 0)
            {
                for (int i = 0; i < dirs.Length; i++)
                {
                    string dirPath = dirs[i].FullName;
                    var fileList = GetAllFiles(dirPath, tyName);
                    if (fileList.Count > 0)
                    {
                        result.AddRange(fileList);
                    }
                }
            }
            return result;
        }
    }
}
