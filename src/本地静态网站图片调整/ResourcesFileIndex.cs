/*
 * Holds an index of a site's resource files: a homepage string, null until set, and a list of
 * ResourcesFile entries that the constructor creates empty.
 */
using System;
using System.Collections.Generic;

namespace 本地静态网站图片调整
{
    //文件索引
    public class ResourcesFileIndex
    {
        private String _Homepage = null;
        private List<ResourcesFile> _ResourcesFileList = null;

        public ResourcesFileIndex()
        {
            // Creating the list here means a new index starts with an empty, non-null list, but
            // the setter still accepts any value, including null.
            ResourcesFileList = new List<ResourcesFile>();
        }
        /// <summary>
        /// 默认主页
        /// </summary>
        public String Homepage
        {
            get
            {
                return _Homepage;
            }
            set
            {
                _Homepage = value;
            }
        }

        /// <summary>
        /// 资源文件列表
        /// </summary>
        public List<ResourcesFile> ResourcesFileList
        {
            get
            {
                return _ResourcesFileList;
            }
            set
            {
                _ResourcesFileList = value;
            }
        }
    }

    //资源文件
    public class ResourcesFile
    {
    }
}
