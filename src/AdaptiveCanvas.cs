/*
 * Sets the CanvasScaler reference resolution once at start: 1242x2208 when GPGameHelper.IsPhone
 * reports a phone, otherwise 1536x2048 for tablets.
 */
using PrineLia;
using UnityEngine;
using UnityEngine.UI;

public class AdaptiveCanvas : MonoBehaviour
{
    public Canvas selectCanvas;
    private void Start()
    {
        CanvasScaler scaler = selectCanvas.GetComponent<CanvasScaler>(); 
        if (GPGameHelper.IsPhone())
        {
            scaler.referenceResolution = new Vector2(1242, 2208);

        }
        else
        {
            scaler.referenceResolution = new Vector2(1536, 2048);

        }
    }
}
