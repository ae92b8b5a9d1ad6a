using UnityEngine;

public class LayoutBackground : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

        float h = Camera.main.orthographicSize * 2;
        // Width equals height for a square view, both the orthographic size times two.
        float w = h; //build.game aspoect = 1:1
        this.transform.localScale = new Vector3(w, h, 1);
    }

}
