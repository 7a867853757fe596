/*
 * Drives the bblOpZZDown download window end to end against a small HTTP server on the loopback
 * address, then checks its status labels and the files written to a temporary folder. Serve
 * answers requests from an in-memory map of paths to bytes. Download shows the form and pumps the
 * message loop until the link label's text changes. The tests then read back the rewritten pages
 * and the saved resources. A last test checks the Form_Show fade in and fade out, and tests in the
 * assembly run one at a time.
 */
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
    /// <summary>
    /// Port 0 lets the system pick an unused port. The listener is stopped at once, so a later
    /// connection to that port finds nothing listening.
    /// </summary>
    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    /// <summary>
    /// Keeps the UI message loop running, checking every 10 ms, until done returns true or the time
    /// runs out. Callers assert afterwards, so a timeout shows up as a failed assertion.
    /// </summary>
    static void PumpUntil(Func<bool> done, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Searches only the form's direct children; an unknown name gives an empty array, and indexing
    /// it throws IndexOutOfRangeException.
    /// </summary>
    static Control Find(Form f, string name) { return f.Controls.Find(name, false)[0]; }

    // Shows the progress window for url and folder and waits until the work ends.
    static bblOpZZDown Download(string url, string folder)
    {
        var frm = new bblOpZZDown { purl = url, pfoldername = folder };
        // Handles are made before Show: else Mono's LinkLabel may throw in Show when the work ends at once.
        IntPtr handle = frm.Handle;
        foreach (Control c in frm.Controls) handle = c.Handle;
        frm.Show();
        // Waits up to 60 seconds for the link label to leave 停止处理, the text these tests treat as
        // work still running. The form is returned open so callers can read its labels.
        PumpUntil(() => Find(frm, "linkLabel1").Text != "停止处理", 60);
        return frm;
    }

    /// <summary>
    /// The same bytes are served for every image path, and the saved files are compared with them
    /// byte for byte.
    /// </summary>
    static readonly byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

    // Serves site over HTTP/1.0 on 127.0.0.1 at the returned address, one request at a time, until stopped.
    static TcpListener Serve(Dictionary<string, byte[]> site, out string url)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The port is read back from the listener, because port 0 only asks the system to choose
        // one.
        url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
        // A background thread, so an accept that is still blocked does not keep the test process
        // alive.
        new Thread(() =>
        {
            // Stopping the listener makes the blocked accept throw, and the empty catch turns that
            // into the normal end of the thread.
            try
            {
                while (true)
                {
                    // Disposing the client after one reply closes the connection, which under
                    // HTTP/1.0 marks the end of the body.
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        // Takes the path from the request line, so "GET /a.png HTTP/1.0" gives
                        // "/a.png".
                        string path = reader.ReadLine().Split(' ')[1];
                        while (reader.ReadLine() != "") { }
                        byte[] body;
                        // A known path gets 200 with its Content-Length. Any other path gets a
                        // 404, and no body is written because TryGetValue leaves body null.
                        byte[] head = Encoding.ASCII.GetBytes(site.TryGetValue(path, out body)
                            ? "HTTP/1.0 200 OK\r\nContent-Length: " + body.Length + "\r\n\r\n" : "HTTP/1.0 404 Not Found\r\n\r\n");
                        stream.Write(head, 0, head.Length);
                        if (body != null) stream.Write(body, 0, body.Length);
                    }
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return listener;
    }

    [Fact]
    public void Download_saves_start_page_resources_and_linked_pages()
    {
        // Multibyte text long enough to cross the 1024-byte reads, in the code page the page is read with.
        string text = Encoding.Default.GetString(Encoding.Default.GetBytes(new string('中', 700)));
        // The start page links a stylesheet, a script, the same image twice and two pages, one of
        // them twice. The linked pages use a relative img/ path.
        var site = new Dictionary<string, byte[]>
        {
            ["/"] = Encoding.Default.GetBytes("<html><head><link rel=\"stylesheet\" href=\"style.css\"><script src=\"app.js\"></script></head>"
                + "<body><img src=\"a.png\"><img src=\"a.png\">" + text + "<a href=\"one.html\">1</a><a href=\"two.html\">two.html</a><a href=\"two.html\">2</a></body></html>"),
            ["/one.html"] = Encoding.UTF8.GetBytes("<html><body><img src=\"img/a.png\">one</body></html>"),
            ["/two.html"] = Encoding.UTF8.GetBytes("<html><body><img src=\"img/a.png\">two</body></html>"),
            ["/style.css"] = Encoding.UTF8.GetBytes("body{}"),
            ["/app.js"] = Encoding.UTF8.GetBytes("var x;"),
            ["/a.png"] = png,
            ["/img/a.png"] = png,
        };
        string url;
        var listener = Serve(site, out url);
        string folder = Center.获取临时文件路径();
        // A longer file left in the folder must not leave its tail behind.
        Directory.CreateDirectory(Path.Combine(folder, "images"));
        File.WriteAllBytes(Path.Combine(folder, "images", "a.png"), new byte[500]);
        try
        {
            var frm = Download(url, folder);
            Assert.Equal("全部处理完成！", Find(frm, "labTitle").Text);
            Assert.Equal("单击这里完成处理", Find(frm, "linkLabel1").Text);
            frm.Close();

            // The saved start page is expected in gb2312, so it is read back in that encoding.
            string index = File.ReadAllText(Path.Combine(folder, "index.html"), Encoding.GetEncoding("gb2312"));
            Assert.Contains("<link rel=\"stylesheet\" href=\"css/style.css\">", index);
            // Links are expected to be rewritten by kind: images/, css/ and js/, with linked pages
            // under pages/ and .html added, so one.html becomes pages/one.html.html.
            Assert.Contains("<img src=\"images/a.png\"><img src=\"images/a.png\">" + text + "<a href=\"pages/one.html.html\">1</a>", index);
            Assert.Contains("<a href=\"pages/two.html.html\">two.html</a><a href=\"pages/two.html.html\">2</a>", index);
            Assert.Contains("<script src=\"js/app.js\">", index);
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
            // The finally block stops the server thread and removes the whole folder tree even
            // when an assertion fails.
            listener.Stop();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void Download_of_an_address_without_scheme_resolves_resources_against_it()
    {
        string url;
        var listener = Serve(new Dictionary<string, byte[]>
        {
            ["/"] = Encoding.UTF8.GetBytes("<html><body><img src=\"a.png\"></body></html>"),
            ["/a.png"] = png,
        }, out url);
        string folder = Center.获取临时文件路径();
        Directory.CreateDirectory(folder);
        try
        {
            var frm = Download(url.Substring("http://".Length), folder);
            Assert.Equal("全部处理完成！", Find(frm, "labTitle").Text);
            frm.Close();
            Assert.Equal(png, File.ReadAllBytes(Path.Combine(folder, "images", "a.png")));
        }
        finally
        {
            listener.Stop();
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void Download_of_an_unreachable_address_reports_the_failure()
    {
        // Uses the shared temp folder itself and deletes nothing afterwards.
        string folder = Path.GetTempPath();
        // Nothing listens on the freed port, so the connection is refused and the link text is
        // expected to read 结束 rather than 完成.
        var frm = Download("http://127.0.0.1:" + FreePort() + "/", folder);
        Assert.StartsWith("下载网页操作失败！错误是：", Find(frm, "labTitle").Text);
        Assert.Equal("单击这里结束处理", Find(frm, "linkLabel1").Text);
        frm.Close();

        // An https address is asked of its own host: the connection is made, then fails here.
        var tcp = new TcpListener(IPAddress.Loopback, 0);
        tcp.Start();
        bool connected = false;
        // Accepts one connection and closes it at once, recording that the request reached this
        // port.
        tcp.BeginAcceptSocket(ar => { connected = true; tcp.EndAcceptSocket(ar).Close(); }, null);
        frm = Download("https://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/", folder);
        tcp.Stop();
        Assert.StartsWith("下载网页操作失败！错误是：", Find(frm, "labTitle").Text);
        Assert.True(connected);
        frm.Close();
    }

    [Fact]
    public void Form_Show_fades_in_to_full_opacity_and_fades_out_to_close()
    {
        var form = new Form();
        new Form_Show().Get_Show(form);
        // Polls the message loop for up to 10 seconds for the opacity to reach 1, then asks
        // Get_Close to dispose the form.
        PumpUntil(() => form.Opacity == 1, 10);
        Assert.Equal(1, form.Opacity);
        new Form_Show().Get_Close(form);
        PumpUntil(() => form.IsDisposed, 10);
        Assert.True(form.IsDisposed);
    }
}
