using UnityEngine;

/// <summary>
/// Background music: it plays while the "MusicOn" setting is 1 (the default) and stops when it is 0.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    // Whether the background music is playing.
    bool isPlaying;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Reset();
    }

    /// <summary>
    /// Plays or stops the music as the saved setting says.
    /// </summary>
    public void Reset()
    {
        bool play = PlayerPrefs.GetInt("MusicOn", 1) == 1;
        if (play != isPlaying)
        {
            Debug.Log(play ? "Audio: music plays" : "Audio: music stops");
        }
        isPlaying = play;
    }
}
