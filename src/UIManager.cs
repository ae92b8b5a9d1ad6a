/*
 * Runs the painting screen's interface. It sizes a world-space bottom bar from the orthographic
 * camera and the screen width, and it lays out polygon pieces in that bar with MovePolygon
 * components. It also switches the main, share and world canvases as the player moves between
 * painting, AR, sharing and the guess panel. Bomb, guess and guess-price counts are kept in
 * PlayerPrefs, and their setters save the value and redraw the matching widgets. A Timer coroutine
 * counts seconds toward a rewarded-ad gold button. The ad callbacks and the static
 * GPAdsManager.rewardType decide which reward is pending, and guesses are checked against
 * GameManager.answer and then charged.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using SuperScrollView;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// AddBlank and AddGameObjectToUI wrap currentIndex back to 0 once it reaches this count. It
    /// does not limit how many pieces the bottom bar holds.
    /// </summary>
    public static int maxElementCount = 10;

    [Header("Object References")]
    public FaderControl fade;
    public CanvasGroup mainCanvas;
    public CanvasGroup shareCanvas;
    public CanvasGroup worldCanvas;
    public Canvas commonCanvas;
    public GameObject numberPrefab;
    public Button backBtn;
    public Button nextBtn;    
    public Camera uiCamera;
    public Text progressText;

	[HideInInspector]
	public Rect tipRect;

    [Header("Materials")]
    public Material shadowMat;

	[Header("AR Status")]
	public Button arButton;
	public Sprite normalARSprite;
	public Sprite closeARSprite;

	private Image progressImg;
	public Image backBtnImg;
	private int currentIndex = 0;

	/// <summary>
	/// Padding that ResetBottomBarPos adds on both sides of the bar, in pixels before scaling. It
	/// is also counted twice in the bar's height.
	/// </summary>
	private float margin = 10;
	/// <summary>
	/// Gap before the first piece and after the last one. AddGameObjectToUI counts it twice in the
	/// bar width.
	/// </summary>
	private float itemLeftOrRight = 100;

	[HideInInspector]
	public float itemSpace = 100;
	/// <summary>
	/// Gap between the five slots that ResetBottomBarPos uses to derive itemWidth.
	/// </summary>
	private float space = 10;

	/// <summary>
	/// World units per screen pixel, set by ResetBottomBarPos. AddGameObjectToUI divides measured
	/// mesh widths by it to get canvas units.
	/// </summary>
	private float scaleFactor = 1;

	[HideInInspector]
	public float itemWidth;
    [HideInInspector]
	public GameObject bottomBar;

	/// <summary>
	/// Distance each bottom-bar child is raised by MoveUpBottomBar. That method sets it to 60
	/// before using it.
	/// </summary>
	public float senderMoveUp = 70;
	/// <summary>
	/// Extra height of the bottom canvas. originBottomPos holds the base that Reset sets, so
	/// MoveUpBottomBar adds its offset to the base rather than to an earlier move.
	/// </summary>
	private float bottomOffset;
	private float originBottomPos;

    private Transform canvasParent;

    private bool isTipEnabled;

	int toggleLeftOrRight = 50;
	int toggleSpace = 30;
	int toggleWidth = 104;
    public int curtoggleIndex = -1;

    [HideInInspector]
    public RectTransform tipImage;
    public RectTransform resetCameraBtn;

    [HideInInspector]
    public Animator tipAnimator;

    private Text tipText;

    private bool isSupportAR = false;

    [Header("Tip reference")]
    public GameObject tipNumAddImage;
    public GameObject tipNumText;

    [Header("Popup prefab")]
    public GameObject commentPopupPrefab;
    public GameObject rewardPopUPPrefab;
    public GameObject tutorialPopUpPrefab;
    GameObject commentBox_Panel;

    public Action commentPopUP_OK;
    public Action commentPopUp_Cancel;
    public Action rewardPopUp_OK;
    public Action reWardPopUp_Cancel;
    public Action tutorialPopUp_OK;
    public Action tutorialPopUp_Cancel;

    private Vector3 bottomBarPos;
    private float timer;

    /// <summary>
    /// Stored in PlayerPrefs under "CommentBoxPopUps" with a default of 0. Each set saves at once.
    /// </summary>
    public int commentBoxPopUps {
        get { 
            return PlayerPrefs.GetInt("CommentBoxPopUps", 0); 
        }
        set {
            PlayerPrefs.SetInt("CommentBoxPopUps", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Switches the bomb button between its count text and its add image. Only visibility changes;
    /// the stored count stays the same.
    /// </summary>
    public bool TipEnabled
    {
        get { return isTipEnabled; }
        set { 
            isTipEnabled = value;
            if (isTipEnabled)
            {
                tipNumText.SetActive(true);
                tipNumAddImage.SetActive(false);
            }
            else
            {
                tipNumText.SetActive(false);
                tipNumAddImage.SetActive(true);
            }
        }
    }

    int bombNumber;
    public int BombNumber
    {
        // The getter reads PlayerPrefs again on every call, with a default of 3, and caches the
        // result in bombNumber, so the saved value is the source of truth. The setter saves first
        // and then redraws. A value of zero or less clears the text and shows the add image. For
        // example, setting 2 saves 2 and shows "2".
        get { return bombNumber = PlayerPrefs.GetInt("bombNumber", 3); }
        set {
            bombNumber = value;
            PlayerPrefs.SetInt("bombNumber", bombNumber);
            PlayerPrefs.Save();
            if (BombNumber <= 0)
            {
                bombNumber = 0;
                TipEnabled = false;
                tipText.text = string.Empty;
            }
            else
            {
                TipEnabled = true;
                tipText.text = string.Empty + bombNumber;
            }
        }
    }

    int guessNumber;
    public int GuessNumber
    {
        // Works like BombNumber with a default of 1. A value of zero or less turns GuessEnable
        // off, so the price badge replaces the count.
        get { return guessNumber = PlayerPrefs.GetInt("GuessNumber", 1); }
        set
        {
            guessNumber = value;
            PlayerPrefs.SetInt("GuessNumber", guessNumber);
            PlayerPrefs.Save();
            if (guessNumber <= 0)
            {
                guessNumber = 0;
                GuessEnable = false;
                guessNum_Text.text = string.Empty;
            }
            else
            {
                GuessEnable = true;
                guessNum_Text.text = string.Empty + value;
            }
        }
    }

    bool isGuessEnable;
    /// <summary>
    /// On shows the count text with the stored GuessNumber. Off shows the price background with
    /// GuessPrice, so the button always shows either free guesses or their gold cost.
    /// </summary>
    public bool GuessEnable
    {
        get { return isGuessEnable; }
        set
        {
            isGuessEnable = value;
            if (isGuessEnable)
            {
                guessNum_Text.gameObject.SetActive(true);
                guessPriceBG_Image.gameObject.SetActive(false);
                guessNum_Text.text = GuessNumber.ToString();
            }
            else
            {
                guessNum_Text.gameObject.SetActive(false);
                guessPriceBG_Image.gameObject.SetActive(true);
                guessPrice_Text.text = GuessPrice.ToString();
            }
        }
    }

    int guessPrice;
    public int GuessPrice
    {
        // The key is prefixed with modelName, so each model keeps its own price, starting at 200.
        // ClickGuessOk raises it by RemoteConfig.GuessWordPriceStack after each guess paid with
        // gold.
        get { return PlayerPrefs.GetInt(modelName + "GuessPrice", 200); }
        set
        {
            guessPrice = value;
            PlayerPrefs.SetInt(modelName + "GuessPrice", guessPrice);
            PlayerPrefs.Save();
            guessPrice_Text.text = GuessPrice.ToString();
        }
    }

    public ScrollRect scrollRect;
    GameManager gameManager;

    public GameObject scrollView;

    [HideInInspector]
    public float bottomBarWidth;

	[Header("Tip HightLight")]
	public Color num_Hight;
    public Color num_Normal;

	public Image tip_Frame;
    public Image tip_Light;
    public Image tip_Add;
    public Text tip_Number;

	public GameObject tutorialButton;

	/// <summary>
	/// A change in gold restarts the reward timer through RefreshRewardTime, and the gold box
	/// signal redraws the box button. OnDestroy removes both handlers from these static events.
	/// </summary>
	private void OnEnable()
	{
		GoldManager.whenNumberOfGoldChanges += RefreshRewardTime;
		GoldCoinsBox.refreshUI += RefreshGoldCoinBoxUI;
	}

	private void OnDestroy()
	{
		GoldManager.whenNumberOfGoldChanges -= RefreshRewardTime;
		GoldCoinsBox.refreshUI -= RefreshGoldCoinBoxUI;
	}

	// Use this for initialization
	void Start () {
        // References are resolved before Reset runs, because Reset lays out bottomBar and its
        // BombNumber setter writes tipText.
        bottomBarWidth = 0f;
        scrollRect = scrollRect.GetComponent<ScrollRect>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        canvasParent = mainCanvas.transform.parent;
        progressImg = nextBtn.transform.GetChild(0).GetComponent<Image>();
        backBtnImg = backBtn.GetComponent<Image>();
        // The bar is the first child three levels down in the world canvas. Every child of it is
        // treated as a piece by the layout, drag and clear methods.
        bottomBar = worldCanvas.transform.GetChild(0).GetChild(0).GetChild(0).gameObject;
        tipImage = worldCanvas.transform.Find("BombBtn").GetComponent<RectTransform>();
        resetCameraBtn = worldCanvas.transform.Find("ResetCamera").GetComponent<RectTransform>();
        tipAnimator = tipImage.GetComponent<Animator>();
        tipText = tipImage.Find("TipNumberText").GetComponent<Text>();

        // OpenPopup parents every popup under this canvas.
        m_canvas = mainCanvas.GetComponent<Canvas>();

        // Passing true skips the gold box refresh that Reset does on later rounds.
        Reset(true);

        GuessNumber = PlayerPrefs.GetInt("GuessNumber", 1);

		tip_Frame = tip_Frame.GetComponent<Image>();
        tip_Light = tip_Light.GetComponent<Image>();
        tip_Add = tip_Add.GetComponent<Image>();
        tip_Number = tip_Number.GetComponent<Text>();

		// Hides the three action buttons and sets the bomb progress fill before any progress
		// update runs.
		RefreshUI();

		// RewardLoaded and OnCloseReward react to rewarded-video events for the pending reward
		// type.
		GPAdsManager.instance.OnRewardLoaded += RewardLoaded;
		GPAdsManager.instance.OnCloseRewardVideo += OnCloseReward;
        if (GoldManager.Instance == null)
        {
            return;
        }
	}

    /// <summary>
    /// Grows the bottom canvas to its base height plus pixelOffset plus 60, and raises every piece
    /// by 60. For example, pixelOffset 50 with base 50 gives bottomOffset 160. Pieces move relative
    /// to where they are, while the canvas height is recomputed from originBottomPos. The piece
    /// being dragged then takes the new bar height as its return point. If it is animating,
    /// GameManager is told through isMoveUp.
    /// </summary>
    public void MoveUpBottomBar(int pixelOffset)
    {
        pixelOffset += 60;
        bottomOffset = originBottomPos + pixelOffset;
        ResetBottomBarPos();
        senderMoveUp = 60;
        foreach (Transform t in bottomBar.transform)
        {
            Vector3 pos = t.localPosition;
            t.localPosition = new Vector3(pos.x, pos.y + senderMoveUp, pos.z);
        }

        if (gameManager.movePolygon != null)
        {
            gameManager.movePolygon.originPosition = new Vector3(gameManager.movePolygon.originPosition.x, bottomBar.transform.GetChild(0).transform.position.y, gameManager.movePolygon.originPosition.z);
            if (MovePolygon.isAnimating)
            {
                gameManager.isMoveUp = true;
            }
        }
    }

    /// <summary>
    /// true resumes the "focuspulse" animation at normal speed. false freezes it, at normalized
    /// time 0 when onTip is set and at 0.25 otherwise.
    /// </summary>
    public void EnableTipAnimation(bool enabled, bool onTip)
    {
        if (enabled)
        {
            tipAnimator.speed = 1;
        }
        else
        {
            if (onTip)
            {
                tipAnimator.Play("focuspulse", -1, 0.0f);
                tipAnimator.speed = 0;
            }
            else
            {
                tipAnimator.Play("focuspulse", -1, 0.25f);
                tipAnimator.speed = 0;
            }
        }
    }

    /// <summary>
    /// The world canvas is both deactivated and has its Canvas disabled, so turning only one back
    /// on does not show it.
    /// </summary>
    public void ClearAllCanvas()
    {
        arButton.gameObject.SetActive(false);
		shareCanvas.GetComponent<Canvas> ().enabled = false;
		mainCanvas.GetComponent<Canvas> ().enabled = false;
        worldCanvas.gameObject.SetActive(false);
		worldCanvas.GetComponent<Canvas> ().enabled = false;
    }

    /// <summary>
    /// Rebuilds the bar layout at a base offset of 50 and empties the bar. It then reloads bomb and
    /// guess counts through their setters so the widgets redraw. The main canvas is enabled only
    /// once the first tutorial is complete. hasShowRewardGuess is cleared so the reward-guess
    /// button may appear again this round.
    /// </summary>
    public void Reset(bool isStart, bool AREnabled = false)
    {
        bottomOffset = 50;
        originBottomPos = bottomOffset;
        ResetBottomBarPos();
        ClearBottomBar();
        
        TipEnabled = true;

        BombNumber = PlayerPrefs.GetInt("bombNumber", 3);
        GuessNumber = PlayerPrefs.GetInt("GuessNumber", 1);
        shareCanvas.GetComponent<Canvas>().enabled = false;
        if (Tutorial.Instance.LoadTutorial1IsComplate())
            mainCanvas.GetComponent<Canvas>().enabled = true;
        worldCanvas.gameObject.SetActive(true);
        worldCanvas.GetComponent<Canvas>().enabled = true;

        isSupportAR = AREnabled;
        if (AREnabled)
        {
            arButton.gameObject.SetActive(true);
        }
        else
        {
            arButton.gameObject.SetActive(false);
        }

        hasShowRewardGuess = false;
        if(!isStart)
        {
            RefreshGoldCoinBoxUI();
        }
    }

    /// <summary>
    /// Entering AR hides the back, OK, reset-camera and tutorial buttons and the world canvas.
    /// Leaving AR restores only the first two and the world canvas. Choosing the close sprite also
    /// hides the reset-camera button.
    /// </summary>
    public void EnableARPanel(bool enabled, bool arSpriteNormal = false)
    {
        var backBtnObject = mainCanvas.transform.Find("BackBtn").gameObject;
        var okBtnObject = mainCanvas.transform.Find("OKBtn").gameObject;
        if (enabled) {
            backBtnObject.SetActive(false);
            okBtnObject.SetActive(false);
            worldCanvas.gameObject.SetActive(false);
            resetCameraBtn.gameObject.SetActive(false);
            tutorialButton.gameObject.SetActive(false);
        }
        else {
            backBtnObject.SetActive(true);
            okBtnObject.SetActive(true);
            worldCanvas.gameObject.SetActive(true);
        }
        if (arSpriteNormal) {
			arButton.GetComponent<Image>().sprite = normalARSprite;
		}
		else {
			arButton.GetComponent<Image>().sprite = closeARSprite;
            resetCameraBtn.gameObject.SetActive(false);
		}

        uiCamera.enabled = false;
        uiCamera.enabled = true;
    }

	/// <summary>
	/// Moves the slot index forward without adding a piece. The index wraps before it is
	/// incremented, so after the call it lies from 1 to maxElementCount.
	/// </summary>
	public void AddBlank()
	{
		if (currentIndex >= maxElementCount)
		{
			currentIndex = 0;
		}

		currentIndex++;
	}

	/// <summary>
	/// Scales the piece so its largest mesh extent fills 80% of itemWidth. For example, itemWidth
	/// 200 and extent 2 give scale 80. The piece is appended to the bar and its scaled width is
	/// added to bottomBarWidth. The bar is then widened to fit and the piece is centred in the new
	/// space.
	/// </summary>
	public void AddGameObjectToUI(int faceId, GameObject polyObject, int number)
	{
		if (currentIndex >= maxElementCount)
		{
			currentIndex = 0;
		}

        polyObject.name = "Poly" + faceId;

        Mesh mesh = polyObject.GetComponent<MeshFilter>().mesh;
        Bounds bounds = mesh.bounds;
        // The largest extent on any axis.
        var maxExtent = Mathf.Max(bounds.size.x, bounds.size.y, bounds.size.z);

        // scale
        Vector3 scale = Vector3.one * itemWidth / maxExtent * 0.8f;
        // SetParent puts the piece last, so the sibling index equals the number of pieces already
        // under the bar.
        polyObject.transform.SetParent(bottomBar.transform);
        int siblingIndex = polyObject.transform.GetSiblingIndex();
        MovePolygon movePolygon = polyObject.AddComponent<MovePolygon>();
        polyObject.transform.localScale = scale;

        // The width is measured after localScale is set, and it is converted to canvas units
        // through scaleFactor.
        Rect meshRect = mesh.ToRect(polyObject.transform);
        movePolygon.itemWidth = meshRect.width / scaleFactor;
        bottomBarWidth += movePolygon.itemWidth;
        // Width is twice the end gap, plus one itemSpace per gap between pieces, plus all piece
        // widths. For example, with defaults and pieces 50 and 60 wide, the second piece gives 200
        // + 100 + 110 = 410.
        bottomBar.GetComponent<RectTransform>().sizeDelta = new Vector2(itemLeftOrRight * 2 + (siblingIndex + 1) * itemSpace - itemSpace + bottomBarWidth, 0);

        float x, y;

        float z = 0;
        if (GameManager.IsBannerShowed)
        {
            // The centre is measured from the left end. For the second piece above it is 100 + 100
            // + 110 - 30 = 280, so its right edge at 310 plus the 100 end gap meets the bar width
            // of 410. A shown banner shifts it 60 further right.
            x = itemLeftOrRight + siblingIndex * itemSpace + bottomBarWidth - movePolygon.itemWidth / 2 + 60f;
        }
        else {
            x = itemLeftOrRight + siblingIndex * itemSpace + bottomBarWidth - movePolygon.itemWidth / 2;
        }
        y = 0;
        z = -100;

        var pos = new Vector3(x, y, z);
        polyObject.transform.localPosition = pos;
        currentIndex = currentIndex + 1;
        var polyColor = polyObject.GetComponent<Renderer>().material.color;
        movePolygon.faceIndex = faceId;

        // The label shows the face index plus one, so face 0 is shown as 1.
        movePolygon.AddNumber(polyObject.transform, movePolygon.faceIndex + 1, polyColor, numberPrefab);

        movePolygon.faceID = faceId;
	}

	private void FinishItween()
	{
		isMoving = false;
	}

    public bool isMoving;
	public bool isDrag;

    RectTransform progressImg_rect;
    /// <summary>
    /// The fill height is the parent height times (1 + progress). For example, parent 100 and
    /// progress 0.5 give 150. The next button is enabled only when progress reaches 1.
    /// </summary>
    public void UpdateProgress(float progress)
    {
        progressImg_rect = progressImg.GetComponent<RectTransform>();
        var parentHeight = progressImg_rect.transform.parent.GetComponent<RectTransform>().rect.height;
        progressImg_rect.sizeDelta = new Vector2(progressImg_rect.sizeDelta.x, parentHeight + parentHeight * progress);
        if (progress >= 1)
        {
            nextBtn.enabled = true;
        }
        else
        {
            nextBtn.enabled = false;
        }

        if (progress >= 1)
        {
            progress = 1;
        }
        else if (progress >= 0.99f && progress < 1)
        {
            progress = 0.99f;
        }

        progressText.text = string.Format("{0:0%}", progress);

        //Guess
        if (progress >= RemoteConfig.PercentageOfGuess / 100.0f)
        {
            guess_Button.gameObject.SetActive(true);
            if (!Tutorial.Instance.LoadTutorial2IsComplate() && !tipGuessHasShowed)
            {
                Tutorial.Instance.ShowUseGuess();
                tipGuessHasShowed = true;
            }
        }
        else
        {
            guess_Button.gameObject.SetActive(false);
        }

        // The reward-guess button appears at most once per Reset. It needs no free guesses, gold
        // not above the price, no stored watch flag for this model, a loaded ad and no successful
        // guess yet.
        if (hasShowRewardGuess) return;
        if (progress >= RemoteConfig.GiftGuessWordAppear / 100.0f
            && GuessNumber <= 0 
            && GoldManager.Instance.GoldNumber <= GuessPrice
            && !LoadModelHasWatchGuessReward()
            && GPAdsManager.instance.IsAvailableRewardVideo()
            && !isGuessSuccess)
        {
            hasShowRewardGuess = true;
            rewardGuess_Button.gameObject.SetActive(true);
            // Started by name so StopCoroutine with the same string can stop it.
            StartCoroutine("RewardGuessButtonShowTime", RemoteConfig.RewardButtonTimeKeeping);
        }
    }

    /// <summary>
    /// Below a zoom of 0.17 the back button fades as the zoom grows: alpha = Lerp(1, 0, zoom × 5).
    /// For example, zoom 0.1 gives alpha 0.5. Above it, the back button is off and the reset-camera
    /// button is shown. In AR mode both stay hidden.
    /// </summary>
    public void UpdateBackBtnStatus(float zoomPercent)
    {
        if (zoomPercent < 0.17f)
        {
            if (gameManager.isARMode)
            {
                backBtnImg.enabled = false;
                resetCameraBtn.gameObject.SetActive(false);
                return;
            }
            backBtnImg.enabled = true;
            backBtn.interactable = true;
            var color = backBtnImg.color;
            color.a = Mathf.Lerp(1f, 0f, zoomPercent * 5);
            backBtnImg.color = color;
            StartCoroutine(ResetCameraBtnAnimation(false));
        } else
        {
            if (gameManager.isARMode) {
                backBtnImg.enabled = false;
                resetCameraBtn.gameObject.SetActive(false);
                return;
            }
            backBtnImg.enabled = false;
            backBtn.interactable = false;
            StartCoroutine(ResetCameraBtnAnimation(true));
        }
    }

    /// <summary>
    /// Hiding happens only while the button is active. The "Hide" trigger gets 0.2 s to play before
    /// deactivation, so repeated hide calls do nothing once it is off.
    /// </summary>
    IEnumerator ResetCameraBtnAnimation(bool show)
    {
        if(show)
        {
            resetCameraBtn.gameObject.SetActive(true);
            resetCameraBtn.GetComponent<Animator>().SetTrigger("Show");

        }else
        {
            if (resetCameraBtn.gameObject.activeSelf)
            {
                resetCameraBtn.GetComponent<Animator>().SetTrigger("Hide");
                yield return new WaitForSeconds(0.2f);
                resetCameraBtn.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so the removed pieces stay under bottomBar
    /// until then. The bar slides back to x 0, and the gift timer count is reset.
    /// </summary>
    public void ClearBottomBar()
	{
		foreach (Transform child in bottomBar.transform)
		{
			Destroy(child.gameObject);
		}
		currentIndex = 0;
        bottomBarWidth = 0f;
        bottomBar.transform.localPosition = new Vector3(0, bottomBar.transform.localPosition.y, bottomBar.transform.localPosition.z);
        if (rewardGold_Button.gameObject.activeSelf)
        {
            rewardGold_Button.gameObject.SetActive(false);
        }
        refrashTimer = 0;

    }

    /// <summary>
    /// Sets every piece's Collider. Each child of bottomBar is expected to have one.
    /// </summary>
    public void EnableBottombarDrag(bool enabled)
	{
		// Enabling calls off the disable that OpenPopup has put off.
		if (enabled)
		{
			CancelInvoke("DisableBottomBar");
		}
		foreach (Transform child in bottomBar.transform)
		{
			child.GetComponent<Collider>().enabled = enabled;
		}
	}

    /// <summary>
    /// Hides all screen canvases before fading, and FaderControl runs the callback.
    /// </summary>
    public void GotoRecordVideoView(FaderControl.Callback0 callback)
    {
        mainCanvas.GetComponent<Canvas>().enabled = false;

        worldCanvas.gameObject.SetActive(false);

        shareCanvas.GetComponent<Canvas>().enabled = false;
        if (isSupportAR)
        {
			arButton.gameObject.SetActive(false);
		}
        fade.Fade(callback);
    }

    /// <summary>
    /// Counts the models that follow the leading run with saved progress. For example, 5 models
    /// with the first two saved give nextCount 3. The next-model button fades in after 1.5 s, or it
    /// is hidden when every model is saved.
    /// </summary>
    public void FadeInShareCanvas()
    {
        shareCanvas.GetComponent<Canvas>().enabled = true;
        fade.FadeInPanel(shareCanvas, () =>
        {
            if (isSupportAR)
            {
                arButton.gameObject.SetActive(true);
            }
        });

        rewardGuess_Button.gameObject.SetActive(false);

        nextTemolateBtn.GetComponent<CanvasGroup>().alpha = 0;
        nextCount = DataSourceMgr.Get.modeList.Count;
        foreach (ItemData data in DataSourceMgr.Get.modeList)
        {
            if(PlayerPrefs.HasKey(data.name + CommonConstants.Progress))
            {
                nextCount -= 1;
            }else
            {
                break;
            }
        }

        if(nextCount >= 1)
            Invoke("FadeNextButton", 1.5f);
        else
            nextTemolateBtn.gameObject.SetActive(false);
        // The completion tutorial check runs 1 s after the share screen opens.
        Invoke("ShowAllComplate", 1.0f);
    }

    void FadeNextButton()
    {
        var canvasGroup = nextTemolateBtn.GetComponent<CanvasGroup>();
        fade.FadeInPanel(canvasGroup, null);

        if (IsJumpToOther) return;
    }

    public void ShowAllComplate()
    {
        if (!Tutorial.Instance.LoadTutorial2IsComplate())
        {
            Tutorial.Instance.ShowTutorial2Complate();
        }
    }

    /// <summary>
    /// The share canvas goes off at once. Main and world canvases return inside the fade callback.
    /// </summary>
    public void GotoMainView()
    {
        shareCanvas.GetComponent<Canvas>().enabled = false;

        fade.Fade(() =>
        {
            mainCanvas.GetComponent<Canvas>().enabled = true;

            worldCanvas.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Every direct child except the one named "ARButton" is hidden. RestoreElementInShare shows
    /// all children again, that one included.
    /// </summary>
    public void HideElementInShare()
	{
		foreach (Transform ele in shareCanvas.transform) {
			if (ele.name.Equals("ARButton")) {
				continue;
			}
			ele.gameObject.SetActive(false);
		}
	}

	public void RestoreElementInShare()
	{
		foreach (Transform ele in shareCanvas.transform)
		{
			ele.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// scaleFactor is world height over pixel height. For example, orthographicSize 5 on a
	/// 1000-pixel screen gives 10/1000 = 0.01. The canvas is sized in pixels, scaled by that factor
	/// and anchored at the bottom edge. With width 1000 and offset 50, height = 200 + 20 + 40 + 50
	/// = 310 and itemWidth = (1000 - 20 - 40)/5 = 188.
	/// </summary>
	private void ResetBottomBarPos()
	{
		var orthoHeight = Camera.main.orthographicSize * 2;
		scaleFactor = orthoHeight / Screen.height;
		var rect = worldCanvas.GetComponent<RectTransform>();
		float width = Screen.width;
		var height = width / 5 + margin * 2 + 40 + bottomOffset;
		rect.localScale = Vector3.one * scaleFactor;
		rect.sizeDelta = new Vector2(width, height);
		rect.anchoredPosition = new Vector2(0, -Camera.main.orthographicSize);
        itemWidth = (width - margin * 2 - 4 * space) / 5;

		tipRect = new Rect();
	}

    /// <summary>
    /// Set when UpdateProgress shows the reward-guess button, and cleared by Reset.
    /// </summary>
    bool hasShowRewardGuess;
    public bool tipGuessHasShowed;

    [HideInInspector]
    public static bool IsJumpToOther = false;
    GameObject GoldBoxPanel;
    GameObject GuessPanel;
    public bool isGuessSuccess;

    /// <summary>
    /// Stopping the countdown also skips the coin flight and the pool reward at its end.
    /// </summary>
    public void GetRewardGold()
	{
		if (GPAdsManager.instance.IsAvailableRewardVideo()) {
            gameManager.isShowReward = true;
            GPAdsManager.instance.ShowRewarded(GPAdsManager.RewardType.Gold);
            StopCoroutine("RewardGoldButtonShowTime");
		}
	}

    /// <summary>
    /// HideRewardGuessButton also writes the per-model flag through SaveModelHasWatchGuessReward
    /// with its default argument.
    /// </summary>
    public void GetRewardGuess()
    {
        if (GPAdsManager.instance.IsAvailableRewardVideo())
        {
            gameManager.isShowReward = true;
            GPAdsManager.instance.ShowRewarded(GPAdsManager.RewardType.Guess);
            StopCoroutine("RewardGuessButtonShowTime");
            HideRewardGuessButton();
        }
    }

	[HideInInspector]
	public float refrashTimer = 0;

	#region 金币计算

	public GameObject goldBoxEffect;
	public Transform targetRect;

	public Image nextTemolateBtn;

	/// <summary>
	/// The popup opens only when the box holds coins.
	/// </summary>
	public void OpenGoldBox()
	{
		if (GoldCoinsBox.Instance.Cur_GoldCoinsNumber <= 0) return;

		GoldBoxPanel = OpenPopup(GoldBoxPanel_Pre, ClickGoldBoxOk, ClickGoldBoxCancel);
	}

	/// <summary>
	/// Does nothing when the pool has no reward. Otherwise it plays the gold-box rewarded ad, or
	/// shows a try-later toast when no ad is ready.
	/// </summary>
	void ClickGoldBoxOk()
	{
		if (GoldCoinsBox.Instance.RewardNumToGetGoldOfPool() <= 0) return;
		Analytics.LogAdjustEvent("e4xdlr");
		if (GPAdsManager.instance.IsAvailableRewardVideo())
		{
			gameManager.isShowReward = true;
			GPAdsManager.instance.ShowRewarded(GPAdsManager.RewardType.GoldBox);
		}
		else
		{
			Toast.instance.ShowMessage(GPLocalizeMgr.instance.GetLocalizedValue("ID_TRY_LATER"), 1.5f);
		}
	}

	/// <summary>
	/// Re-enabling drag also calls off the delayed disable that OpenPopup queued.
	/// </summary>
	void ClickGoldBoxCancel()
	{
		if (null != GoldBoxPanel && null != GoldBoxPanel.GetComponent<Popup>())
		{
			GoldBoxPanel.GetComponent<Popup>().Close(0.2f);
		}
		EnableBottombarDrag(true);
	}

	public void OpenGuessPanel()
	{
        // A guess paid by a watched ad opens the panel without charging; the reward type is kept
        // until the guess is checked or cancelled, which clear it so it cannot be used twice.
        if (GPAdsManager.rewardType == GPAdsManager.RewardType.Guess)
        {
            GuessPanel = OpenPopup(guessPanel_Pre, ClickGuessOk, ClickGuessCancel);
            OpenGuessToCloseAllUI();
            Analytics.LogFacebookFirebaseEvent("Usage_Guess", null);
        }else if(GuessNumber >= 1 || GoldManager.Instance.goldNum >= GuessPrice)
        {
            GuessPanel = OpenPopup(guessPanel_Pre, ClickGuessOk, ClickGuessCancel);
            OpenGuessToCloseAllUI();
            Analytics.LogFacebookFirebaseEvent("Usage_Guess", null);
        }else
        {
            UIEvent uiEvent = GameObject.Find("UIEvent").GetComponent<UIEvent>();
            uiEvent.ShowIAP();
            Analytics.LogFacebookFirebaseEvent("Iap_View", null);
        }

        // During the second tutorial the answer tip replaces the use-guess tip, and the panel's
        // first child is hidden.
        if (!Tutorial.Instance.LoadTutorial2IsComplate())
        {
            Tutorial.Instance.HideTipUseGuess();
            Tutorial.Instance.ShowTipAnswer();
            GuessPanel.transform.GetChild(0).gameObject.SetActive(false);
            
        }
    }

	/// <summary>
	/// Fades the main panel out over 0.4 s and then deactivates it. Every named reward coroutine is
	/// stopped, so timers and countdowns halt until GuessOverToOpenAllUI calls RefreshRewardTime.
	/// </summary>
	void OpenGuessToCloseAllUI()
	{
		worldCanvas.gameObject.SetActive(false);
        rewardGold_Button.gameObject.SetActive(false);

        var mainCanvasGroup = mainCanvas.transform.Find("Panel").GetComponent<CanvasGroup>();
        mainCanvasGroup.alpha = 1;
        DOTweenModuleUI.DOFade(mainCanvasGroup, 0, 0.4f).OnComplete(() => {
            mainCanvasGroup.gameObject.SetActive(false);
        });
        StopAllRoutine();
		rewardGold_Button.gameObject.SetActive(false);
		rewardGuess_Button.gameObject.SetActive(false);
		goldBoxEffect.gameObject.SetActive(false);
	}

	
	/// <summary>
	/// Fades the whole main group out over 1 s. It then disables the canvas and restores the inner
	/// Panel that OpenGuessToCloseAllUI faded out.
	/// </summary>
	void CloseMain()
	{
		
		var fadeTween = DOTweenModuleUI.DOFade(mainCanvas.GetComponent<CanvasGroup>(), 0, 1);
		fadeTween.OnComplete(() =>
		{
			mainCanvas.transform.Find("Panel").GetComponent<CanvasGroup>().alpha = 1;
			mainCanvas.GetComponent<Canvas>().enabled = false;
			mainCanvas.transform.Find("Panel").gameObject.SetActive(true);
		});
	}

	/// <summary>
	/// The main panel becomes active at once and fades back in over 0.75 s after a 0.1 s delay.
	/// RefreshRewardTime restarts the gift timer.
	/// </summary>
	void GuessOverToOpenAllUI()
	{
		worldCanvas.gameObject.SetActive(true);
		EnableBottombarDrag(true);
		var mainCanvasGroup = mainCanvas.transform.Find("Panel").GetComponent<CanvasGroup>();
		
		mainCanvasGroup.gameObject.SetActive(true);
        TimerSchedule.Schedule(this, 0.1f, ()=>
        {
            DOTweenModuleUI.DOFade(mainCanvasGroup, 1, 0.75f);
        });
		RefreshRewardTime();

	}

	/// <summary>
	/// In the second tutorial with input incomplete, this waits for the answer tip and then types
	/// the answer into the fields and succeeds. Otherwise it joins the inputs and compares them
	/// with the answer without spaces, ignoring case, so "ICECREAM" matches "ice cream". During the
	/// tutorial any input passes.
	/// </summary>
	void ClickGuessOk()
	{
		if (null == GuessPanel) return;
		GuessWord guessWord = GuessPanel.GetComponent<GuessWord>();
        if (!guessWord.isInputConplate && !Tutorial.Instance.LoadTutorial2IsComplate()) {
            if (!Tutorial.Instance.isShowTipAnswer) return;
            string answerLetters = GameManager.answer.Replace(" ", string.Empty);
            char[] answerChars = answerLetters.ToCharArray();
            // Each field takes one letter, so the fields are expected to number no more than the
            // answer's letters.
            for (int i = 0; i < guessWord.inputFields.Count; i++)
            {
                guessWord.inputFields[i].text = answerChars[i].ToString();
            }
            Tutorial.Instance.HideTipAnswer();
            StartCoroutine(GuessSuccess());
            // Painting starts 0.8 s later, while the success effect is still playing.
            Invoke("StartGuessRoutine", 0.8f);
        }
        else {
            PELRINO.CommomUtils.HideSoftKeyboard();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < guessWord.inputFields.Count; i++)
            {
                sb.Append(guessWord.inputFields[i].text);
            }
            string inputWord = sb.ToString();
            string[] correctWordArray = GameManager.answer.Split(' ');
            StringBuilder correctSb = new StringBuilder();
            for (int i = 0; i < correctWordArray.Length; i++)
            {
                correctSb.Append(correctWordArray[i]);
            }
            if (!Tutorial.Instance.LoadTutorial2IsComplate()) {
                StartCoroutine(GuessSuccess());
                Invoke("StartGuessRoutine", 0.8f);
                if (!Tutorial.Instance.LoadTutorial2IsComplate())
                    Tutorial.Instance.HideTipAnswer();
            }
            else if (inputWord.Equals(correctSb.ToString(), StringComparison.OrdinalIgnoreCase))     //normal guess
            {
                StartCoroutine(GuessSuccess());
                Invoke("StartGuessRoutine", 0.8f);
            }
            else
            {
                if (!Tutorial.Instance.LoadTutorial2IsComplate() && GuessPanel)
                {
                    for (int i = 0; i < guessWord.inputFields.Count; i++)
                    {
                        guessWord.inputFields[i].text = string.Empty;
                    }
                }

                StartCoroutine(GuessFailed());
            }
        }
        // Charging is skipped during the tutorial. Otherwise it runs after both success and
        // failure, in this order: an ad-paid guess clears the reward type, then a free guess is
        // spent, then gold is spent and the price grows.
        if (!Tutorial.Instance.LoadTutorial2IsComplate()) return;
        if (GPAdsManager.rewardType == GPAdsManager.RewardType.Guess)
        {
            GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
        }
        else if (GuessNumber >= 1)
        {
            GuessNumber -= 1;
        }
        else if (GoldManager.Instance.goldNum >= GuessPrice)
        {
            GoldManager.Instance.DecreaseGold(GuessPrice);
            GuessPrice += RemoteConfig.GuessWordPriceStack;
        }

    }

    /// <summary>
    /// isGuessSuccess keeps UpdateProgress from offering the reward-guess button again. The
    /// sequence waits one frame, plays the effect, vibrates 100 ms, waits 0.6 s, shows the
    /// excellent text and waits 2 s before closing.
    /// </summary>
    IEnumerator GuessSuccess()
    {
        isGuessSuccess = true;
        StopCoroutine("RewardGuessButtonShowTime");
        yield return null;
        GuessPanel.GetComponent<GuessWord>().PlayGuessSuccessEffect();
        PELRINO.CommomUtils.Vibrator(100L);
        yield return new WaitForSeconds(0.6f);
        GuessPanel.GetComponent<GuessWord>().excellent_Text.SetActive(true);
        yield return new WaitForSeconds(2f);
        GuessComplateCallBack(true);
    }

    void StartGuessRoutine()
    {
        gameManager.GuessSuccessToPaint();
    }

    /// <summary>
    /// Vibrates 500 ms, shows the wrong-word toast and shakes the text box. After 0.7 s it takes
    /// the cancel path.
    /// </summary>
    IEnumerator GuessFailed()
    {
        yield return null;
        PELRINO.CommomUtils.Vibrator(500L);
        Toast.instance.ShowMessage(GPLocalizeMgr.instance.GetLocalizedValue("ID_WRONGWORD"), 1.5f);
        GuessPanel.GetComponent<GuessWord>().textBoxAni.SetTrigger("Shake");
        yield return new WaitForSeconds(0.7f);
        GuessComplateCallBack(false);
    }

    /// <summary>
    /// Success closes the panel with Close(2f) and fades out the main canvas. Failure uses
    /// ClickGuessCancel, which reopens the main UI.
    /// </summary>
    void GuessComplateCallBack(bool isSuccess)
	{
        if(isSuccess)
        {
            //答对了
            if (GPAdsManager.rewardType == GPAdsManager.RewardType.Guess)
            {
                GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
            }
            if (null != GuessPanel && null != GuessPanel.GetComponent<Popup>())
            {
                GuessPanel.GetComponent<Popup>().Close(2f);
            }
            PELRINO.CommomUtils.HideSoftKeyboard();
            CloseMain();
        }else
        {
            //答错了
            ClickGuessCancel();
        }
	}

	/// <summary>
	/// During the second tutorial this returns at once, so the panel stays open.
	/// </summary>
	void ClickGuessCancel()
	{
        if (!Tutorial.Instance.LoadTutorial2IsComplate()) return;
        if (GPAdsManager.rewardType == GPAdsManager.RewardType.Guess)
        {
            GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
        }
        if (null != GuessPanel && null != GuessPanel.GetComponent<Popup>())
		{
			GuessPanel.GetComponent<Popup>().Close(0.2f);
		}
        PELRINO.CommomUtils.HideSoftKeyboard();
        EnableBottombarDrag(true);
        GuessOverToOpenAllUI();
	}

	#endregion
	/// <summary>
	/// Ignored once placing has finished or while a piece, bomb or guess routine is running. In the
	/// first tutorial a bomb is free when allowed. Otherwise it spends a bomb, then 200 gold, and
	/// opens the purchase view if neither is available.
	/// </summary>
	public void UseBomb()
    {
        if (gameManager.isFinishPlace)
        {
            return;
        }
        if (MovePolygon.isAnimating || gameManager.isBombRoutine || gameManager.isGuessRoutine) return;

        if (!Tutorial.Instance.LoadTutorial1IsComplate())
        {
            if(Tutorial.Instance.CanUsedBomb)
            {
                gameManager.StartBomb();
            }
            return;
        }
        if(!Tutorial.Instance.HasDragPatch && !Tutorial.Instance.LoadTutorial1IsComplate()) return;
        if (Tutorial.Instance.hasShowTipUseGuess && !Tutorial.Instance.LoadTutorial2IsComplate()) return;

        if (BombNumber > 0)
        {
            BombNumber -= 1;

            gameManager.StartBomb();

        }else if (GoldManager.Instance.goldNum >= 200)
        {
            GoldManager.Instance.DecreaseGold(200);
            gameManager.StartBomb();
        }else
        {
            UIEvent uiEvent = GameObject.Find("UIEvent").GetComponent<UIEvent>();
            uiEvent.ShowIAP();
            Analytics.LogFacebookFirebaseEvent("Iap_View", null);
        }
    }


    /// <summary>
    /// Counts whole seconds into refrashTimer, starting from its current value, until the count
    /// passes time. For example, time 30 from 0 ends after 31 seconds. It then offers the gold
    /// button and resets the count.
    /// </summary>
    IEnumerator Timer(int time)
    {
        do
        {
            yield return new WaitForSeconds(1);
            refrashTimer += 1;
        } while (refrashTimer <= time);
        ShowRewardGoldButton();
        refrashTimer = 0;
    }

    /// <summary>
    /// Without a ready ad, GoldReward is marked pending so RewardLoaded shows the button once an ad
    /// loads.
    /// </summary>
    void ShowRewardGoldButton()
    {
        if (!GPAdsManager.instance.IsAvailableRewardVideo())
        {
            StopCoroutine("Timer");
            GPAdsManager.instance.rewardLoadedType = GPAdsManager.RewardLoadedType.GoldReward;
        }else
        {
            StopCoroutine("Timer");
            StartCoroutine("RewardGoldButtonShowTime", RemoteConfig.RewardButtonTimeKeeping);
            rewardGold_Button.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A closed gold ad hides the button and restarts the timer. A closed guess ad clears the type
    /// only when no guess panel is open; otherwise ClickGuessOk or ClickGuessCancel clear it.
    /// </summary>
    void OnCloseReward()
    {
        if (GPAdsManager.rewardType == GPAdsManager.RewardType.Gold)
        {
            GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
            rewardGold_Button.gameObject.SetActive(false);
            RefreshRewardTime();
        }
        else if (GPAdsManager.rewardType == GPAdsManager.RewardType.Guess && null == GuessPanel)
        {
            GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
            HideRewardGuessButton();
        }
    }

    /// <summary>
    /// Consumes the pending marker, so one load shows the gold button only once.
    /// </summary>
    void RewardLoaded()
    {
        if(GPAdsManager.instance.rewardLoadedType == GPAdsManager.RewardLoadedType.GoldReward)
        {
            GPAdsManager.instance.rewardLoadedType = GPAdsManager.RewardLoadedType.Normal;
            StartCoroutine("RewardGoldButtonShowTime", RemoteConfig.RewardButtonTimeKeeping);
            rewardGold_Button.gameObject.SetActive(true);
        }else if(GPAdsManager.instance.rewardLoadedType == GPAdsManager.RewardLoadedType.GuessReward)
        {
            GPAdsManager.instance.rewardLoadedType = GPAdsManager.RewardLoadedType.Normal;
        }
    }

    /// <summary>
    /// Ticks every 0.04 s and redraws the countdown. For example, time 5 runs while t ≤ 4.96, about
    /// 125 ticks. When it runs out, it restarts the timer, flies coins, waits 0.8 s, hides the
    /// button and adds RewardGoldNumber to the gold box pool.
    /// </summary>
    IEnumerator RewardGoldButtonShowTime(float time)
    {
        float t = 0;
        do
        {
            yield return new WaitForSeconds(0.04f);
            t += 0.04f;
            UpdateRewardGoldButton(t, time);

        } while (t <= time - 0.04f);
        RefreshRewardTime();
        yield return StartCoroutine(FlyToGoldBox());
        yield return new WaitForSeconds(0.8f);
        rewardGold_Button.gameObject.SetActive(false);
        GoldCoinsBox.Instance.AddGoldPoolNum(RemoteConfig.RewardGoldNumber);
    }

    /// <summary>
    /// Launches ten coins from the reward icon at random angles from 100 to 260. The first nine run
    /// on their own, and the tenth is awaited, so the caller waits for the last coin.
    /// </summary>
    IEnumerator FlyToGoldBox()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject go = Instantiate(goldIconPre);
            go.transform.SetParent(rewardButtonGoldIcon.parent);
            go.transform.localPosition = rewardButtonGoldIcon.localPosition;
            go.transform.localScale = Vector3.one;
            float angle = UnityEngine.Random.Range(100f, 260f);
            if (i == 9)
            {
                yield return StartCoroutine(UIEvent.instance.FlyRoutine(targetRect, go.transform, angle, true, 12f));
            }
            else
            {
                UIEvent.instance.StartFlyRoutine(targetRect, go.transform, angle, true, 10f);
            }
        }
    }

    /// <summary>
    /// Counts down in the same 0.04 s ticks as the gold button, then hides the reward-guess button.
    /// </summary>
    IEnumerator RewardGuessButtonShowTime(float time)
    {
        float t = 0;
        do
        {
            yield return new WaitForSeconds(0.04f);
            t += 0.04f;
            UpdateRewardGuessButton(t, time);

        } while (t <= time - 0.04f);
        HideRewardGuessButton();
    }

    void HideRewardGuessButton()
    {
        rewardGuess_Button.gameObject.SetActive(false);
        SaveModelHasWatchGuessReward();
    }

    /// <summary>
    /// Stored per model under the modelName prefix, as 1 for true and 0 otherwise.
    /// </summary>
    public void SaveModelHasWatchGuessReward(bool hasWhatch = false)
    {
        PlayerPrefs.SetInt(modelName + "HasWhatchRewardGuess", hasWhatch ? 1 : 0);
        PlayerPrefs.Save();
    }

    bool LoadModelHasWatchGuessReward()
    {
        return PlayerPrefs.GetInt(modelName + "HasWhatchRewardGuess", 0) == 1;
    }

    /// <summary>
    /// For example, target 5 and current 1 show "4.00" and a fill of 0.8.
    /// </summary>
    void UpdateRewardGuessButton(float cur_Time, float targetTime)
    {
        rewardGuessCountdown_Text.text = (targetTime - cur_Time).ToString("#0.00");
        rewardGuessSchedule_Image.fillAmount = 1 - cur_Time / targetTime;
    }

    void UpdateRewardGoldButton(float cur_Time, float targetTime)
    {
        rewardGoldSchedule_Image.fillAmount = 1 - cur_Time / targetTime;
        rewardGoldCountdown_Text.text = (targetTime - cur_Time).ToString("#0.00");
    }

    public void RefreshRewardTime()
    {
        StopCoroutine("Timer");
        // Low on bombs and gold uses the "not enough" interval, halved if a full interval already
        // passed; otherwise the "enough" interval, which Timer counts on from the time already
        // counted.
        if (BombNumber <= 0 && GoldManager.Instance.goldNum <= 200)
        {
            // Timer keeps counting from refrashTimer, so a count already at 60 with interval 60
            // passes Timer(30) after one second. At exactly 200 gold with no bombs, this branch
            // wins.
            if(refrashTimer >= RemoteConfig.GoldNotEnoughGiftInterval)
            {
                StartCoroutine("Timer", RemoteConfig.GoldNotEnoughGiftInterval / 2);

            }else
            {
                StartCoroutine("Timer", RemoteConfig.GoldNotEnoughGiftInterval);
            }
        }
        else if (BombNumber > 0 || GoldManager.Instance.goldNum >= 200)
        {
            StartCoroutine("Timer", RemoteConfig.GoldEnoughGiftItemInterval);
        }
    }

    #region 按钮UI显示

    private void RefreshUI()
    {
        guess_Button.gameObject.SetActive(false);
        rewardGold_Button.gameObject.SetActive(false);
        rewardGuess_Button.gameObject.SetActive(false);
        // Fill is the saved paint count over the count needed for a free bomb. For example, 3 of
        // 10 gives 0.3.
        bombSchedule_Image.fillAmount = (float)PlayerPrefs.GetInt("power_slot", 0) / RemoteConfig.PaintPiecesToGiftBomb;
        BombNumber = PlayerPrefs.GetInt("bombNumber", 3);
        if (GoldCoinsBox.Instance.LoadGoldNumOfPool() == 0)
        {
            goldBox_Button.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Recomputes the box data, then shows the button when coins remain. The glow effect shows only
    /// while the main canvas is enabled.
    /// </summary>
    public void RefreshGoldCoinBoxUI()
    {
        if (null == GoldCoinsBox.Instance) return;
        GoldCoinsBox.Instance.ResetData();
        if (GoldCoinsBox.Instance.Cur_GoldCoinsNumber > 0)
        {
            goldBox_Button.gameObject.SetActive(true);
            if (mainCanvas.GetComponent<Canvas>().enabled)
            {
                goldBoxEffect.SetActive(true);
            }
            else
            {
                goldBoxEffect.SetActive(false);
            }
        }
        else
        {
            goldBox_Button.gameObject.SetActive(false);
            goldBoxEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Stops only coroutines started by these exact names.
    /// </summary>
    public void StopAllRoutine()
    {
        StopCoroutine("Timer");
        StopCoroutine("WaitForGoldRewardLoaded");
        StopCoroutine("RewardGoldButtonShowTime");
        StopCoroutine("RewardGuessButtonShowTime");
    }
    /// <summary>
    /// Target of the delayed Invoke in OpenPopup, and it is called off by
    /// EnableBottombarDrag(true).
    /// </summary>
    void DisableBottomBar()
    {
        EnableBottombarDrag(false);
    }
    /// <summary>
    /// The popup starts at zero scale and keeps its local layout under the main canvas. Popup.Open
    /// receives the OK and cancel callbacks.
    /// </summary>
    public GameObject OpenPopup(GameObject popupPrefab, Action Ok = null, Action Cancel = null)
    {
        GameObject popup = Instantiate(popupPrefab);
        popup.SetActive(true);
        popup.transform.localScale = Vector3.zero;
        popup.transform.SetParent(m_canvas.transform, false);
        popup.GetComponent<Popup>().Open(Ok, Cancel);
        // Dragging is turned off only after the popup opens; a cancel before then calls this off.
        Invoke("DisableBottomBar", 0.6f);
        return popup;
    }
    #endregion

    #region New UI
    [Header("New UI")]
    public Button goldBox_Button;
    public Button guess_Button;
    public Text guessNum_Text;
    public Image guessPriceBG_Image;
    public Text guessPrice_Text;

    public Button rewardGold_Button;
    public Text rewardGoldNumber_Text;

    public Text rewardGoldCountdown_Text;
    public Image rewardGoldSchedule_Image;

    public Button rewardGuess_Button;
    public Text rewardGuessCountdown_Text;
    public Image rewardGuessSchedule_Image;

    public Text goldNumber_Text;

    public GameObject GoldBoxPanel_Pre;
    public GameObject guessPanel_Pre;

    public Image bombSchedule_Image;
    public Text GalleyGold_Text;
    public Text IAPGoldNumber_Text;

    public Transform rewardButtonGoldIcon;
    public GameObject goldIconPre;

    public Transform goldButton;
    #endregion

    [HideInInspector]
    public string modelName;
    private void OnApplicationQuit()
    {

    }
    /// <summary>
    /// Canvas component of mainCanvas, found in Start.
    /// </summary>
    protected Canvas m_canvas;
    /// <summary>
    /// Number of models left after the leading saved run, set by FadeInShareCanvas.
    /// </summary>
    private int nextCount = 0;
}
