using UnityEngine;

/// <summary>
/// Holds the scene's AR manager for GameManager and NativeManager.
/// </summary>
public class ARConfig : MonoBehaviour
{
    public ARManager arManager;
}
