/*
 * Base form that fills a given ListView and ImageList with thumbnails of the files in one
 * directory whose extensions are in 支持扩展名列表. For each file it copies the original to a temporary
 * path, passes that copy to the 生成预览图 delegate, saves the preview to a second temporary path, and
 * records the original-to-preview mapping in Center.临时文件映射字典. It then adds a scaled icon and a
 * list item that share the same index. 支持扩展名列表 and 生成预览图 must be set before either 刷新显示 overload
 * runs.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace 本地静态网站图片调整
{
    public class 文件列表支持基类 : Form    //这个必须支持Design
    {
        int _IconSize;
        List<string> _支持扩展名列表;
        生成预览图 _生成预览图;

        /// <summary>
        /// 刷新当前列表显示的目录内容
        /// </summary>
        /// <param name="目录路径"></param>
        public void 刷新显示(string 目录路径, ListView 列表, ImageList 图像列表)
        {
            // An empty path returns before anything is cleared, so the list keeps what it already
            // shows.
            if (string.IsNullOrEmpty(目录路径)) { return; }
            // The list stays disabled while DoEvents runs below, so the user cannot act on it
            // while it is half filled.
            列表.Enabled = false;
            列表.Items.Clear();
            图像列表.Images.Clear();
            int i = 0;  //控制刷新的数量
            string 临时位置;
            Image 缩略图;
            bool 是GIF;
            // Extensions are lowercased and lose their leading dot before they are compared, so
            // list entries must look like "jpg". For example, "A.JPG" matches and a file with no
            // extension is skipped.
            foreach (var item in Center.排序文件列表(
                Directory.GetFiles(目录路径)
                .Where(f => 支持扩展名列表.Any(d => !string.IsNullOrEmpty(Path.GetExtension(f)) && Path.GetExtension(f).ToLower().Substring(1) == d))
                )) //只有支持的文件才会显示出来
            {
                if (i % 5 == 0) { Application.DoEvents(); } //防止界面假死（不过你这样蛋疼的做法，界面刷新会非常缓慢的）
                临时位置 = Center.获取临时文件路径() + Path.GetExtension(item);
                // The two-argument copy throws if the destination already exists, so each
                // temporary path needs to be unused.
                File.Copy(item, 临时位置);
                缩略图 = 生成预览图(临时位置);
                是GIF = 临时位置.AsPathString().Extension.ToLower().EndsWith("gif");
                // GIF previews stay GIF, and every other type is saved as .jpg at quality 75.
                临时位置 = Center.获取临时文件路径() + (是GIF ? ".gif" : ".jpg");
                if (是GIF)
                {
                    缩略图.Save(临时位置, ImageFormat.Gif);
                }
                else
                {
                    缩略图.保存为JPG文件(临时位置, 75L);
                }
                // The key is the full source path, so a later refresh overwrites the earlier
                // entry.
                Center.临时文件映射字典[item] = 临时位置; //保存好位置映射
                图像列表.Images.Add(缩略图.缩放图像(IconSize, IconSize, 缩放方式.保持长宽比并留白, InterpolationMode.Low, SmoothingMode.HighSpeed, CompositingQuality.HighSpeed));
                // The ImageList keeps the scaled copy, so the full-size preview can be released
                // here.
                缩略图.Dispose();
                // i++ happens after the call, so item 0 uses image 0, which was added just above.
                列表.Items.Add(Path.GetFileName(item), i++);
            }
            列表.Enabled = true;
        }

        /// <summary>
        /// 刷新当前列表显示的目录内容
        /// </summary>
        /// <typeparam name="T">排序方式的返回类型</typeparam>
        /// <param name="目录路径"></param>
        /// <param name="排序方式"></param>
        public void 刷新显示<T>(string 目录路径, ListView 列表, ImageList 图像列表, Func<string, T> 排序方式)
        {
            if (string.IsNullOrEmpty(目录路径)) { return; }
            列表.Enabled = false;
            列表.Items.Clear();
            图像列表.Images.Clear();
            int i = 0;  //控制刷新的数量
            string 临时位置;
            Image 缩略图;
            bool 是GIF;
            // OrderBy is stable and runs after Center.排序文件列表, so the 排序方式 key decides the final
            // order, and ties keep the earlier order.
            foreach (var item in Center.排序文件列表(Directory.GetFiles(目录路径)
                .Where(f => 支持扩展名列表.Any(d => !string.IsNullOrEmpty(Path.GetExtension(f)) && Path.GetExtension(f).ToLower().Substring(1) == d))
                ).OrderBy(排序方式)) //只有支持的文件才会显示出来
            {
                if (i % 5 == 0) { Application.DoEvents(); } //防止界面假死（不过你这样蛋疼的做法，界面刷新会非常缓慢的）
                临时位置 = Center.获取临时文件路径() + Path.GetExtension(item);
                File.Copy(item, 临时位置);
                缩略图 = 生成预览图(临时位置);
                是GIF = 临时位置.AsPathString().Extension.ToLower().EndsWith("gif");
                临时位置 = Center.获取临时文件路径() + (是GIF ? ".gif" : ".jpg");
                if (是GIF)
                {
                    缩略图.Save(临时位置, ImageFormat.Gif);
                }
                else
                {
                    缩略图.保存为JPG文件(临时位置, 75L);
                }
                Center.临时文件映射字典[item] = 临时位置; //保存好位置映射
                图像列表.Images.Add(缩略图.缩放图像(IconSize, IconSize, 缩放方式.保持长宽比并留白, InterpolationMode.Low, SmoothingMode.HighSpeed, CompositingQuality.HighSpeed));
                缩略图.Dispose();
                列表.Items.Add(Path.GetFileName(item), i++);
            }
            列表.Enabled = true;
        }

        /// <summary>
        /// IconSize is the width and height of each icon; thumbnails are fitted inside it with
        /// their aspect ratio kept and blank padding added.
        /// </summary>
        public int IconSize { get => _IconSize; set => _IconSize = value; }
        public List<string> 支持扩展名列表 { get => _支持扩展名列表; set => _支持扩展名列表 = value; }
        public 生成预览图 生成预览图 { get => _生成预览图; set => _生成预览图 = value; }
    }
}
