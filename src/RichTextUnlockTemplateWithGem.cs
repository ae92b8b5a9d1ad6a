/*
 * Shows the localized gem-unlock template with every X replaced by 400.
 */
using UnityEngine;
using UnityEngine.UI;

public class RichTextUnlockTemplateWithGem : MonoBehaviour
{
    private void Start()
    {
        gameObject.GetComponent<Text>().text = GPLocalizeMgr.instance.GetLocalizedValue("ID_GEMS_UNLOCK_TEMPLATE").Replace("X", "400");
    }
}
