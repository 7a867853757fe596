/*
 * Extension helpers for a WinForms program: they escape and repeat strings, report file sizes,
 * render a WebBrowser into a bitmap, set up data bindings and list sources, write XML, show
 * errors, trace values, focus controls on mouse entry, and compare images pixel by pixel. The
 * file-taking 抓图 copies or downloads its target to a temporary path, navigates there, pumps
 * messages until loaded and through the delay, then calls the drawing 抓图 with scroll bars off.
 * 计算相似度 builds on 获取色彩列表, and GetResult builds on GetAbs; the class holds no shared state.
 */
using System;
using System.Text;

namespace 本地静态网站图片调整 {
	public static class Expand {
		/// <summary>
		/// 进行正则表达式转义以将本段字符串字面化。
		/// </summary>
		/// <param name="str">将要进行正则表达式转义的字符串。</param>
		/// <returns>正则表达式转义后的字符串。</returns>
		public static string 进行正则表达式转义(this string str) {
			// Each listed metacharacter is captured and replaced by a backslash plus itself, so
			// "a.b*" becomes "a\.b\*"; characters outside the class, such as # or spaces, pass
			// through unchanged.
			return System.Text.RegularExpressions.Regex.Replace(str, @"([\[\]\(\)\{\}\,\.\$\^\*\+\?\|\-\\\/\<\>\:])", @"\$1");
		}

		/// <summary>
		/// 字符串重复并连接若干次。
		/// </summary>
		/// <param name="str">将要进行拼接重复的任意字符串。</param>
		/// <param name="重复次数">重复的次数。</param>
		/// <returns>字符串被自身拼接重复之后的结果。</returns>
		public static string 重复(this string str, int 重复次数) {
			System.Text.StringBuilder 拼接器 = new StringBuilder();
			// A count of zero or less never enters the loop and yields the empty string; "ab" with
			// 3 yields "ababab".
			for (int 重复计数 = 0; 重复计数 < 重复次数; 重复计数++) {
				拼接器.Append(str);
			}
			return 拼接器.ToString();
		}

		/// <summary>
		/// 返回文件的大小。
		/// </summary>
		/// <param name="f">将要获取的对象。</param>
		/// <param name="单位">单位可以为 kb 或 byte 或 mb 。</param>
		/// <returns>文件的大小。</returns>
		public static double 获取文件尺寸(this System.IO.FileInfo f, string 单位) {
			// Matching ignores case, and any unit other than kb or mb, "byte" included, returns
			// raw bytes; a 1536-byte file gives 1.5 for "kb".
			switch (单位.ToLower()) {
				case "kb":
					return f.Length / 1024d;
				case "mb":
					return f.Length / 1024d / 1024d;
				default:
					return f.Length;
			}
		}

		/// <summary>
		/// 返回路径字符串对应的文件信息。
		/// </summary>
		public static System.IO.FileInfo AsPathString(this string 路径) {
			return new System.IO.FileInfo(路径);
		}

		/// <summary>
		/// 将 WebBrowser 当前显示的内容绘制为图像并返回。
		/// </summary>
		/// <param name="wb">一个初始化好的 WebBrowser 组件。</param>
		/// <param name="以控件尺寸为准">指定为 true 则以组件尺寸为准，否则以整页尺寸为准。</param>
		/// <returns>指定的目标文件的图像化结果。</returns>
		public static System.Drawing.Bitmap 抓图(this System.Windows.Forms.WebBrowser wb, bool 以控件尺寸为准) {
			if (以控件尺寸为准) {	// 以控件尺寸为准
				System.Drawing.Bitmap 图像 = new System.Drawing.Bitmap(wb.Width, wb.Height);
				// X and Y stay 0, so the whole control area fills a bitmap of the same size.
				wb.DrawToBitmap(图像, new System.Drawing.Rectangle() {
					Height = wb.Height,
					Width = wb.Width
				});
				return 图像;
			} else {                // 以整页尺寸为准
				// Adding the body's X and Y to its size makes the control hold the body and its
				// offset without scrolling: an 800x2000 body at (8, 8) makes it 808 wide and 2008
				// high, and the control keeps that size after returning.
				System.Drawing.Rectangle 整页尺寸 = wb.Document.Body.OffsetRectangle;
				wb.Height = 整页尺寸.Height + 整页尺寸.Y;
				wb.Width = 整页尺寸.Width + 整页尺寸.X;
				// The bitmap takes the resized control whole, offset included.
				System.Drawing.Bitmap 图像 = new System.Drawing.Bitmap(wb.Width, wb.Height);
				wb.DrawToBitmap(图像, new System.Drawing.Rectangle(0, 0, wb.Width, wb.Height));
				return 图像;
			}
		}

