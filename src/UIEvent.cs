using System;
using System.Collections;
using UnityEngine;
using SuperScrollView;

/// <summary>
/// Screen-level UI actions on the "UIEvent" object: the shop panel, the limited-time offer, the
/// coin flights and the share screen's Next button.
/// </summary>
public class UIEvent : MonoBehaviour
{
    public static UIEvent instance;

    // The editor's main canvas (Canvas + CanvasGroup), the gallery canvas (Canvas), the shop
    // panel and the limited-time offer button.
    public GameObject mainCanvas;
    public GameObject galleryCanvas;
    public GameObject IapPanel;
    public GameObject onePurchaseBtn;

    [HideInInspector]
    public bool isNextflow;

    // True while Next leaves one model and opens the next.
    [HideInInspector]
    public bool isNextIn;

    // Set by SetingPannel; nothing reads it.
    [HideInInspector]
    public bool isGalleryView;

    GameManager gameManager;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void ShowIAP()
    {
        IapPanel.SetActive(true);
    }

    public void OnClickPlusBtn()
    {
        IapPanel.SetActive(true);
    }

    /// <summary>
    /// The limited-time offer: shows its button with TimerCount's 48-hour countdown.
    /// </summary>
    public void SaveShouldShowOnePurchaseButton()
    {
        // The first showing's countdown runs from this saved start time (TimerCount.RemainingTime),
        // kept with its date and fractions of a second so the countdown starts at 48 hours and
        // goes on across days.
        if (!PlayerPrefs.HasKey("CountTime"))
        {
            PlayerPrefs.SetString("CountTime", DateTime.Now.ToString("o"));
            PlayerPrefs.Save();
        }
        // The countdown is set before the button shows: its timer label hides the button while
        // the remaining time is 0.
        TimerCount.instance.StartCountTimer(DateTime.Now);
        onePurchaseBtn.SetActive(true);
    }

    public void StartFlyRoutine(Transform target, Transform coin, float angle, bool destroy, float speed)
    {
        StartCoroutine(FlyRoutine(target, coin, angle, destroy, speed));
    }

    /// <summary>
    /// The coin first springs out a little along the angle (degrees), then flies into the target;
    /// with destroy it is removed on arrival. A higher speed is quicker: at 10 the whole flight
    /// takes 0.7 s.
    /// </summary>
    public IEnumerator FlyRoutine(Transform target, Transform coin, float angle, bool destroy, float speed)
    {
        Vector3 start = coin.position;
        float radians = angle * Mathf.Deg2Rad;
        Vector3 direction = new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0);
        Vector3 outPos = start + direction * Vector3.Distance(start, target.position) * 0.2f;

        float t = 0;
        while (t < 1)
        {
            yield return null;
            if (!coin)
            {
                yield break;
            }
            t = Mathf.Clamp(t + Time.deltaTime * speed / 2, 0, 1);
            coin.position = Vector3.Lerp(start, outPos, t);
        }

        t = 0;
        while (t < 1)
        {
            yield return null;
            if (!coin)
            {
                yield break;
            }
            t = Mathf.Clamp(t + Time.deltaTime * speed / 5, 0, 1);
            coin.position = Vector3.Lerp(outPos, target.position, t);
        }

        if (destroy)
        {
            Destroy(coin.gameObject);
        }
    }

    /// <summary>
    /// Opens the first model of the gallery list that has no saved progress, leaving the open
    /// model first.
    /// </summary>
    public void OnClickNextButton()
    {
        if (isNextIn)
        {
            return;
        }
        StartCoroutine(NextRoutine());
    }

    IEnumerator NextRoutine()
    {
        ItemData next = null;
        foreach (ItemData data in DataSourceMgr.Get.modeList)
        {
            if (!PlayerPrefs.HasKey(data.name + CommonConstants.Progress))
            {
                next = data;
                break;
            }
        }
        if (next == null)
        {
            yield break;
        }

        isNextIn = true;
        FaderControl fade = gameManager.uiManager.fade;
        if (gameManager.mainGameObject != null)
        {
            // RenewLoadModel returns once its fade has begun; the old model goes while the screen
            // is covered, so the next one loads after that fade.
            yield return StartCoroutine(gameManager.RenewLoadModel());
            yield return new WaitForSeconds(fade.durationFade);
        }

        NativeManager.OpenModel(next);

        // The new model is set up while the load's fade covers the screen; isNextIn holds until
        // then.
        yield return new WaitForSeconds(fade.durationFade);
        isNextIn = false;
    }
}
