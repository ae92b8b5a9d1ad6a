namespace SuperScrollView
{
    /// <summary>
    /// One gallery item: the entry from local.json, and whether it ships with the app.
    /// </summary>
    public class ItemData
    {
        public int id;
        public string name;
        public string modelType;
        public float progress;
        public bool isLocal;
    }
}
