/*
 * Turns ids into display text. The single instance is built on first access, decodes the file's
 * bytes as UTF-8 JSON once, and every later lookup reads that same dictionary.
 */
using System.Collections.Generic;
using System.Text;
using MiniJSON;
using PELRINO;

/// <summary>
/// Localized texts by id, from the table StreamingAssets/localization.json ({"ID_X":"text",...}),
/// loaded on first use.
/// </summary>
public class GPLocalizeMgr
{
    const string TableFile = "localization.json";

    static GPLocalizeMgr _instance;

    public static GPLocalizeMgr instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GPLocalizeMgr();
            }
            return _instance;
        }
    }

    Dictionary<string, object> table;

    GPLocalizeMgr()
    {
        byte[] data = UnityTools.LoadStreamingAssetFile(TableFile);
        table = Json.Deserialize(Encoding.UTF8.GetString(data)) as Dictionary<string, object>;
    }

    public string GetLocalizedValue(string id)
    {
        // An id absent from the table throws KeyNotFoundException, and a value that is not a
        // string makes the cast throw.
        return (string)table[id];
    }
}
