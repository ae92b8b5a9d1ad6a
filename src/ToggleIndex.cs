using UnityEngine;
using UnityEngine.UI;

public class ToggleIndex : MonoBehaviour {

    public GameObject checkMark;

    public int buttonIndex;

    private UIManager uiManager;
    // Use this for initialization
    void Start () {
        // Needs an object named "UIManager" to exist when Start runs.
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
	}
	
	// Update is called once per frame
	void Update () {

	}

    public void IsON()
    {

    }

    public void UnON()
    {

    }

    /// <summary>
    /// Clears the moving flag; throws if called before Start.
    /// </summary>
    private void FinishItween()
    {
        uiManager.isMoving = false;
    }


}
