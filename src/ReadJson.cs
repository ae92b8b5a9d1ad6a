/*
 * Loads the answer list from Answer.json in streaming assets, decodes the bytes as UTF-8, parses
 * them with MiniJSON and stores each entry's Name under its ID in the static answerDic. GetName
 * then looks names up by ID. Start launches the coroutine, which parses before its first yield but
 * fills answerDic only on the following frame, so lookups made earlier find nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON;
using PELRINO;
using System;
using System.Text;

public class ReadJson : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake only; any later instance leaves it pointing at the first one.
    /// </summary>
    public static ReadJson Instance;

    /// <summary>
    /// Static, so it outlives this component; loading again sets the same IDs again.
    /// </summary>
    public static Dictionary<string, object> answerDic = new Dictionary<string, object>();

    private void Awake()
    {
        if (ReadJson.Instance == null)
        {
            ReadJson.Instance = this;
        }
    }

    // Use this for initialization
    void Start () {
        this.AnalysisJson();
    }

    public void AnalysisJson()
    {
        StartCoroutine(AnalysisJsonRoutine());
    }

    public IEnumerator AnalysisJsonRoutine()
    {
        byte[] data = UnityTools.LoadStreamingAssetFile("Answer.json");

        //字节数据转换成字符串
        string jsonDataStr = Encoding.UTF8.GetString(data);

        Dictionary<string, object> jsonObject = Json.Deserialize(jsonDataStr) as Dictionary<string, object>;

        yield return null;

        List<object> jsonObjectAnswerList = jsonObject["Answer"] as List<object>;
        foreach (var o in jsonObjectAnswerList)
        {
            Dictionary<string, object> answerDetail = o as Dictionary<string, object>;

            Answer answer = new Answer();

            // A missing ID or Name key throws KeyNotFoundException and ends the coroutine; a
            // repeated ID overwrites the earlier name.
            answer.ID = answerDetail["ID"].ToString();
            answer.Name = answerDetail["Name"].ToString();

            answerDic[answer.ID] = answer.Name;
        }
    }

    public string GetName(string modelID)
    {
        // Unknown IDs return an empty string rather than throwing.
        if (!answerDic.ContainsKey(modelID))
        {
            return string.Empty;
        }

        string answerName = answerDic[modelID].ToString();

        if (answerName != string.Empty || answerName != null)
        {
            return answerName;
        }

        return null;
    }

    private string GetFolderInPersist(string folderName)
    {
        // Returns the persistent-data subfolder path and creates the folder if it is absent; on an
        // IOException it logs the error and returns an empty string instead.
        string dirPath = Path.Combine(Application.persistentDataPath, folderName);

        try
        {
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
        }
        catch (IOException e)
        {
            Debug.Log(e);
            return String.Empty;
        }
        return dirPath;
    }
}


public class Answer
{
    public string ID;
    public string Name;
}
