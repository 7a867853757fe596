using System.Windows.Forms;

namespace 本地静态网站图片调整
{
    /// <summary>
    /// 显示HTML文件信息的控件
    /// </summary>
    public class HtmlInfo : UserControl
    {
    }
}
