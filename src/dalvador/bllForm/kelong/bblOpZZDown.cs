/*
 * Saves a web page and the resources it links to into a local folder on a background thread, while
 * this small topmost form shows progress. Load starts downHtmlUrl, which downloads the start page
 * and passes the img, css and js tag patterns to downMatchedResources. That method rewrites each
 * tag's address to a local path and fetches the file through downFileUrl. Each page link is then
 * fetched by the string overload of downHtmlUrl, which treats that page the same way under a pages
 * folder. The worker changes controls only through Invoke and the small setter methods. purl and
 * pfoldername are shared state: relative addresses are resolved against purl, and every file path
 * is built under pfoldername.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace dalvador.bllForm.kelong
{
    public partial class bblOpZZDown : Form
    {
        /// <summary>
        /// purl is the start address and pfoldername the save folder; both must be set before the
        /// form is shown, because Load starts the worker that reads them.
        /// </summary>
        public string purl;
        public string pfoldername;
        /// <summary>
        /// Worker running downHtmlUrl; it is kept in a field so the link label can abort it.
        /// </summary>
        Thread thread;
        /// <summary>
        /// SetTitle is used for every setter that takes a string: the title, the second label and
        /// the link text.
        /// </summary>
        public delegate void SetTitle(string t);
        public delegate string GetTitle();
        public delegate void SetListBox(string v);
        public delegate void SetprogressBar(bool b);  
        public delegate void ClearListBox();

        public bblOpZZDown()
        {
            InitializeComponent();
        }

        private void bblOpZZDown_Load(object sender, EventArgs e)
        {
            // The worker is started in Load, not the constructor, so the form already has a handle
            // when the worker first calls Invoke. As a background thread it does not keep the
            // process alive.
            thread = new Thread(new ThreadStart(downHtmlUrl)); //下载网页方法   
            thread.IsBackground = true;
            thread.Start();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The worker changes this text when it finishes or fails. So a click asks for
            // confirmation only while processing is running; after that, a click just closes the
            // form.
            if (linkLabel1.Text.Trim() == "停止处理")
            {
                if (MessageBox.Show("确认中断？", "中途中断进程将会导致首页不能下载", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    thread.Abort();
                    this.Close();
                }
            }
            else
            {
                thread.Abort();
                this.Close();
            }
        }


        private void setTitle(string t) { labTitle.Text = t; }
        private string getTitle() { return labTitle.Text; }
        /// <summary>
        /// Selecting the newest item keeps the list scrolled to the resource being fetched.
        /// </summary>
        private void setListBox(string v)
        {
            listBox1.Items.Add(v);
            listBox1.SelectedIndex = listBox1.Items.Count - 1;
        }
        private void setButtonText(string t) { linkLabel1.Text = t; }
        private void setprogressBar(bool b) { progressBar1.Visible = b; }
        private void clearListBox() { listBox1.Items.Clear(); }
        private void setTitle2(string t) { labtj2.Text = t; }
         
        /// <summary>  
        /// 功能:下载网页  
        /// </summary>  
        public void downHtmlUrl()
        {
            string URL = purl; //被下载的网页   
            // The start page is always saved as index.html directly in the chosen folder.
            string savepath = this.pfoldername + "\\index.html";//保存网页   
            // The completed address becomes purl, against which relative links are resolved.
            if (URL.IndexOf("://") == -1) { URL = "http://" + URL; purl = URL; }
            // Every control change goes through Invoke because this runs on the worker thread, and
            // Invoke waits until the UI thread has applied it.
            this.Invoke(new SetTitle(setTitle), "正在连接目标地址……");
            //下载网页方法   
            Stream streamResponse = null;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(URL);
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();

                this.Invoke(new SetTitle(setTitle), "准备读取数据：");  
                streamResponse = webresponse.GetResponseStream(); //返回读取的主体内容   
                
                long readLength = webresponse.ContentLength; //读取的主体长度   
                int bytesSize = 1024;//每次读取的字节长度   
                byte[] byteArray = new byte[bytesSize + 1];//设置数据接受   
                // One decoder for the whole page keeps a character split between chunks whole.
                Decoder decoder = Encoding.Default.GetDecoder();
                char[] charArray = new char[Encoding.Default.GetMaxCharCount(bytesSize)];
                int bytesRead = 0;//初始化读取字节   
                string strBuild = "";
                //注意read方法会接受数据   
                int num = 0;
                // Read can return fewer than 1024 bytes; the loop ends when it returns 0.
                while ((bytesRead = streamResponse.Read(byteArray, 0, bytesSize)) > 0)
                {
                    // Decoded with the system default code page; only bytesRead bytes of the
                    // buffer are used.
                    strBuild += new string(charArray, 0, decoder.GetChars(byteArray, 0, bytesRead, charArray, 0));
                    //每次实际获取的流的大小  
                    num += bytesRead;
                    // Percent of ContentLength read so far: with 3000 bytes expected and 2048
                    // read, 2048/3000 is rounded to 68%.
                    double percent = (double)num / readLength;
                    percent = Math.Round(percent * 100);

                    this.Invoke(new SetTitle(setTitle), "正在下载数据：" + percent.ToString() + "%");
                }

                this.Invoke(new SetTitle(setTitle), "下载网页成功！正在处理图片资源：");

                #region 获取图片链接
                string regex = @"<img(?<Attributes1>[\s\S]*?)src=(""{1}|'{1}|)(?<picture>[^\[^>]*?(\.gif|\.jpg|\.jpeg|\.bmp|\.png))(""{1}|'{1}|)(?<Attributes2>[\s\S]*?)>";
                // Resources go into fixed folders beside index.html. Through ref, strBuild is
                // replaced with the rewritten text.
                downMatchedResources(regex, ref strBuild, "images");
                #endregion

                #region css
                regex = @"<link(?<Attributes1>[\s\S]*?)href=(""{1}|'{1}|)(?<picture>[^\[^>]*?(\.css))(""{1}|'{1}|)(?<Attributes2>[\s\S]*?)>";
                this.Invoke(new SetTitle(setTitle), "图片处理完成！正在处理css资源：");
                downMatchedResources(regex, ref strBuild, "css"); 
                #endregion

                #region js
                regex = @"<script(?<Attributes1>[\s\S]*?)src=(""{1}|'{1}|)(?<picture>[^\[^>]*?(\.js))(""{1}|'{1}|)(?<Attributes2>[\s\S]*?)>";
                this.Invoke(new SetTitle(setTitle), "css处理完成！正在处理js资源：");
                downMatchedResources(regex, ref strBuild, "js");  
                #endregion

                #region 分析首页链接，进行下载
                // Only the href of an <a> tag is a page link; <link> hrefs are left alone.
                regex = @"(?<=<a\s[^>]*)href=[\""\']((http://|\.\/|\/)?\w+(\.\w+)*(\/\w+(\.\w+)?)*(\/|\?\w*=\w*(&\w*=\w*)*)?)[\""\']";
                Regex r = new Regex(regex);
                // The matches are taken from strBuild as it is now. Rewriting strBuild below
                // builds new strings and does not change these matches, which is why match
                // positions are used only relative to mch.Value.
                MatchCollection links = r.Matches(strBuild);
                int count = links.Count;
                num = 0;
                IEnumerator ei = links.GetEnumerator();
                // With no links, count is 0 and the loop body, which divides by count, never runs.
                while (ei.MoveNext() && ei.Current != null)
                {
                    Match mch = (Match)ei.Current;
                    // Fetches and saves the linked page. Failures during its download are
                    // swallowed there, so the link is rewritten whether or not the page was saved.
                    // A link that appears twice is fetched twice.
                    downHtmlUrl(mch.Groups[1].Value);//匹配网页   
                    // Uses the same save name as the overload, so the rewritten link points at the
                    // file it wrote. Example: "/news/a.shtml" becomes "pages/_news_a.shtml.html".
                    // The whole href="…" is replaced, so other text and rewritten links are left alone.
                    int offset = mch.Groups[1].Index - mch.Index;
                    strBuild = strBuild.Replace(mch.Value, mch.Value.Remove(offset, mch.Groups[1].Length).Insert(offset, "pages/" + getUrlSaveName(mch.Groups[1].Value) + ".html"));
                    num++;
                    double percent = (double)num / count;
                    percent = Math.Round(percent * 100);
                    // Uses setTitle2, the separate left label, so overall progress stays visible
                    // while each page download rewrites labTitle.
                    this.Invoke(new SetTitle(setTitle2), "总进度：" + percent.ToString() + "%");
                }
                #endregion
                // The page is read with Encoding.Default but written as gb2312. index.html appears
                // only after every linked page has been handled.
                System.IO.File.WriteAllText(savepath, strBuild, Encoding.GetEncoding("gb2312"));
                this.Invoke(new SetTitle(setTitle), "全部处理完成！");
                // Changing the link text makes linkLabel1_LinkClicked close the form without
                // asking for confirmation.
                this.Invoke(new SetTitle(setButtonText), "单击这里完成处理");
                this.Invoke(new SetprogressBar(setprogressBar), false);
            }
            catch (Exception ex)
            {
                // Invoke itself can throw here, for example once the form has been closed, so its
                // failure is swallowed.
                try
                {
                    this.Invoke(new SetTitle(setTitle), "下载网页操作失败！错误是：" + ex.Message);
                    this.Invoke(new SetTitle(setButtonText), "单击这里结束处理");
                    this.Invoke(new SetprogressBar(setprogressBar), false);
                }
                catch { }
            }
            finally
            {
                // Only the response stream is closed. It is still null if the failure happened
                // before the response arrived.
                if (streamResponse != null)
                {
                    streamResponse.Close();
                }
            }
        }

        /// <summary>  
        /// 功能:传入网页地址并下载网页  
        /// </summary>  
        /// <param name="URL">网页地址</param>  
        public void downHtmlUrl(string URL)
        {
            // The list shows only the resources of the page being processed.
            this.Invoke(new ClearListBox(clearListBox));
            string savepath = this.pfoldername + "\\pages";//保存网页   
            if (!Directory.Exists(savepath)) { Directory.CreateDirectory(savepath); }
            // The save name is taken from URL as written in the link, before it is resolved. So it
            // equals the name the caller writes into the rewritten href.
            savepath = savepath + "\\" + getUrlSaveName(URL) + ".html";
            if (URL.IndexOf("http://") == -1)
            {
                Uri currentURL = new Uri(purl);
                Uri fileNameURL = new Uri(currentURL, URL);
                URL = fileNameURL.AbsoluteUri;
            }
            #region 下载网页

            this.Invoke(new SetTitle(setTitle), "正在连接目标地址……");

            Stream streamResponse = null;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(URL);
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();

                this.Invoke(new SetTitle(setTitle), "准备读取数据：");  
                streamResponse = webresponse.GetResponseStream(); //返回读取的主体内容          
                long readLength = webresponse.ContentLength; //读取的主体长度   
                int bytesSize = 1024;//每次读取的字节长度   
                byte[] byteArray = new byte[bytesSize + 1];//设置数据接受   
                // One decoder for the whole page keeps a character split between chunks whole.
                Decoder decoder = Encoding.Default.GetDecoder();
                char[] charArray = new char[Encoding.Default.GetMaxCharCount(bytesSize)];
                int bytesRead = 0;//初始化读取字节   
                string strBuild = "";
                //注意read方法会接受数据   
                int num = 0;
                while ((bytesRead = streamResponse.Read(byteArray, 0, bytesSize)) > 0)
                {
                    strBuild += new string(charArray, 0, decoder.GetChars(byteArray, 0, bytesRead, charArray, 0));
                    //每次实际获取的流的大小  
                    num += bytesRead;
                    double percent = (double)num / readLength;
                    percent = Math.Round(percent * 100);

                    this.Invoke(new SetTitle(setTitle), "正在下载数据：" + percent.ToString() + "%");
                }


                this.Invoke(new SetTitle(setTitle), "下载网页成功！正在处理图片资源：");

                #region 获取图片链接
                string regex = @"<img(?<Attributes1>[\s\S]*?)src=(""{1}|'{1}|)(?<picture>[^\[^>]*?(\.gif|\.jpg|\.jpeg|\.bmp|\.png))(""{1}|'{1}|)(?<Attributes2>[\s\S]*?)>";
                // Resources of this page go into folders named after the page, such as
                // _news_a.shtml_images. The "_" in the name makes downFileUrl put them under
                // pages, next to the page file, so the relative path written into the tag resolves
                // from there.
                downMatchedResources(regex, ref strBuild, getUrlSaveName(URL)+"_images");
                #endregion

                #region css
                regex = @"<link(?<Attributes1>[\s\S]*?)href=(""{1}|'{1}|)(?<picture>[^\[^>]*?(\.css))(""{1}|'{1}|)(?<Attributes2>[\s\S]*?)>";
                this.Invoke(new SetTitle(setTitle), "图片处理完成！正在处理css资源：");
                downMatchedResources(regex, ref strBuild, getUrlSaveName(URL) + "_css"); 
                #endregion

                #region js
                regex = @"<script(?<Attributes1>[\s\S]*?)src=(""{1}|'{1}|)(?<picture>[^\[^>]*?(\.js))(""{1}|'{1}|)(?<Attributes2>[\s\S]*?)>";
                this.Invoke(new SetTitle(setTitle), "css处理完成！正在处理js资源：");
                downMatchedResources(regex, ref strBuild, getUrlSaveName(URL) + "_js");  
                #endregion

                // The page file is written only if every step above succeeded.
                System.IO.File.WriteAllText(savepath, strBuild, Encoding.GetEncoding("gb2312"));

            }
            catch
            {
                // Any failure here skips the page: nothing is written and no message is shown.
                return;
            }
            finally
            {
                if (streamResponse != null)
                {
                    streamResponse.Close();
                }
            }
            #endregion 下载网页
        }

        /// <summary>  
        /// 功能:传入文件地址下载  
        /// </summary>  
        /// <param name="URL">文件地址</param>  
        public void downFileUrl(string URL, string savetype)
        {
            string fileName;
            if (URL.IndexOfAny(new char[] { '/', '\\' }) != -1)
            {
                fileName = URL.Substring(URL.LastIndexOfAny(new char[] { '/', '\\' }));
            }
            else
            {
                fileName = URL;
            }
            string savepath;
            // A savetype containing "_" is a per-page folder under pages; "images", "css" and "js"
            // sit directly in pfoldername.
            if (savetype.Contains("_")) savepath = this.pfoldername + "\\"+"pages" +"\\"+ savetype;
            else savepath = this.pfoldername + "\\" + savetype;
            // Folders are created on demand, once for each new savetype.
            if (!Directory.Exists(savepath)) { Directory.CreateDirectory(savepath); }
            savepath = savepath + "\\" + fileName;
            if (URL.IndexOf("http://") == -1)
            {
                Uri currentURL = new Uri(purl);
                Uri fileNameURL = new Uri(currentURL, URL);
                URL = fileNameURL.AbsoluteUri;
            }
            Stream streamResponse = null;
            FileStream streamFile = null;
            try
            {
                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create(URL);
                HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
                // Any status other than 200 closes the response, and nothing is written.
                if (webresponse.StatusCode != HttpStatusCode.OK)
                { webresponse.Close(); return; }
                streamResponse = webresponse.GetResponseStream(); //返回读取的主体内容   
                long readLength = webresponse.ContentLength; //读取的主体长度   
                // FileMode.Create replaces an existing file. Two resources with the same file name
                // in one folder therefore end up as one file holding the later download.
                streamFile = new FileStream(savepath, FileMode.Create, FileAccess.Write);
                int bytesSize = 1024;//每次读取的字节长度   
                byte[] byteArray = new byte[bytesSize + 1];//设置数据接受   
                int bytesRead = 0;//初始化读取字节    
                while ((bytesRead = streamResponse.Read(byteArray, 0, bytesSize)) > 0)
                {
                    // Bytes are copied unchanged, unlike pages, which are decoded and re-encoded.
                    streamFile.Write(byteArray, 0, bytesRead);
                }
            }
            catch
            {
                // A failed resource is skipped silently, though its tag already points at the
                // local path.
                return;
            }
            finally
            {
                if (streamResponse != null)
                {
                    streamResponse.Close();
                }
                if (streamFile != null)
                {
                    streamFile.Close();
                }
            }
        }

        /// <summary>
        /// 正则替换相应的表达式
        /// </summary>
        public void downMatchedResources(string regex, ref string content,string savetype)
        {
            // Groups[5] is the named group picture. .NET numbers the three unnamed groups (quote,
            // extension, quote) first, then Attributes1, picture and Attributes2, so all three tag
            // patterns must keep this layout.
            Regex r = new Regex(regex);
            MatchCollection c = r.Matches(content);
            int count = c.Count;
            int num = 0;
            // The current title, set just before this call, is read once so each update adds a
            // fresh percentage to it instead of to the previous one. With 3 matches, the second
            // update shows that prompt followed by 67%.
            string title = (string)this.Invoke(new GetTitle(getTitle));

            IEnumerator ei = c.GetEnumerator();
            while (ei.MoveNext() && ei.Current != null)
            {
                Match mch = (Match)ei.Current;

                string fileName;
                // The local name is the part after the last slash or backslash: "img/logo.png"
                // gives "logo.png".
                if (mch.Groups[5].Value.IndexOfAny(new char[] { '/', '\\' }) != -1)
                {
                    fileName = mch.Groups[5].Value.Substring(mch.Groups[5].Value.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
                }
                else
                {
                    fileName = mch.Groups[5].Value;  
                }
                // Replace changes every occurrence of the matched tag in content, and it happens
                // before the download, so the link is rewritten even if the download fails. Only
                // the address inside the tag is rewritten, so a rewritten tag is not matched again.
                int offset = mch.Groups[5].Index - mch.Index;
                content = content.Replace(mch.Value, mch.Value.Remove(offset, mch.Groups[5].Length).Insert(offset, savetype + "/" + fileName));
                // The list shows the address as written in the page, not the resolved one.
                this.Invoke(new SetListBox(setListBox), mch.Groups[5].Value);
                downFileUrl(mch.Groups[5].Value, savetype);//下载资源
                num++;
                // count is at least 1 here, because the loop runs only when there are matches.
                double percent = (double)num / count;
                percent = Math.Round(percent * 100);
                this.Invoke(new SetTitle(setTitle), title + percent.ToString() + "%");

            }
        }

        private string getUrlSaveName(string url)
        { 
            url = url.Replace('/','_').Replace(':','_').Replace('\\', '_').Replace('?','_').Replace('&','_').Replace(';','_');
            return url;
        }
    }
}
