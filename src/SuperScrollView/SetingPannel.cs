/*
 * Drives the settings panel's buttons, each with a short DOTween punch-scale press effect. Closing
 * fires the Animator's Close trigger after the punch and deactivates the panel one second later so
 * the animation can play. The remove-ads press shows a loading image that Update hides after about
 * two seconds. That button starts disabled when the stored removeAds flag is 1.
 */
using System.Collections;
using PELRINO;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace SuperScrollView
{
    public class SetingPannel : MonoBehaviour
    {
        public Animator ani;

        int CloseParameterId;

        const string ClosedStateName = "Close";

        public GameObject removeAdBtn;

        public GameObject openShopBtn;

        public GameObject loadingImag;

        private bool isClickRestore;
        private float timer;

        public void SoundToggle()
        {
        }
        void OnEnable()
        {
            // The hash is computed on each enable and reused by SetTrigger when closing.
            CloseParameterId = Animator.StringToHash(ClosedStateName);
        }

        public void CloseSetingPannel()
        {
            if (ani == null)
            {
                return;
            }

            // The punch is 0.15 over 0.2 seconds with one vibration. The child must be named
            // exactly CloseSetingBtn, or Find returns null and this line throws.
            Tweener tweener = gameObject.transform.Find("CloseSetingBtn").transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.2f, 1, 1);
            tweener.OnComplete(() =>
            {
                ani.SetTrigger(CloseParameterId);
                StartCoroutine(DisableSetingPannel());
            });
        }


        public void OnClickRemovedAdBtn()
        {

            removeAdBtn.transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.2f, 1, 1);

            // Starts the two-second loading window. A second press while it runs doesn't reset
            // timer, so the image still hides on the first press's schedule.
            isClickRestore = true;
            UIEvent.instance.isGalleryView = true;
            loadingImag.SetActive(true);
        }

        IEnumerator DisableSetingPannel()
        {
            yield return new WaitForSeconds(1);

            gameObject.SetActive(false);
        }

        void Start()
        {

            // Start runs once per object, so a later change to removeAds isn't reflected until the
            // panel is recreated.
            if (PlayerPrefs.GetInt("removeAds", 0) == 1)
            {
                removeAdBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                removeAdBtn.GetComponent<Button>().interactable = true;
            }
        }

        public void OnClickShopBtn()
        {
            Tweener tweener = openShopBtn.transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.2f, 1, 1);
            tweener.OnComplete(() =>
            {
                UIEvent.instance.OnClickPlusBtn();
            });
        }

        void Update()
        {
            if (isClickRestore)
            {
                timer += Time.deltaTime;
                // Time accumulates across frames; at 60 fps the image hides on about the 121st
                // frame, and timer resets to 0 for the next press.
                if (timer > 2f)
                {
                    loadingImag.SetActive(false);
                    timer = 0;
                    isClickRestore = false;
                }
            }
        }
    }
}
