using System.Collections.Generic;

namespace SuperScrollView
{
    /// <summary>
    /// The gallery's items, in local.json order, as ResourceUtil loaded them.
    /// </summary>
    public class DataSourceMgr
    {
        public static readonly DataSourceMgr Get = new DataSourceMgr();

        public List<ItemData> modeList
        {
            get { return ResourceUtil.instance.itemlist; }
        }
    }
}