		/// <summary>
		/// 将指定的文件载入 WebBrowser 并返回相应图像。
		/// </summary>
		/// <param name="wb">一个初始化好的 WebBrowser 组件。</param>
		/// <param name="以控件尺寸为准">指定为 true 则以组件尺寸为准，否则以整页尺寸为准。</param>
		/// <returns>指坐标的目标文件的图像化结果。</returns>
		/// <param name="文件路径">目标文件路径。</param>
		/// <param name="延迟">载入指定文件后进行等待的毫秒时间。</param>
		public static System.Drawing.Bitmap 抓图(this System.Windows.Forms.WebBrowser wb, string 文件路径, int 延迟, bool 以控件尺寸为准) {		// 可能会涉及显示标签区有滚动条问题！
			// The temporary path gets an extension chosen by the format Center.检验文件格式 reports; any
			// other result adds none.
			string 临时文件路径 = Center.获取临时文件路径();
			switch (Center.检验文件格式(文件路径)) {
				case Center.文件格式.静态网页:
					临时文件路径 += ".html";
					break;
				case Center.文件格式.附属:
					临时文件路径 += ".txt";
					break;
				case Center.文件格式.图像: {
						临时文件路径 += ".jpg";
						break;
					}
				case Center.文件格式.Flash动画:
					临时文件路径 += ".swf";
					break;
			}
			// Paths starting with "http" in any case are downloaded, all others copied; File.Copy
			// without overwrite throws if the temporary file already exists.
			if (文件路径.ToLower().StartsWith("http")) {
				using (System.Net.WebClient wc = new System.Net.WebClient()) {
					wc.DownloadFile(文件路径, 临时文件路径);
				}
			} else {
				System.IO.File.Copy(文件路径, 临时文件路径);
			}
			wb.Navigate(临时文件路径);
			// Navigate returns at once, so window messages are pumped on this thread until the
			// document reports Complete.
			while (wb.ReadyState != System.Windows.Forms.WebBrowserReadyState.Complete) {
				System.Windows.Forms.Application.DoEvents();
			}
			// Pumping continues for 延迟 milliseconds after loading; zero or a negative delay skips
			// the wait.
			DateTime 标记时间 = DateTime.Now.AddMilliseconds(延迟);
			while (DateTime.Now < 标记时间) {    // 等待延迟时间
				System.Windows.Forms.Application.DoEvents();
			}
			// Scroll bars are off only during the capture and the earlier setting is restored, so
			// none are drawn into the image.
			bool 开启标记 = wb.ScrollBarsEnabled;
			wb.ScrollBarsEnabled = false;
			System.Drawing.Bitmap 图像 = 抓图(wb, 以控件尺寸为准);
			wb.ScrollBarsEnabled = 开启标记;
			wb.Navigate("about:blank");
			return 图像;
		}
		/// <summary>
		/// 数据绑定到某项属性。
		/// </summary>
		public static void 数据绑定(this System.Windows.Forms.Control 控件, string 控件属性, object 对象, string 对象属性) {
			// Clearing first leaves this as the control's only binding, so a repeated call
			// replaces it instead of throwing for a second binding on the same property.
			控件.DataBindings.Clear();
			控件.DataBindings.Add(控件属性, 对象, 对象属性);
		}
		/// <summary>
		/// With 清除已存在的绑定 false, existing bindings stay and the new one is added beside them.
		/// </summary>
		public static void 数据绑定(this System.Windows.Forms.Control 控件, string 控件属性, object 对象, string 对象属性, bool 清除已存在的绑定) {
			if (清除已存在的绑定) {
				控件.DataBindings.Clear();
			}
			控件.DataBindings.Add(控件属性, 对象, 对象属性);
		}
		public static void 数据绑定(this System.Windows.Forms.Control 控件, string 控件属性, object 对象, string 对象属性, string 格式化规则, System.Windows.Forms.DataSourceUpdateMode 数据源更新模式) {
			控件.DataBindings.Clear();
			// Formatting is enabled so FormatString takes effect, and after Clear the new binding
			// is the only one, so index 0 reaches it.
			控件.DataBindings.Add(控件属性, 对象, 对象属性, true, 数据源更新模式);
			控件.DataBindings[0].FormatString = 格式化规则;
		}
		public static void 数据绑定(this System.Windows.Forms.Control 控件, string 控件属性, object 对象, string 对象属性, string 格式化规则) {
			控件.DataBindings.Clear();
			控件.DataBindings.Add(控件属性, 对象, 对象属性, true);
			控件.DataBindings[0].FormatString = 格式化规则;
		}

