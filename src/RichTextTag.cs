/*
 * Colors a fixed phrase inside the localized tag text with a rich-text color tag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RichTextTag : MonoBehaviour
{
    private void Start()
    {
        gameObject.GetComponent<Text>().text = GPLocalizeMgr.instance.GetLocalizedValue("ID_TAG_STRING").Replace("Poly Puzzle", "<color=#38b6ffff>Poly Puzzle</color>");
    }
}
