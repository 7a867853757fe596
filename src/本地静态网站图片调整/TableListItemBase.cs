/*
 * Base control for edit-list items that holds an index and a selected flag, and reports selection
 * changes and picks through events that pass that index.
 */
using System.Windows.Forms;

namespace 本地静态网站图片调整
{
    //编辑列表项类
    public class TableListItemBase : UserControl
    {
        private int _序号;
        private bool _已选定 = false;

        public int 序号
        {//与模板列表的序号保持一致
            get { return _序号; }
            set { _序号 = value; }
        }

        public bool 已选定
        {
            get { return _已选定; }
            set
            {
                // The event fires before the field changes and on every set, even with an
                // unchanged value, so handlers reading 已选定 still see the old state.
                触发列表项选定状态改变事件(value);
                _已选定 = value;
            }
        }

        public event 列表项选定状态改变 列表项选定状态改变事件;
        protected virtual void 触发列表项选定状态改变事件(bool 值)
        {
            if (this.列表项选定状态改变事件 != null)
            {
                this.列表项选定状态改变事件(this.序号, this, 值);
            }
        }

        public event 列表项选取 列表项选取事件;
        protected virtual void 触发列表项选取事件()
        {
            if (this.列表项选取事件 != null)
            {
                this.列表项选取事件(this.序号, this);
            }
        }
    }
}
