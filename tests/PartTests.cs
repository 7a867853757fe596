/*
 * Unit tests for the helpers of 本地静态网站图片调整. They cover the thumbnail list, image scaling and JPG
 * output, string and file-size extensions, data binding, the XML resource index, histograms and
 * similarity, file-format detection and the selection event. Each test builds its input in memory
 * or in a fresh temporary folder made by NewFolder, then checks the results directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;
using 本地静态网站图片调整;

public class PartTests
{
    static string NewFolder()
    {
        // Center only supplies a new path, so the directory is created here before tests write
        // into it.
        string folder = Center.获取临时文件路径();
        Directory.CreateDirectory(folder);
        return folder;
    }

    static Bitmap Filled(int w, int h, Color c)
    {
        var bmp = new Bitmap(w, h);
        using (var g = Graphics.FromImage(bmp)) { g.Clear(c); }
        return bmp;
    }

    [Fact]
    public void Thumbnail_list_shows_supported_files_in_name_order_and_maps_thumbnails()
    {
        string folder = NewFolder();
        // Three images with mixed-case extensions, plus two files the list must leave out: d.txt
        // has an unlisted extension and "png" has none at all.
        Filled(8, 4, Color.Red).Save(Path.Combine(folder, "b.png"), ImageFormat.Png);
        Filled(8, 4, Color.Green).Save(Path.Combine(folder, "a.gif"), ImageFormat.Gif);
        Filled(8, 4, Color.Blue).Save(Path.Combine(folder, "c.JPG"), ImageFormat.Jpeg);
        File.WriteAllText(Path.Combine(folder, "d.txt"), "x");
        File.WriteAllText(Path.Combine(folder, "png"), "x");
        var form = new 文件列表支持基类
        {
            IconSize = 16,
            支持扩展名列表 = new List<string> { "jpg", "png", "gif" },
            生成预览图 = p => Image.FromFile(p),
        };
        var list = new ListView();
        var images = new ImageList();

        form.刷新显示(folder, list, images);
        // Items come in case-insensitive name order, each pointing at the image index of its own
        // thumbnail.
        Assert.Equal(new[] { "a.gif", "b.png", "c.JPG" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        Assert.Equal(new[] { 0, 1, 2 }, list.Items.Cast<ListViewItem>().Select(i => i.ImageIndex));
        Assert.Equal(3, images.Images.Count);
        Assert.True(list.Enabled);
        // The preview map is keyed by full source path. The png's preview is saved as .jpg while
        // the gif keeps .gif, and the asserts that follow check the encoded format, not just the
        // name.
        string gif = Center.临时文件映射字典[Path.Combine(folder, "a.gif")];
        string jpg = Center.临时文件映射字典[Path.Combine(folder, "b.png")];
        Assert.EndsWith(".gif", gif);
        Assert.EndsWith(".jpg", jpg);
        Assert.Equal(ImageFormat.Jpeg.Guid, Image.FromFile(jpg).RawFormat.Guid);
        Assert.Equal(ImageFormat.Gif.Guid, Image.FromFile(gif).RawFormat.Guid);

        // With the extra predicate, the file that matches it, b.png, goes after the rest, and the
        // others keep name order.
        form.刷新显示(folder, list, images, f => f.EndsWith("png"));
        Assert.Equal(new[] { "a.gif", "c.JPG", "b.png" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
    }

    [Fact]
    public void Scale_size_follows_each_mode()
    {
        // 保持长宽比 fits inside the box: 400x300 into 200x200 scales by 0.5 and gives 200x150.
        Assert.Equal(new Size(200, 150), ImageEdit.计算缩放尺寸(缩放方式.保持长宽比, 400, 300, 200, 200));
        // With 留白, a 100x50 image smaller than the box stays 100x50 and is not enlarged.
        Assert.Equal(new Size(100, 50), ImageEdit.计算缩放尺寸(缩放方式.保持长宽比并留白, 100, 50, 200, 200));
        Assert.Equal(new Size(50, 80), ImageEdit.计算缩放尺寸(缩放方式.强制拉伸, 400, 300, 50, 80));
        // 强制裁剪 covers the box: 400x300 scaled by 200/300 gives 266.67x200, and the width is cut to
        // 266.
        Assert.Equal(new Size(266, 200), ImageEdit.计算缩放尺寸(缩放方式.强制裁剪, 400, 300, 200, 200));
        // A zero target leaves the source size unchanged.
        Assert.Equal(new Size(400, 300), ImageEdit.计算缩放尺寸(缩放方式.强制拉伸, 400, 300, 0, 0));
        // 1000x1 scaled by 0.01 would be 10x0.01; the expected height is 1, not 0.
        Assert.Equal(new Size(10, 1), ImageEdit.计算缩放尺寸(缩放方式.保持长宽比, 1000, 1, 10, 10));
    }

    [Fact]
    public void Padding_and_cropping_give_the_requested_size_and_JPG_is_written()
    {
        var source = Filled(400, 300, Color.Red);
        // 留白 and 裁剪 return the full 200x200 canvas, while 保持长宽比 returns only the scaled 200x150.
        Assert.Equal(new Size(200, 200), source.缩放图像(200, 200, 缩放方式.保持长宽比并留白).Size);
        Assert.Equal(new Size(200, 200), source.缩放图像(200, 200, 缩放方式.强制裁剪).Size);
        Assert.Equal(new Size(200, 150), source.缩放图像(200, 200, 缩放方式.保持长宽比).Size);
        // A zero width keeps the source width of 400 while the requested height of 150 is used.
        Assert.Equal(new Size(400, 150), source.缩放图像(0, 150, 缩放方式.保持长宽比并留白).Size);
        string path = Path.Combine(NewFolder(), "out.png");
        // The path ends in .png, but the check below expects the file to be encoded as JPEG.
        source.保存为JPG文件(path, 75L);
        Assert.Equal(ImageFormat.Jpeg.Guid, Image.FromFile(path).RawFormat.Guid);
    }

    [Fact]
    public void String_and_file_helpers()
    {
        // Regex metacharacters get a backslash, so the result matches the original text literally.
        string escaped = "a.b*(c)".进行正则表达式转义();
        Assert.Equal(@"a\.b\*\(c\)", escaped);
        Assert.Matches("^" + escaped + "$", "a.b*(c)");
        Assert.Equal("ababab", "ab".重复(3));
        Assert.Equal("", "ab".重复(0));
        string file = Path.Combine(NewFolder(), "f");
        File.WriteAllBytes(file, new byte[2048]);
        var info = file.AsPathString();
        // 2048 bytes is 2 in KB, 2048/1024/1024 in MB and 2048 in bytes; "KB" and "mb" both work,
        // so the unit name is not case-sensitive.
        Assert.Equal(2d, info.获取文件尺寸("KB"));
        Assert.Equal(2048d / 1024 / 1024, info.获取文件尺寸("mb"));
        Assert.Equal(2048d, info.获取文件尺寸("byte"));
    }

    public class Item { public string Name { get; set; } }

    [Fact]
    public void Binding_and_enum_data_source_select_the_given_value()
    {
        var form = new Form();
        var box = new TextBox();
        var combo = new ComboBox();
        form.Controls.Add(box);
        form.Controls.Add(combo);
        form.Show();
        box.数据绑定("Text", new Item { Name = "first" }, "Name");
        // Binding the same property a second time replaces the first binding instead of adding
        // one, so the box shows "second" and only one binding remains.
        box.数据绑定("Text", new Item { Name = "second" }, "Name");
        Assert.Equal("second", box.Text);
        Assert.Single(box.DataBindings.Cast<Binding>());
        // Fills the combo with every 缩放方式 value, four in all, and selects the one passed in.
        combo.数据源设定(缩放方式.强制裁剪);
        Assert.Equal(4, combo.Items.Count);
        Assert.Equal(缩放方式.强制裁剪, combo.SelectedItem);
        form.Close();
    }

    [Fact]
    public void Resource_index_saved_as_XML_reads_back()
    {
        var index = new ResourcesFileIndex { Homepage = "index.html" };
        index.ResourcesFileList.Add(new ResourcesFile());
        string path = Path.Combine(NewFolder(), "index.xml");
        // A round trip through XmlSerializer keeps the homepage and the single list entry.
        Expand.序列化对象为XML文件(index, path);
        using (var stream = File.OpenRead(path))
        {
            var back = (ResourcesFileIndex)new XmlSerializer(typeof(ResourcesFileIndex)).Deserialize(stream);
            Assert.Equal("index.html", back.Homepage);
            Assert.Single(back.ResourcesFileList);
        }
    }

    [Fact]
    public void Histogram_counts_every_pixel_and_similarity_compares_images()
    {
        var red = Filled(10, 3, Color.Red);
        int[] histogram = red.计算直方图();
        Assert.Equal(30, histogram.Sum());
        // A solid 10x3 bitmap puts all 30 pixels in one bin, 85 for this red.
        Assert.Equal(30, histogram[85]);
        // Identical images give exactly 1, and a red image against a blue one gives less.
        Assert.Equal(1f, red.计算相似度(Filled(10, 3, Color.Red)));
        Assert.True(red.计算相似度(Filled(10, 3, Color.Blue)) < 1f);
    }

    [Fact]
    public void File_format_follows_the_extension_in_any_case()
    {
        // Extensions match in any case, a folder in the path makes no difference, and unknown
        // extensions give 其他.
        Assert.Equal(Center.文件格式.静态网页, Center.检验文件格式("a.HTM"));
        Assert.Equal(Center.文件格式.附属, Center.检验文件格式("a.js"));
        Assert.Equal(Center.文件格式.图像, Center.检验文件格式(@"c:\x\a.JPEG"));
        Assert.Equal(Center.文件格式.Flash动画, Center.检验文件格式("a.swf"));
        Assert.Equal(Center.文件格式.其他, Center.检验文件格式("a.txt"));
    }

    [Fact]
    public void Selected_state_event_sees_the_new_value_before_it_is_stored()
    {
        var item = new TableListItemBase { 序号 = 7 };
        var seen = new List<Tuple<int, bool, bool>>();
        // The handler records the item number, the new state and the stored 已选定 as it stands
        // during the event.
        item.列表项选定状态改变事件 += (序号, 触发项, 新的选定状态) => seen.Add(Tuple.Create(序号, 新的选定状态, 触发项.已选定));
        item.已选定 = true;
        // The stored value is still false while the event runs, so the event fires before the new
        // value is kept.
        Assert.Equal(new[] { Tuple.Create(7, true, false) }, seen);
        Assert.True(item.已选定);
    }
}
