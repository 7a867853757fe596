using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Common;
using dalvador.bllForm.kelong;
using 本地静态网站图片调整;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DownloaderTests
{
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    static void PumpUntil(Func<bool> done, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    static Control Find(Form f, string name) { return f.Controls.Find(name, false)[0]; }

    // Shows the progress window for url and folder and waits until the work ends.
    static bblOpZZDown Download(string url, string folder)
    {
        var frm = new bblOpZZDown { purl = url, pfildname = folder };
        frm.Show();
        PumpUntil(() => Find(frm, "linkLabel1").Text != "停止处理", 60);
        return frm;
    }

    [Fact]
    public void Download_saves_start_page_resources_and_linked_pages()
    {
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
        var site = new Dictionary<string, byte[]>
        {
            ["/"] = Encoding.UTF8.GetBytes("<html><head><link rel=\"stylesheet\" href=\"style.css\"><script src=\"app.js\"></script></head>"
                + "<body><img src=\"img/a.png\"><a href=\"one.html\">1</a><a href=\"two.html\">2</a></body></html>"),
            ["/one.html"] = Encoding.UTF8.GetBytes("<html><body><img src=\"img/a.png\">one</body></html>"),
            ["/two.html"] = Encoding.UTF8.GetBytes("<html><body><img src=\"img/a.png\">two</body></html>"),
            ["/style.css"] = Encoding.UTF8.GetBytes("body{}"),
            ["/app.js"] = Encoding.UTF8.GetBytes("var x;"),
            ["/img/a.png"] = png,
        };
        string url = "http://127.0.0.1:" + FreePort() + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    var ctx = listener.GetContext();
                    byte[] body;
                    if (site.TryGetValue(ctx.Request.Url.AbsolutePath, out body))
                    {
                        ctx.Response.ContentLength64 = body.Length;
                        ctx.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else ctx.Response.StatusCode = 404;
                    ctx.Response.Close();
                }
                catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        string folder = Center.获取临时文件路径();
        Directory.CreateDirectory(folder);
        try
        {
            var frm = Download(url, folder);
            Assert.Equal("全部处理完成！", Find(frm, "labTitle").Text);
            Assert.Equal("单击这里完成处理", Find(frm, "linkLabel1").Text);
            frm.Close();

            string index = File.ReadAllText(Path.Combine(folder, "index.html"), Encoding.GetEncoding("gb2312"));
            Assert.Contains("<img src=\"images/a.png\">", index);
            Assert.Contains("<script src=\"js/app.js\">", index);
            Assert.Contains("<a href=\"pages/one.html.html\">", index);
            Assert.Contains("<a href=\"pages/two.html.html\">", index);
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(folder, "images", "a.png")));
            Assert.Equal("body{}", File.ReadAllText(Path.Combine(folder, "css", "style.css")));
            Assert.True(File.Exists(Path.Combine(folder, "js", "app.js")));
            foreach (string page in new[] { "one", "two" })
            {
                string html = File.ReadAllText(Path.Combine(folder, "pages", page + ".html.html"));
                string images = "http___127.0.0.1_" + new Uri(url).Port + "_" + page + ".html_images";
                Assert.Contains("<img src=\"" + images + "/a.png\">" + page, html);
                Assert.Equal(png, File.ReadAllBytes(Path.Combine(folder, "pages", images, "a.png")));
            }
        }
        finally
        {
            listener.Close();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void Download_of_an_unreachable_address_reports_the_failure()
    {
        string folder = Path.GetTempPath();
        var frm = Download("http://127.0.0.1:" + FreePort() + "/", folder);
        Assert.StartsWith("下载网页操作失败！错误是：", Find(frm, "labTitle").Text);
        Assert.Equal("单击这里结束处理", Find(frm, "linkLabel1").Text);
        frm.Close();
    }

    [Fact]
    public void Form_Show_fades_in_to_full_opacity_and_fades_out_to_close()
    {
        var form = new Form();
        new Form_Show().Get_Show(form);
        PumpUntil(() => form.Opacity == 1, 10);
        Assert.Equal(1, form.Opacity);
        new Form_Show().Get_Close(form);
        PumpUntil(() => form.IsDisposed, 10);
        Assert.True(form.IsDisposed);
    }
}