		/// <summary>
		/// 为 Comboxbox 或 Listbox 设定数据源并指定显示属性。
		/// </summary>
		public static void 数据源设定(this System.Windows.Forms.ListControl 控件, object 对象, string 显示属性, string 值属性) {
			// Both member names are cleared with the source, so the new source is never paired
			// with an old DisplayMember or ValueMember naming properties it lacks.
			控件.DataSource = null;
			控件.DisplayMember = null;
			控件.ValueMember = null;
			控件.DataSource = 对象;
			控件.DisplayMember = 显示属性;
			控件.ValueMember = 值属性;
		}
		public static void 数据源设定(this System.Windows.Forms.ListControl 控件, object 对象) {
			控件.DataSource = null;
			控件.DataSource = 对象;
		}
		public static void 数据源设定(this System.Windows.Forms.ListControl 控件, System.Enum 默认值) {
			// The source is every value of the enum's type, and the first equal to 默认值 is
			// selected: DayOfWeek.Tuesday selects index 2; no match leaves the selection as set.
			Array 数据源 = Enum.GetValues(默认值.GetType());
			数据源设定(控件, 数据源);
			for (int i = 0; i < 数据源.Length; i++) {
				if (数据源.GetValue(i).Equals(默认值)) {
					控件.SelectedIndex = i;
					break;
				}
			}
		}
		public static void 序列化对象为XML文件(object 对象, string 路径) {
			System.Xml.Serialization.XmlSerializer 序列化器 = new System.Xml.Serialization.XmlSerializer(对象.GetType());
			// FileMode.Create truncates an existing file, so the XML replaces earlier content.
			using (System.IO.Stream 流 = new System.IO.FileStream(路径, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite)) {
				序列化器.Serialize(流, 对象);
			}
		}
		public static void 提示(this Exception e) {
			System.Windows.Forms.MessageBox.Show(e.Message, "发生异常", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}
		public static T 调试输出<T>(this T 对象) {
			// Null is written as "[Null]", and the value returns unchanged so the call can sit
			// inside an expression.
			System.Diagnostics.Trace.WriteLine(对象 == null ? "[Null]" : (object)对象);
			return 对象;
		}

		/// <summary>
		/// Searches every descendant depth first and returns on the first focused one; the control
		/// itself is not checked.
		/// </summary>
		private static bool 检验子控件是否已被激活(System.Windows.Forms.Control c) {
			foreach (System.Windows.Forms.Control sc in c.Controls) {
				if (sc.Focused || 检验子控件是否已被激活(sc)) {
					return true;
				}
			}
			return false;
		}
		public static void 设置鼠标移入自动激活(this System.Windows.Forms.Control c) {
			c.MouseEnter += (o, e) => {
				System.Windows.Forms.Control oc = o as System.Windows.Forms.Control;
				if (!检验子控件是否已被激活(c)) {
					oc.Select();
				}
			};
		}
		public static System.Collections.Generic.List<System.Drawing.Color> 获取色彩列表(this System.Drawing.Image o) {
			if (o == null) {
				return new System.Collections.Generic.List<System.Drawing.Color>();
			}
			System.Drawing.Bitmap 位图 = o as System.Drawing.Bitmap;
			System.Collections.Generic.List<System.Drawing.Color> 色彩集 = new System.Collections.Generic.List<System.Drawing.Color>();
			// Pixels are collected column by column, so index i is x = i / Height, y = i % Height;
			// a null image gives an empty list.
			for (int px = 0; px< o.Width; px ++) {
				for (int py = 0; py< o.Height; py ++) {
					色彩集.Add(位图.GetPixel(px, py));
				}
			}
			return 色彩集;
		}
		public static unsafe int[] 计算直方图(this System.Drawing.Image o) {
			System.Drawing.Bitmap 位图 = o as System.Drawing.Bitmap;
			// Format24bppRgb gives three bytes per pixel in blue, green, red order; each row is
			// padded to Stride, so a 5-pixel row of 15 bytes with stride 16 skips 1 byte.
			System.Drawing.Imaging.BitmapData 位图数据 = 位图.LockBits(new System.Drawing.Rectangle(0, 0, 位图.Width, 位图.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			int[] 直方图 = new int[256];
			byte* ptr = (byte*)(void*)位图数据.Scan0;
			int 偏移量 = 位图数据.Stride - 位图数据.Width * 3;
			for (int i = 0; i < 直方图.Length; ++i) {
				直方图[i] = 0;
			}
			for (int i = 0; i < 位图数据.Height; ++i) {
				for (int j = 0; j < 位图数据.Width; j += 1) {
					// The channel mean stays within 0–255 and so always indexes a bin: 30, 60, 90
					// land in bin 60.
					int 灰度值 = ptr[0] + ptr[1] + ptr[2];
					灰度值 /= 3;
					直方图[灰度值]++;
					ptr += 3;
				}
				ptr += 偏移量;
			}
			位图.UnlockBits(位图数据);
			return 直方图;
		}
		public static float 计算相似度(this System.Drawing.Image o, System.Drawing.Image 对比图像) {
			System.Collections.Generic.List<System.Drawing.Color> 原图色彩集 = o.获取色彩列表();
			System.Collections.Generic.List<System.Drawing.Color> 对比色彩集 = 对比图像.获取色彩列表();
			System.Collections.Generic.List<float> 差值 = new System.Collections.Generic.List<float>();
			// The shorter list is padded with transparent black, each pixel adds four channel
			// differences, and the mean maps to a score: a mean of 51 gives 1 - 51/255 = 0.8.
			for (int i = 0; i< Math.Max(原图色彩集.Count, 对比色彩集.Count) ; i ++) {
				System.Drawing.Color 原图色 = i< 原图色彩集.Count? 原图色彩集 [i] : System.Drawing.Color.FromArgb(0, 0, 0, 0);
				System.Drawing.Color 对比色 = i < 对比色彩集.Count ? 对比色彩集[i] : System.Drawing.Color.FromArgb(0, 0, 0, 0);
				差值.Add(Math.Abs(原图色.A - 对比色.A));
				差值.Add(Math.Abs(原图色.R - 对比色.R));
				差值.Add(Math.Abs(原图色.G - 对比色.G));
				差值.Add(Math.Abs(原图色.B - 对比色.B));
			}
			float 差 = System.Linq.Enumerable.Average(差值);
			if (差 != 0) {
				return 1 - 差 / 255;
			} else {
				return 1;
			}
		}

		//忽略颜色比例
		private static float GetAbs(int firstNum, int secondNum) {
			// The difference is relative to the larger value: 30 and 40 give 10/40 = 0.25, and two
			// zeros use divisor 1 and give 0.
			float abs = Math.Abs((float)firstNum - secondNum);
			float larger = Math.Max(firstNum, secondNum);
			if (larger == 0) {
				larger = 1;
			}
			return abs / larger;
		}
		//判断相似度
		private static float GetResult(int[] firstNum, int[] secondNum) {
			// Different lengths score 0; otherwise each position scores 1 minus its relative
			// difference and the mean is returned, with the running total printed per index; two
			// empty arrays give 0/0, which is NaN.
			if (firstNum.Length != secondNum.Length) {
				return 0;
			}
			float result = 0f;
			int j = firstNum.Length;
			for (int i = 0; i < j; i++) {
				result += 1 - GetAbs(firstNum[i], secondNum[i]);
				Console.WriteLine(i + "----" + result);
			}
			return result / j;
		}
	}
}
