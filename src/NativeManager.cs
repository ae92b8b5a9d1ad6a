using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MiniJSON;
using PrineLia;
using SuperScrollView;

/// <summary>
/// The bridge between the gallery and the game: opens models, returns to the gallery, gives the
/// data folders and starts AR.
/// </summary>
public class NativeManager : MonoBehaviour
{
    /// <summary>
    /// Opens a model from {"packagePath":...,"modelName":...,"modelType":...}; GameManager sets it.
    /// </summary>
    public static Action<string> loadModelHandler;

    // The bundle that ResourceUtil copies into persistent data (Models/update_190411).
    const string PackageName = "update_190411";

    public GridViewDemoScript gridViewDemo;

    /// <summary>
    /// The file's path in the persistent data folder; the folder is created if needed.
    /// </summary>
    public static string GetPathInPersist(string folderName, string fileName)
    {
        return Path.Combine(GPGameHelper.GetFolderInPersist(folderName), fileName);
    }

    public static bool IsIphoneXOrLater()
    {
        return ResourceUtil.instance.hasSafeArea();
    }

    /// <summary>
    /// Opens the gallery item's model, with the same model JSON as GameManager.OnClickDebugPanel.
    /// </summary>
    public static void OpenModel(ItemData item)
    {
        Dictionary<string, object> modelInfo = new Dictionary<string, object>();
        modelInfo.Add("packagePath", GetPathInPersist("Models", PackageName));
        modelInfo.Add("modelName", item.name);
        modelInfo.Add("modelType", item.modelType);
        loadModelHandler(Json.Serialize(modelInfo));
    }

    /// <summary>
    /// AR needs the camera permission; granted, the open model goes into an AR session.
    /// </summary>
    public static void RequestARPermission()
    {
        if (!PELRINO.CommomUtils.CheckAndroidPermission("android.permission.CAMERA"))
        {
            return;
        }
        GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        gameManager.arConfig.arManager.StartARSession(gameManager.gestureManager, gameManager.mainGameObject);
        gameManager.isARMode = true;
        gameManager.uiManager.EnableARPanel(true);
    }

    /// <summary>
    /// Shows the gallery again with fresh progress and thumbnails. modelName is the model just
    /// completed, when there is one; it is refreshed like the others.
    /// </summary>
    public void GoToGalleryView(string modelName = null)
    {
        // The editor's main canvas may have been faded out (a successful guess); it comes back
        // opaque for the next model.
        UIEvent.instance.mainCanvas.GetComponent<CanvasGroup>().alpha = 1;
        gridViewDemo.OpenGalleryCanvas();
    }

    public void RefreshAllShownItem()
    {
        gridViewDemo.RefreshAllShownItem();
    }
}
