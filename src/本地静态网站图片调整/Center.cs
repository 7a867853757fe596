/*
 * Holds static helpers for file lists and previews: file-name ordering, new temporary paths, and
 * sorting files into kinds by extension. The dictionary of saved previews is static, so its
 * entries last for the life of the process and every caller sees the same ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace 本地静态网站图片调整
{
    /// <summary>
    /// 文件列表与抓图共用的文件顺序、临时文件和文件格式
    /// </summary>
    public static class Center
    {
        /// <summary>
        /// 文件格式，按扩展名区分
        /// </summary>
        public enum 文件格式
        {
            静态网页,
            附属,
            图像,
            Flash动画,
            其他,
        }

        /// <summary>
        /// 源文件到其已保存预览图的映射
        /// </summary>
        public static Dictionary<string, string> 临时文件映射字典 = new Dictionary<string, string>();

        /// <summary>
        /// 按文件名排序文件列表
        /// </summary>
        public static IEnumerable<string> 排序文件列表(IEnumerable<string> 文件列表)
        {
            // Compares only the file name, ignoring folder and case, so c:\z\a.gif sorts before
            // c:\a\B.png. OrderBy is stable, so equal names keep their input order, and the query
            // runs only when it is enumerated.
            return 文件列表.OrderBy(f => Path.GetFileName(f), StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 返回系统临时目录中尚无文件的新路径，不含扩展名
        /// </summary>
        public static string 获取临时文件路径()
        {
            // A GUID in N format is 32 hex digits with no hyphens, so the name is unique without
            // checking the disk. Callers create a folder at the path or add an extension to it.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        /// <summary>
        /// 按扩展名（不分大小写）检验文件格式
        /// </summary>
        public static 文件格式 检验文件格式(string 文件路径)
        {
            // GetExtension keeps the dot, and ToLower makes the match case-insensitive, so
            // "a.JPEG" becomes ".jpeg" and gives 图像. A name with no extension, such as "png",
            // falls to the default case.
            switch (Path.GetExtension(文件路径).ToLower())
            {
                case ".htm":
                case ".html":
                    return 文件格式.静态网页;
                case ".css":
                case ".js":
                    return 文件格式.附属;
                case ".gif":
                case ".jpg":
                case ".jpeg":
                case ".bmp":
                case ".png":
                    return 文件格式.图像;
                case ".swf":
                    return 文件格式.Flash动画;
                default:
                    return 文件格式.其他;
            }
        }
    }
}
