using System;

namespace SuperScrollView
{
    /// <summary>
    /// One gallery entry as local.json holds it; name is the model's id in the bundle.
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        public int id;
        public string name;
        public string modelType;
        public float progress;
    }
}
