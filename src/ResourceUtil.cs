using System.Collections;
using System.Collections.Generic;
using System.IO;
using SuperScrollView;
using System.Text;
using UnityEngine;
using PELRINO;
using UnityEngine.UI;

public class ResourceUtil : MonoBehaviour {

    public static ResourceUtil instance;
    string StreamingAssetPath = string.Empty;
    public string persistentPath = string.Empty;

    string assetbundelPath = string.Empty;

    public AssetBundle loadedAssetBundle;
    public AssetBundle loadAssetThumbnail;
    public GameObject currentItem;
    public int unLockCount;

    public bool isPhone = true;
    public int factor=16;
    [HideInInspector]
    /// <summary>
    /// All item in the Scroll View
    /// </summary>
    public List<ItemData> itemlist = new List<ItemData>();

    string jsonText = string.Empty;

    public string currentItemName = string.Empty;

    void Awake()
    {
        // Android streaming-assets URL form, needed because those files sit inside the package
        // archive and are read through WWW rather than File APIs.
        StreamingAssetPath = "jar:file://" + Application.dataPath + "!/assets/";

        if (instance == null)
        {
            instance = this;
            // The first instance survives scene loads; any later copy destroys its own object, so
            // the static field keeps pointing at the original.
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // Overwrites any value set in the Inspector, so factor is 16 after Awake whatever the
        // scene data holds.
        factor = 16;
    }

    // Use this for initialization
    void Start ()
    {

	}

    /// <summary>
    /// Copies the model bundle to persistentPath, which LoadThumbnailURL sets just before starting
    /// this. On a WWW error nothing is written, so the next LoadThumbnailURL call tries the copy
    /// again.
    /// </summary>
    IEnumerator CopyAssetBundel()
    {
        string path = Path.Combine(StreamingAssetPath, "update_190411");

        WWW www = new WWW(path);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Copying Resource.bytes should not error!!!");
            www.Dispose();
        }
        else
        {
            File.WriteAllBytes(persistentPath, www.bytes);
            www.Dispose();
        }
    }

    public void LoadThumbnailURL()
    {
        persistentPath = Path.Combine(GetFolderInPersist("Models"), "update_190411");
        
        if (File.Exists(persistentPath))
        {
        }
        else
        {
            StartCoroutine(CopyAssetBundel());
        }
    }

    public void LoadBlurThumbnail()
    {
        string BlurThumbnailPath = Path.Combine(GetFolderInPersist("ThumbnailBlur"), "blurpng");

        if (File.Exists(BlurThumbnailPath))
        {
            loadAssetThumbnail = AssetBundle.LoadFromFile(BlurThumbnailPath);
        }
        else
        {
            // The string overload of StartCoroutine passes the destination path; the bundle is
            // loaded once the copy finishes.
            StartCoroutine("CopyBlurThumbnilBundel", BlurThumbnailPath);
        }
    }
    IEnumerator CopyBlurThumbnilBundel(string BlurThumbnailPath)
    {
        string path = Path.Combine(StreamingAssetPath, "blurpng");

        WWW www = new WWW(path);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Copying Resource.bytes should not error!!!");
            www.Dispose();
        }
        else
        {
            File.WriteAllBytes(BlurThumbnailPath, www.bytes);
            www.Dispose();

            loadAssetThumbnail = AssetBundle.LoadFromFile(BlurThumbnailPath);
        }
    }

    /// <summary>
    /// Returns the folder path, creating the folder if needed. An IOException is logged and gives
    /// an empty string, while other exceptions propagate to the caller.
    /// </summary>
    public string GetFolderInTemp(string folderName)
    {
        var folderPath = Path.Combine(Application.temporaryCachePath, folderName);

        try
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }
        catch (IOException ioex)
        {
            Debug.Log(ioex);
            return string.Empty;
        }

        return folderPath;
    }
    public string GetFolderInPersist(string folderName)
    {
        var folderPath = Path.Combine(Application.persistentDataPath, folderName);

        try
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
        }
        catch (IOException ioex)
        {
            Debug.Log(ioex);
            return string.Empty;
        }

        return folderPath;
    }

    /// <summary>
    /// Callers run this as a coroutine. Parsing finishes before the one-frame yield, and the bundle
    /// checks run after it.
    /// </summary>
    public IEnumerator LoadJson()
    {
        byte[] bytes;
        bytes = PELRINO.UnityTools.LoadStreamingAssetFile("local.json");

        string jsonText = Encoding.UTF8.GetString(bytes);

        ReadJson(jsonText);

        yield return null;

        LoadThumbnailURL();

        LoadBlurThumbnail();
    }
    /// <summary>
    /// Appends rather than replaces, so each call adds every entry to itemlist again, all flagged
    /// isLocal.
    /// </summary>
    private void ReadJson(string jsonText)
    {
        var items = JsonHelper.FromJson<ItemInfo>(jsonText);

        for (int i = 0; i < items.Length; i++)
        {
            var item = new ItemData();
            item.id = items[i].id;
            item.name = items[i].name;
            item.modelType = items[i].modelType;
            item.progress = items[i].progress;
            item.isLocal = true;
            itemlist.Add(item);
        }
    }
    /// <summary>
    /// Reads the JSON copied to itemListPath. On an error itemlist is left unchanged, but the model
    /// bundle check below still runs.
    /// </summary>
    IEnumerator AndroidReadJsonPath(string itemListPath)
    {
        WWW www = new WWW("file://" + itemListPath);

        yield return www;
        if (!string.IsNullOrEmpty(www.error)){
            www.Dispose();
        }
        else
        {
            jsonText = www.text;

            ReadJson(jsonText);
            www.Dispose();
        }
        LoadThumbnailURL();
    }

    /// <summary>
    /// Copies local.json from streaming assets to itemListPath, then reads it back through
    /// AndroidReadJsonPath and waits for that to finish. A failed copy is only logged, so the read
    /// that follows uses whatever file is already at that path.
    /// </summary>
    IEnumerator CopyJsonRoute(string itemListPath)
    {
        string path = Path.Combine(StreamingAssetPath, "local.json");

        WWW www = new WWW(path);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("Copying Resource.bytes should not error!!!");
            www.Dispose();
        }
        else
        {
            File.WriteAllText(itemListPath, www.text);
            www.Dispose();
        }

        yield return null;

        byte[] bytes;
        bytes = PELRINO.UnityTools.LoadStreamingAssetFile("local.json");

        string fileString = Encoding.UTF8.GetString(bytes);

        yield return StartCoroutine(AndroidReadJsonPath(itemListPath));
    }

    public bool hasSafeArea()
    {
        // True only for these three exact pixel sizes in portrait order; the same sizes with width
        // and height swapped return false.
        if ((Screen.width == 1125 && Screen.height == 2436) || (Screen.width == 828 && Screen.height == 1792) || (Screen.width == 1242 && Screen.height == 2688))
        {
            return true;
        }
        return false;
    }
}
