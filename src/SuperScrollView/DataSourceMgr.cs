using System.Collections.Generic;

namespace SuperScrollView
{
    /// <summary>
    /// The gallery's items, in local.json order, as ResourceUtil loaded them.
    /// </summary>
    public class DataSourceMgr
    {
        static DataSourceMgr instance;

        public static DataSourceMgr Get
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataSourceMgr();
                }
                return instance;
            }
        }

        public List<ItemData> modeList
        {
            get { return ResourceUtil.instance.itemlist; }
        }
    }
}
