/*
 * Resizes, pads, crops and saves System.Drawing images as JPEG through extension methods, and
 * declares delegate types used elsewhere in the program. The mode-based 缩放图像 first asks 计算缩放尺寸 for
 * the scaled size. It then either stretches the whole image into a bitmap of that size or centers
 * it on a canvas of the requested size. For 强制裁剪 it then cuts a centered window of the requested
 * size out of the oversized result. Every drawing method returns a new Bitmap that the caller
 * owns, and intermediate bitmaps are disposed inside. 保存为JPG文件 finds the codec by format GUID and
 * passes the quality as an encoder parameter.
 */
using System;
using System.Text;
using System.Drawing;

namespace 本地静态网站图片调整
{
    /// <summary>
    /// 缩放图像时可以选择的模式
    /// </summary>
    public enum 缩放方式
    {
        /// <summary>
        /// 保持原始长宽比，若指定的尺寸超过原始大小，则用原始尺寸
        /// </summary>
        保持长宽比 = 0,
        /// <summary>
        /// 按指定的尺寸进行拉伸
        /// </summary>
        强制拉伸 = 1,
        /// <summary>
        /// 保持长宽比例来剪裁图像以适应指定尺寸
        /// </summary>
        强制裁剪 = 2,
        /// <summary>
        /// 保持长宽比缩小但不放大，结果留白
        /// </summary>
        保持长宽比并留白 = 3,
    }

    /// <summary>
    /// 提供对图像进行像素编辑的功能
    /// </summary>
    public static class ImageEdit
    {
        /// <summary>
        /// 委托的回调方法，根据实际处理状态决定是否停止委托
        /// </summary>
        /// <returns></returns>
        public static bool 回调()
        { return false; }

