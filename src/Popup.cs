using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A popup panel (gold box, guess): it scales in when opened, its OK and Cancel buttons call the
/// actions given to Open, and Close removes it.
/// </summary>
public class Popup : MonoBehaviour
{
    public Button okButton;
    public Button cancelButton;

    public void Open(Action ok, Action cancel)
    {
        okButton.onClick.AddListener(() => ok());
        cancelButton.onClick.AddListener(() => cancel());
        // OpenPopup sets the scale to zero before calling Open.
        transform.DOScale(Vector3.one, 0.3f);
    }

    public void Close(float delay)
    {
        Destroy(gameObject, delay);
    }
}
