/*
 * Builds the gallery's buttons from the shared item list and fills each with its saved progress
 * and stored thumbnail; tapping a button hides the gallery canvas and opens that model. Start
 * begins the item-list load, and OpenGalleryCanvas later adds buttons and refreshes them, so the
 * gallery can only fill after that load.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using PrineLia;

namespace SuperScrollView
{
    /// <summary>
    /// The gallery: one button per model with its progress and thumbnail; tapping one opens that
    /// model.
    /// </summary>
    public class GridViewDemoScript : MonoBehaviour
    {
        // The item button template: a Button with children "Thumbnail" (Image) and "Progress"
        // (Text).
        public GameObject itemPrefab;

        // Where the item buttons go.
        public Transform content;

        List<GameObject> itemButtons = new List<GameObject>();

        void Start()
        {
            // Loads the item list and copies the model bundle into persistent data.
            StartCoroutine(ResourceUtil.instance.LoadJson());
        }

        public void OpenGalleryCanvas()
        {
            UIEvent.instance.galleryCanvas.GetComponent<Canvas>().enabled = true;

            List<ItemData> items = DataSourceMgr.Get.modeList;
            // Only items without a button get one: with 3 buttons and 5 items, buttons are made
            // for items 3 and 4. Buttons are never removed.
            for (int i = itemButtons.Count; i < items.Count; i++)
            {
                itemButtons.Add(CreateItemButton(items[i]));
            }
            RefreshAllShownItem();
        }

        public void RefreshAllShownItem()
        {
            List<ItemData> items = DataSourceMgr.Get.modeList;
            for (int i = 0; i < itemButtons.Count; i++)
            {
                // Button i always shows items[i], so this holds only while the list never shrinks
                // or reorders.
                RefreshItem(itemButtons[i], items[i]);
            }
        }

        GameObject CreateItemButton(ItemData data)
        {
            GameObject item = Instantiate(itemPrefab);
            item.name = "Item_" + data.id;
            item.transform.SetParent(content, false);
            item.SetActive(true);
            // Each button's listener keeps the item it was made for.
            item.GetComponent<Button>().onClick.AddListener(() => OnClickItem(data));
            return item;
        }

        void RefreshItem(GameObject item, ItemData data)
        {
            // A saved progress overrides the item's value and is written back into it; without
            // one, the item keeps its own.
            data.progress = PlayerPrefs.GetFloat(data.name + CommonConstants.Progress, data.progress);
            // Shown as a whole percentage: 0.456 becomes "46%".
            item.transform.Find("Progress").GetComponent<Text>().text = string.Format("{0:0%}", data.progress);

            string iconPath = NativeManager.GetPathInPersist("Thumbnail", data.name + ".png");
            // Without a stored thumbnail the button keeps whatever image it already has.
            if (File.Exists(iconPath))
            {
                Texture2D texture = GPGameHelper.LoadImgFromFile(iconPath);
                item.transform.Find("Thumbnail").GetComponent<Image>().sprite =
                    Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }

        void OnClickItem(ItemData data)
        {
            UIEvent.instance.galleryCanvas.GetComponent<Canvas>().enabled = false;
            NativeManager.OpenModel(data);
        }
    }
}