        /// <summary>
        /// 将指定的图像保存为JPG格式的图像文件
        /// </summary>
        /// <param name="图像">要保存为JPG格式文件的图像对象</param>
        /// <param name="保存文件路径">要保存到的文件的路径，含文件名</param>
        /// <param name="图像质量">图像压缩比，影响图像质量，100表示不压缩，压缩比越高图像质量越低</param>
        public static void 保存为JPG文件(this Image 图像, string 保存文件路径,long 图像质量)
        {

            // Only one encoder parameter is sent, the quality, which the JPEG encoder reads on a 0
            // to 100 scale; lower values compress harder.
            System.Drawing.Imaging.EncoderParameters 编码参数 = new System.Drawing.Imaging.EncoderParameters(1);
            编码参数.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 图像质量);
            // The bytes are written with the codec GetEncoder returns, so the file's format
            // follows that codec and not the extension in 保存文件路径.
            图像.Save(保存文件路径, GetEncoder(System.Drawing.Imaging.ImageFormat.Jpeg), 编码参数);
        }
        /// <summary>
        /// 获取对应指定格式的编码器的信息
        /// </summary>
        /// <param name="format">基本填一些图片格式的静态属性，例如：ImageFormat.Jpeg</param>
        /// <returns>对应指定格式的编码器的信息</returns>
        private static System.Drawing.Imaging.ImageCodecInfo GetEncoder(System.Drawing.Imaging.ImageFormat format)
        {
            // Scans the installed codecs and returns the first whose FormatID equals the format's
            // Guid; if none matches, the loop ends and null is returned.
            System.Drawing.Imaging.ImageCodecInfo[] codecs=System.Drawing.Imaging.ImageCodecInfo.GetImageDecoders();
            foreach(System.Drawing.Imaging.ImageCodecInfo codec in codecs)
            {
                if(codec.FormatID==format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }


        /// <summary>
        /// 缩放图像
        /// </summary>
        /// <param name="指定宽度">缩放后的宽度，若为0则尽量不改变宽度，受其他设置影响</param>
        /// <param name="指定高度">缩放后的高度，若为0则尽量不改变高度，受其他设置影响</param>
        /// <param name="缩放方式">缩放图像时可以选择的模式</param>
        /// <returns></returns>
        public static Image 缩放图像(this Image 图像, int 指定宽度, int 指定高度, 缩放方式 缩放方式)
        {
            // Uses the highest-quality bicubic interpolation, smoothing and compositing as
            // defaults, so callers that only give a size and mode get the best available
            // resampling.
            return 缩放图像(图像, 指定宽度, 指定高度, 缩放方式, System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic, System.Drawing.Drawing2D.SmoothingMode.HighQuality, System.Drawing.Drawing2D.CompositingQuality.HighQuality);
        }

        /// <summary>
        /// Computes the target size with 计算缩放尺寸, then draws in one of two ways: padded mode centers
        /// the image on a canvas of the requested size, and every other mode stretches the whole
        /// source into the computed size. Crop mode adds a final centered crop.
        /// </summary>
        public static Image 缩放图像(this Image 图像, int 指定宽度, int 指定高度, 缩放方式 缩放方式, System.Drawing.Drawing2D.InterpolationMode 插值算法, System.Drawing.Drawing2D.SmoothingMode 平滑模式, System.Drawing.Drawing2D.CompositingQuality 合成质量)
        {
            Size 缩放尺寸 = 计算缩放尺寸(缩放方式, 图像.Width, 图像.Height, 指定宽度, 指定高度);
            Image image = null;
            if (缩放方式 == 缩放方式.保持长宽比并留白)
            {
                // The padded mode draws the scaled image onto a canvas of the requested size, not
                // of the scaled size; a zero request keeps the original width or height.
                image = 缩放图像并留白(图像, new Size(指定宽度 == 0 ? 图像.Width : 指定宽度, 指定高度 == 0 ? 图像.Height : 指定高度), 缩放尺寸, 插值算法, 平滑模式, 合成质量);
            }
            else
            {
                image = 缩放图像(图像, 缩放尺寸, 插值算法, 平滑模式, 合成质量);
            }

            // In crop mode the computed size covers the request on both axes. For example, 800x600
            // requested at 400x400 scales to 533x400, and the crop starts at (533/2-400/2,
            // 400/2-400/2) = (66, 0).
            if (缩放方式 == 缩放方式.强制裁剪)
            {
                int 裁剪宽度 = 指定宽度 == 0 ? 图像.Width : 指定宽度;
                int 裁剪高度 = 指定高度 == 0 ? 图像.Height : 指定高度;
                // The oversized intermediate is disposed once the crop has produced its own new
                // bitmap, and image is reassigned to that crop.
                using (Image 缩放结果 = image)
                {
                    image = 剪裁图像(缩放结果, new Point(缩放结果.Width / 2 - 裁剪宽度 / 2, 缩放结果.Height / 2 - 裁剪高度 / 2), new Size(裁剪宽度, 裁剪高度));
                }
            }
            return image;
        }
        /// <summary>
        /// Stretches the entire source rectangle onto a new bitmap of exactly 缩放尺寸, so the aspect
        /// ratio is whatever 缩放尺寸 implies. The Graphics is released before the bitmap is handed to
        /// the caller.
        /// </summary>
        public static Image 缩放图像(this Image 图像, Size 缩放尺寸, System.Drawing.Drawing2D.InterpolationMode 插值算法, System.Drawing.Drawing2D.SmoothingMode 平滑模式, System.Drawing.Drawing2D.CompositingQuality 合成质量)
        {
            Bitmap bmp = new Bitmap(缩放尺寸.Width, 缩放尺寸.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.InterpolationMode = 插值算法;
            g.SmoothingMode = 平滑模式;
            g.CompositingQuality = 合成质量;
            g.DrawImage(图像, new Rectangle(0, 0, 缩放尺寸.Width, 缩放尺寸.Height), new Rectangle(0, 0, 图像.Width, 图像.Height), GraphicsUnit.Pixel);
            g.Dispose();
            return bmp;
        }
        public static Image 缩放图像并留白(this Image 图像, Size 图像尺寸, Size 缩放尺寸, System.Drawing.Drawing2D.InterpolationMode 插值算法, System.Drawing.Drawing2D.SmoothingMode 平滑模式, System.Drawing.Drawing2D.CompositingQuality 合成质量)
        {
            // The canvas has the requested size, and only the centered scaled image is drawn on
            // it, so the margins keep the new bitmap's initial pixels.
            Bitmap bmp = new Bitmap(图像尺寸.Width, 图像尺寸.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.InterpolationMode = 插值算法;
            g.SmoothingMode = 平滑模式;
            g.CompositingQuality = 合成质量;
            using (Image 缩放结果 = 缩放图像(图像, 缩放尺寸, 插值算法, 平滑模式, 合成质量))
            {
                // The scaled image is drawn unscaled at the canvas center. For example, 400x300 on
                // a 400x400 canvas lands at (0, 200-150) = (0, 50), leaving 50-pixel bands above
                // and below.
                g.DrawImage(缩放结果, new Rectangle(图像尺寸.Width / 2 - 缩放尺寸.Width / 2, 图像尺寸.Height / 2 - 缩放尺寸.Height / 2, 缩放尺寸.Width, 缩放尺寸.Height), new Rectangle(0, 0, 缩放尺寸.Width, 缩放尺寸.Height), GraphicsUnit.Pixel);
            }
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// Copies a region of 剪裁尺寸 starting at 起始坐标 into a new bitmap of that size, with no
        /// resampling.
        /// </summary>
        public static Image 剪裁图像(this Image 图像, Point 起始坐标, Size 剪裁尺寸)
        {
            Bitmap bmp = new Bitmap(剪裁尺寸.Width, 剪裁尺寸.Height);
            Graphics g = Graphics.FromImage(bmp);
            // Source and destination rectangles have the same size, so pixels map 1:1; any part of
            // the source rectangle outside the image stays blank in the result.
            g.DrawImage(图像, new Rectangle(0, 0, 剪裁尺寸.Width, 剪裁尺寸.Height), new Rectangle(起始坐标.X, 起始坐标.Y, 剪裁尺寸.Width, 剪裁尺寸.Height), GraphicsUnit.Pixel);
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// 计算图像缩放后的尺寸，不会将长或宽变为0
        /// 传入的指定宽度和高度都为0时，返回的尺寸等于原始尺寸
        /// 当保持长宽比并留白和保持长宽比时只缩小不放大
        /// 当强制裁剪时缩放后的尺寸在两个方向上都覆盖指定尺寸
        /// 当强制拉伸时，直接使用指定的尺寸
        /// </summary>
        /// <param name="缩放方式"></param>
        /// <param name="原始宽度"></param>
        /// <param name="原始高度"></param>
        /// <param name="指定宽度"></param>
        /// <param name="指定高度"></param>
        /// <returns></returns>
        public static Size 计算缩放尺寸(缩放方式 缩放方式, int 原始宽度, int 原始高度, int 指定宽度, int 指定高度)
        {
            //如果未指定宽度或高度则视为原始值
            int 图像宽度 = 原始宽度;
            int 图像高度 = 原始高度;
            // A zero request on an axis falls back to the original length there, so with both zero
            // every mode returns the original size.
            int 目标宽度 = 指定宽度 == 0 ? 图像宽度 : 指定宽度;
            int 目标高度 = 指定高度 == 0 ? 图像高度 : 指定高度;
            switch (缩放方式)
            {
                case 缩放方式.保持长宽比:
                case 缩放方式.保持长宽比并留白:
                    // Aspect modes only shrink. An image already within the target on both axes,
                    // such as 300x200 into 400x400, keeps its size, and nothing is enlarged.
                    if (图像宽度 > 目标宽度 || 图像高度 > 目标高度)
                    {
                        // The smaller ratio wins so both sides fit. For 800x600 into 400x400 the
                        // ratios are 0.5 and 0.667, giving 400 by (int)(0.5*600) = 300; the int
                        // cast truncates.
                        if ((1.0 * 目标宽度 / 图像宽度) < (1.0 * 目标高度 / 图像高度))
                        {
                            图像高度 = (int)(1.0 * 目标宽度 / 图像宽度 * 图像高度);
                            图像宽度 = 目标宽度;
                        }
                        else
                        {
                            图像宽度 = (int)(1.0 * 目标高度 / 图像高度 * 图像宽度);
                            图像高度 = 目标高度;
                        }
                    }
                    break;
                case 缩放方式.强制拉伸:
                    图像宽度 = 目标宽度;
                    图像高度 = 目标高度;
                    break;
                case 缩放方式.强制裁剪:
                    // The larger ratio wins so both sides cover the target. For 800x600 into
                    // 400x400 the 0.667 height ratio gives (int)(400/600*800) = 533 by 400, which
                    // the caller then crops. Unlike the aspect modes this also enlarges small
                    // images.
                    if ((1.0 * 目标宽度 / 图像宽度) > (1.0 * 目标高度 / 图像高度))
                    {
                        图像高度 = (int)(1.0 * 目标宽度 / 图像宽度 * 图像高度);
                        图像宽度 = 目标宽度;
                    }
                    else
                    {
                        图像宽度 = (int)(1.0 * 目标高度 / 图像高度 * 图像宽度);
                        图像高度 = 目标高度;
                    }
                    break;
            }
            // Truncation can reach zero on thin images, for example 1000x1 scaled to width 100
            // gives height (int)0.1 = 0. Clamping to 1 keeps the Bitmap constructors from getting
            // a zero dimension, which they reject.
            if (图像宽度 < 1)
            { 图像宽度 = 1; }
            if (图像高度 < 1)
            { 图像高度 = 1; }
            return new Size(图像宽度, 图像高度);
        }
    }

    /// <summary>
    /// 用于HTML格式文件信息展示控件的委托
    /// </summary>
    /// <param name="文件信息"></param>
    /// <returns></returns>
    public delegate HtmlInfo 创建Html文件信息显示控件(System.IO.FileInfo 文件信息);
    /// <summary>
    /// 处理新的文件序号
    /// </summary>
    /// <param name="当前序号"></param>
    /// <param name="文件信息"></param>
    /// <returns></returns>
    public delegate int 改变项目序号(int 当前序号, System.IO.FileInfo 文件信息);
    /// <summary>
    /// 处理选定文件事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="文件"></param>
    public delegate void 文件选定代理(object sender, System.IO.FileInfo 文件, int 序号);
    /// <summary>
    /// 处理预览文件代理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="文件"></param>
    public delegate void 文件预览代理(object sender, System.IO.FileInfo 文件, int 序号);
    /// <summary>
    /// 处理用户选定Html文件列表项事件
    /// </summary>
    /// <param name="选定项"></param>
    public delegate void 选定Html文件项(System.IO.FileInfo 选定项);
    /// <summary>
    /// 处理选定项事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="文件信息"></param>
    public delegate void 选定项代理(object sender, System.IO.FileInfo 文件信息);

    /// <summary>
    /// 处理用户选择列表项的事件
    /// </summary>
    /// <param name="序号"></param>
    /// <param name="触发项"></param>
    public delegate void 列表项选取(int 序号, TableListItemBase 触发项);
    /// <summary>
    /// 处理列表项选定状态改变事件
    /// </summary>
    /// <param name="序号"></param>
    /// <param name="选定状态"></param>
    public delegate void 列表项选定状态改变(int 序号, TableListItemBase 触发项, bool 新的选定状态);

    /// <summary>
    /// 调用生成文件信息来自定义显示内容
    /// </summary>
    /// <param name="源文件信息"></param>
    /// <returns></returns>
    public delegate string 生成文件信息(System.IO.FileInfo 源文件信息);
    /// <summary>
    /// 生成预览图委托
    /// </summary>
    /// <param name="源文件路径"></param>
    /// <returns></returns>
    public delegate Image 生成预览图(string 源文件路径);
    /// <summary>
    /// 获取转向的目标B
    /// </summary>
    /// <param name="当前目标"></param>
    /// <returns></returns>
    public delegate System.IO.FileInfo 获取转向目标(System.IO.FileInfo 当前目标);
    /// <summary>
    /// 调整目标A中未选定目标B的文件
    /// </summary>
    /// <param name="源文件A路径"></param>
    /// <param name="源文件B路径"></param>
    /// <param name="缩放方式"></param>
    /// <returns></returns>
    public delegate string 调整文件(string 源文件A路径, string 源文件B路径, 缩放方式? 缩放方式);

    /// <summary>
    /// 保存目录路径配置
    /// </summary>
    /// <param name="路径"></param>
    public delegate void 保存目录路径配置(string 路径);
    /// <summary>
    /// 保存目录A的路径配置
    /// </summary>
    public delegate void 保存A目录路径配置(string 路径);
    /// <summary>
    /// 保存目录B的路径配置
    /// </summary>
    public delegate void 保存B目录路径配置(string 路径);


}
