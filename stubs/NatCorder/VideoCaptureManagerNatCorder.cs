// Stand-in for the NatCorder-based screen recorder: "recording" ends in a small placeholder video
// file at outputPath (in the temporary cache folder).
using System;
using System.IO;
using UnityEngine;

public class VideoCaptureManagerNatCorder : MonoBehaviour
{
    public enum RecordVideoType
    {
        Normal,
        ShareSave,
        ShareIns,
        ShareMore
    }

    // Raised when a recording has been written to outputPath.
    public static Action videoCaptureCompleteHandler;

    public string outputPath;

    public Camera arCamera;

    public RecordVideoType recordVideoType;

    bool recording;

    public void StartRecordVideo(string modelName, bool isAR, RecordVideoType type)
    {
        recordVideoType = type;
        outputPath = Path.Combine(Application.temporaryCachePath, modelName + ".mp4");
        recording = true;
        Debug.Log("Recorder: recording " + modelName + (isAR ? " (AR)" : ""));
    }

    // Without a recording under way (no permission) nothing is written.
    public void StopRecordVideo()
    {
        if (!recording)
        {
            return;
        }
        recording = false;
        File.WriteAllText(outputPath, "placeholder video\n");
        Debug.Log("Recorder: video written to " + outputPath);
        if (videoCaptureCompleteHandler != null)
        {
            videoCaptureCompleteHandler();
        }
    }
}
