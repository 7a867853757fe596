/*
 * Opens a window that shows the jpg, png and gif files of the folder named by the first argument
 * as 64-pixel thumbnails.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using 本地静态网站图片调整;

// Shows the folder named on the command line as thumbnails.
class 缩略图窗口 : 文件列表支持基类
{
    [STAThread]
    static void Main(string[] args)
    {
        Application.Run(new 缩略图窗口(args[0]));
    }

    缩略图窗口(string 目录路径)
    {
        var 图像列表 = new ImageList { ImageSize = new Size(64, 64) };
        var 列表 = new ListView { Dock = DockStyle.Fill, LargeImageList = 图像列表 };
        Controls.Add(列表);
        Text = 目录路径;
        IconSize = 64;
        支持扩展名列表 = new List<string> { "jpg", "png", "gif" };
        生成预览图 = Image.FromFile;
        // The list is filled only when the window is first shown, after IconSize, the extension
        // list and the preview loader have been set.
        Shown += (o, e) => 刷新显示(目录路径, 列表, 图像列表);
    }
}
