/*
 * Runs one painting session on a model loaded from an asset bundle. OnLoadModelCallback
 * instantiates the model, ResetManager restores saved progress, and InitBottomBar fills a
 * scrolling bar with one page of loose pieces. Update sorts each touch into a vertical drag, which
 * hands off to the MovePolygon callbacks, or a horizontal slide of the bar; a piece dropped over
 * its face is painted and recorded. Bomb and guess routines paint many faces at once, and emptying
 * remainFaceCount leads through FinishPlaceCallback to the share canvas. MovePolygon.isAnimating
 * and isBombRoutine together act as a lock that most buttons check first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using MiniJSON;
using UnityEngine.Events;
using System.Text;

public class GameManager : MonoBehaviour
{
    [Header("Manager References")]

    public GestureManager gestureManager;

    public UIManager uiManager;

    public NativeManager nativeManager;

    public VideoCaptureManagerNatCorder videoCapManagerPro;

    public EffectManager effectManager;

    public AudioManager audioManager;

    public ARConfig arConfig;

    /// <summary>
    /// Taken from arConfig in ResetManager, so it stays null until a model has been reset; leaving
    /// AR and the AR overlap tests read its session and camera.
    /// </summary>
    ARManager arManager;

    [Header("Object References")]

    public GameObject modelParent;

    public Camera uiCamera;

    [Header("Debug")]

    public bool debugMode;

    public GameObject debugPrefab;

    public GameObject debugPanel;

    [HideInInspector]
    public GameObject mainGameObject;

    [HideInInspector]
    public PolyDataModel dataModel;
    /// <summary>
    /// Face id of the first slot on the bar's current page. InitBottomBar rounds it down to a
    /// multiple of UIManager.maxElementCount, so with 23 painted faces and a page size of 10 it
    /// becomes 20.
    /// </summary>
    int bottomStartId;

    public bool batchMode = true;

    /// <summary>
    /// Replaced with the full bundle path each time OnLoadModelCallback accepts a model.
    /// </summary>
    public string packageName = "update_190411";

    /// <summary>
    /// Pieces on the current page still waiting to be placed. A drop or bomb lowers it, and when a
    /// drop brings it to 0 while faces remain, the next page is built.
    /// </summary>
    int bottomNumber = 10;

    /// <summary>
    /// Keys every per-model record: the paint list file under ".pad", the thumbnail under
    /// "Thumbnail" and the PlayerPrefs progress float.
    /// </summary>
    string modelName = "default";

    /// <summary>
    /// Painted face ids in the order they were painted. It is saved as the comma list and its count
    /// picks the page that InitBottomBar shows.
    /// </summary>
    List<int> paintedFaces = new List<int>();

    /// <summary>
    /// Added to each newly loaded model in ResetManager and faded in and out around orbit drags
    /// outside AR.
    /// </summary>
    BorderRenderer border;

    /// <summary>
    /// Set up by CreatCaptureCamera as a child of the model; every thumbnail capture goes through
    /// it.
    /// </summary>
    CaptureStillImage captureStillImage;

    public bool isARMode = false;

    [HideInInspector]
    public bool isFinishPlace = false;

    /// <summary>
    /// True when the stored progress was at least 1 when the model loaded. It shifts the final
    /// thumbnail by the pan offset and picks which gallery call runs on return.
    /// </summary>
    bool isModelInitFinished = false;

    int coloringComplate;

    [HideInInspector]
    public int patchNum;

    /// <summary>
    /// Display name that ReadJson gives for the loaded model; it is handed to uiManager as the
    /// guess answer.
    /// </summary>
    public static string answer;

    /// <summary>
    /// Sibling index in the bottom bar of the piece last pressed. After a drop, the pieces from
    /// this index onward are shifted left.
    /// </summary>
    [HideInInspector]
    public int dragObjectIndex;

    public MovePolygon movePolygon;//current drag polygon

    /// <summary>
    /// Distance in screen pixels a press must travel before it counts as a drag or a slide.
    /// </summary>
    float mSlop = 50;
    float deltaX, deltaY;

    /// <summary>
    /// Once a drag or slide is decided, isDragStay latches it so Update does not re-decide during
    /// the same press.
    /// </summary>
    public bool isSlide = false;
    public bool isDrag = false;
    public bool isDragStay = false;

    /// <summary>
    /// tapUI marks a press that began on a piece or on the scroll view parts. tapContent marks a
    /// press over any EventSystem UI; both are cleared on release only when tapContent is set.
    /// </summary>
    public bool tapUI = false;
    public bool tapContent = false;
    public bool isMoveUp = false;
    private Vector3 startPos = new Vector3();
    private Vector3 curPos = new Vector3();

    [HideInInspector]
    public float tipShowHeight = -2.0f;

    [HideInInspector]
    public bool isShowTip = false;

    /// <summary>
    /// Static, so other classes can read it. It is set when a model load is accepted and cleared
    /// when the session returns to the gallery or RenewLoadModel fades out.
    /// </summary>
    public static bool isInPainting = false;

    /// <summary>
    /// Shared with MovePolygon.isAnimating as a busy lock. InitBottomBar sets both and
    /// FinishAnimate clears both after 2 seconds; GuessRoutine clears both itself.
    /// </summary>
    public bool isBombRoutine;

    /// <summary>
    /// Debounces the guess button; ChangeOnClickState clears it 0.35 seconds after a press.
    /// </summary>
    private bool isClick = false;

    /// <summary>
    /// True while GuessRoutine is running; FinishPlaceCallback and ShowAdsCallback use it to pick
    /// longer delays.
    /// </summary>
    public bool isGuessRoutine = false;

    /// <summary>
    /// Lets the bottom bar move up for the banner only once per model; OnLoadModelCallback resets
    /// it.
    /// </summary>
    public static bool IsBannerShowed = false;

    /// <summary>
    /// Once set by VideoCaptureCompleteCallback, the share buttons act on the recorded file. While
    /// it is false they start a recording instead, and the completion callback calls them again.
    /// </summary>
    private bool isRecordVideoConplate = false;

    /// <summary>
    /// Set before the app is left for a purchase, share or reward. When any of them is set on
    /// resume, OnApplicationPause clears all four and skips the resume interstitial.
    /// </summary>
    public bool isIAPPause = false;

    public bool isSaveMorePause = false;


    public bool isSaveInsPause = false;


    public bool isShowReward = false;

    void Start()
    {
        // Initialised before any tween in this class or the UI can run.
        DOTween.Init();

        RemoteConfig.LoadingConfig();

        uiManager.ClearAllCanvas();

        //set up
        Application.targetFrameRate = 60;
        dataModel = GetComponent<PolyDataModel>();
        // These static handlers are assigned with =, so each one replaces whatever handler was set
        // before. Piece, orbit, native-load, placement and recording events all come back into
        // this instance.
        MovePolygon.mouseDownHandler = OnMouseDownCallback;
        MovePolygon.mouseDragHandler = OnMouseDragCallback;
        MovePolygon.mouseUpHandler = OnMouseUpCallback;
        TBOrbit.dragEndHandler = OnDragEndCallback;
        TBOrbit.dragStartedHandler = OnDragStartedCallback;
        TBOrbit.autoRotateEndHandler = AutoRotateEndCallback;
        NativeManager.loadModelHandler = OnLoadModelCallback;
        PolyDataModel.finishPlaceHandler = FinishPlaceCallback;
        VideoCaptureManagerNatCorder.videoCaptureCompleteHandler = VideoCaptureCompleteCallback;
        // Pieces use the same camera that Update raycasts through, so a press and its drag agree
        // on screen-to-world mapping.
        MovePolygon.cam = uiCamera;

        if (debugMode)
        {
            debugPanel.SetActive(true);
        }
        else
        {
            debugPanel.SetActive(false);
        }


        //Init ads
        GPAdsManager.instance.OnBannerShow += OnBannerShowCallBack;

        GPAdsManager.instance.OnWatchRewardedCompleted += FinishWatchRewardCallBack;


        uiManager.rewardPopUp_OK = OnClickGetTool;

        uiManager.reWardPopUp_Cancel = OnClickCloseRewardPopUp;

        uiManager.commentPopUP_OK = OnClickGoToStore;

        uiManager.commentPopUp_Cancel = OnClickLaterToGo;

        TutorialUIManager.FinishiTutorial1CallBack += FinishTutorial1CallBack;
    }


    /// <summary>
    /// Sends a pointer at the current mouse position through every EventSystem raycaster. It
    /// returns true on any UI hit, however deep.
    /// </summary>
    bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    void Update()
    {
        // Touch handling waits for a model. Unity's null check also turns true once the model has
        // been destroyed.
        if (mainGameObject == null)
        {
            return;
        }
        // Progress, the back-button fade and effect 1 are refreshed every frame while a model
        // exists.
        UpdateUIStatus();
        if (Input.GetMouseButtonDown(0))
        {
            // A press is ignored completely while the bar is animating.
            if (uiManager.isMoving)
            {
                return;
            }
            if (IsPointerOverUIObject())
            {
                tapContent = true;
            }

            // A physics ray from uiCamera decides whether the press began on a piece, which is on
            // layer 10, or on the scroll view parts. Only a layer 10 hit replaces movePolygon.
            if (Physics.Raycast(uiCamera.ScreenPointToRay(Input.mousePosition), out var hit))
            {
                if (hit.transform.gameObject.layer == 10 || hit.transform.name.Equals("Scroll View") ||
                    hit.transform.name.Equals("Viewport") || hit.transform.name.Equals("Content"))
                {
                    tapUI = true;
                    if (hit.transform.gameObject.layer == 10)
                    {
                        movePolygon = hit.transform.GetComponent<MovePolygon>();
                    }
                    startPos = Input.mousePosition;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            curPos = Input.mousePosition;
            // The drag-or-slide decision is made once per press: it is skipped after isDragStay is
            // set or when the press did not start on the bar.
            if (!isDragStay && tapUI)
            {
                deltaX = Mathf.Abs(curPos.x - startPos.x);
                deltaY = Mathf.Abs(curPos.y - startPos.y);
                // Vertical travel is tested first. A move of 60 pixels both ways with mSlop 50
                // becomes a drag, not a slide.
                if (deltaY >= mSlop)
                {
                    if (movePolygon != null)
                    {
                        // HasDragPatch is forced on once tutorial 1 is done. During tutorial 1 a
                        // drag is allowed only after the tutorial has marked one.
                        if (Tutorial.Instance.LoadTutorial1IsComplate())
                        {
                            Tutorial.Instance.HasDragPatch = true;
                        }
                        // While a gate is closed, or while the guess tip is showing before
                        // tutorial 2 is complete, all press flags are cleared and the drag does
                        // not start.
                        if ((!Tutorial.Instance.HasDragPatch && !Tutorial.Instance.LoadTutorial1IsComplate()) || (Tutorial.Instance.hasShowTipUseGuess && !Tutorial.Instance.LoadTutorial2IsComplate()))
                        {
                            isSlide = isDrag = isDragStay = tapUI = tapContent = isMoveUp = false;
                            return;
                        }
                        // Starts the piece's own press handling, and marks the gesture as a drag.
                        movePolygon.OnMouseDown1();
                        isDrag = true;
                        isSlide = false;
                        isDragStay = true;
                    }
                }
                else
                {
                    // Sideways travel alone latches a slide, which leaves the bar to scroll.
                    if (deltaX >= mSlop)
                    {
                        isDrag = false;
                        isSlide = true;
                        isDragStay = true;
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A drag's isDrag and isDragStay are not cleared here; OnMouseUpCallback clears
            // isDragStay after a successful drop.
            startPos = curPos = Vector3.zero;
            if (tapContent)
            {
                tapUI = false;
                tapContent = false;
            }
            if (isSlide)
            {
                isDrag = isSlide = isDragStay = false;
            }
        }
    }

    public void OnTap(TapGesture gesture)
    {
        // Taps right after a pinch are ignored until TBPinchZoom.nextDragTime has passed.
        if (Time.time < TBPinchZoom.nextDragTime)
        {
            return;
        }

        // A tap while the view is almost fully zoomed out, under 10 percent, zooms in to a factor
        // of 1.7.
        if (gestureManager.GetZoomPercent() < 0.10f)
        {
            gestureManager.SetZoomFactor(1.7f);
        }
    }

    //OnClickMain

    public void OnClickMain_ResetCam()
    {
        //Back to first view
        if (MovePolygon.isAnimating || isBombRoutine)
        {
            return;
        }
        // Ignored while pieces animate or a bomb or guess routine runs. It passes true, unlike the
        // false used when a model loads.
        gestureManager.ResetCamera(true);

        Analytics.LogFacebookFirebaseEvent("Usage_Restore", null);
    }


    public void OnClickMain_Back()
    {
        // Leaving mid-drag or mid-animation is refused, so the save below never sees a piece in
        // flight.
        if (isDragStay || MovePolygon.isAnimating || isBombRoutine)
        {
            return;
        }

        // The guess tip is hidden first so it is not left over the gallery.
        if (!Tutorial.Instance.LoadTutorial2IsComplate() && Tutorial.Instance.hasShowTipUseGuess)
        {
            Tutorial.Instance.HideTipUseGuess();
        }

        BackToGalleryView();

        uiManager.goldBoxEffect.gameObject.SetActive(false);
        Analytics.LogAdjustEvent("YOUR_ADJUST_COMMON_EVENT_TOKEN");

        // The interstitial is shown only when one is loaded and the removeAds flag is not 1.
        if (GPAdsManager.instance.IsAviableInterstitial() && !IsRemoveAds())
        {
            GPAdsManager.instance.ShowInterstitial(GPAdsManager.InterstitialType.Normal);
            Analytics.LogFacebookFirebaseEvent("Ad_InterstitialOut", null);
        }

        Analytics.LogFacebookFirebaseEvent("Funnel_Editor2Library", null);

        //vibrate
        if (TapticControl.isOn)
        {
            PELRINO.CommomUtils.Vibrator(100);
        }

    }

    public void OnClickMain_OK()
    {
        if (isDragStay || MovePolygon.isAnimating || isBombRoutine)
        {
            return;
        }
        // The editor canvases are hidden and the share canvas fades in with gestures on, so the
        // finished model can still be orbited. Paint data is saved before any share action.
        uiManager.mainCanvas.GetComponent<Canvas>().enabled = false;
        uiManager.worldCanvas.gameObject.SetActive(false);
        uiManager.FadeInShareCanvas();
        gestureManager.EnableGesture(true);
        SavePaintData();

        Analytics.LogFacebookFirebaseEvent("Funnel_Editor2Share", null);
    }

    //OnClickShare
    public void OnClickShare_Save()
    {
        // Each share action needs storage permission. Without it a toast is shown and nothing is
        // recorded or saved.
        if (!PELRINO.CommomUtils.CheckAndroidPermission(string.Empty))
        {
            Toast.instance.ShowMessage(GPLocalizeMgr.instance.GetLocalizedValue("ID_OPEN_AMDROID_PERMISSION"), 1.5f);
            return;
        }
        // With no finished recording, a ShareSave recording starts. VideoCaptureCompleteCallback
        // then resets the type to Normal and calls this method again, which now takes the save
        // branch.
        if (isRecordVideoConplate)
        {
            if (File.Exists(videoCapManagerPro.outputPath))
            {
                PELRINO.CommomUtils.SaveVideo(videoCapManagerPro.outputPath);
                Toast.instance.ShowMessage(GPLocalizeMgr.instance.GetLocalizedValue("ID_VIDEO_SAVE"), 1.5f);
            }
        }
        else
        {
            BeginRecordVideo(VideoCaptureManagerNatCorder.RecordVideoType.ShareSave);
        }
    }

    public void OnClickShare_Social()
    {
        if (!PELRINO.CommomUtils.CheckAndroidPermission(string.Empty))
        {
            Toast.instance.ShowMessage(GPLocalizeMgr.instance.GetLocalizedValue("ID_OPEN_AMDROID_PERMISSION"), 1.5f);
            return;
        }
        if (isRecordVideoConplate)
        {
            // Marked before leaving for the share target, so coming back does not show an
            // interstitial.
            isSaveInsPause = true;
            if (File.Exists(videoCapManagerPro.outputPath))
            {
                PELRINO.CommomUtils.ShareToInstagram(videoCapManagerPro.outputPath);
            }
        }
        else
        {
            BeginRecordVideo(VideoCaptureManagerNatCorder.RecordVideoType.ShareIns);
        }
    }

    public void OnClickShare_More()
    {
        if (!PELRINO.CommomUtils.CheckAndroidPermission(string.Empty))
        {
            Toast.instance.ShowMessage(GPLocalizeMgr.instance.GetLocalizedValue("ID_OPEN_AMDROID_PERMISSION"), 1.5f);
            return;
        }
        if (isRecordVideoConplate)
        {
            // Same resume rule as the social share: the flag suppresses the resume interstitial
            // once.
            isSaveMorePause = true;
            if (File.Exists(videoCapManagerPro.outputPath))
            {
                PELRINO.CommomUtils.ShareMoreInLocal(videoCapManagerPro.outputPath, string.Empty);
            }
        }
        else
        {
            BeginRecordVideo(VideoCaptureManagerNatCorder.RecordVideoType.ShareMore);
        }
    }

    public void OnClickShare_Back()
    {
        uiManager.GotoMainView();
        Analytics.LogAdjustEvent("YOUR_ADJUST_COMMON_EVENT_TOKEN");
        if (GPAdsManager.instance.IsAviableInterstitial() && !IsRemoveAds())
        {
            GPAdsManager.instance.ShowInterstitial(GPAdsManager.InterstitialType.Normal);
        }
    }

    public void OnClickShare_Home()
    {
        // Going home from the share view waits for tutorial 2 to be complete, and then clears its
        // remains.
        if (!(Tutorial.Instance.LoadTutorial2IsComplate()))
        {
            return;
        }
        if (Tutorial.Instance.LoadTutorial2IsComplate())
        {
            Tutorial.Instance.DestroyComplate();
        }

        // Set before BackToGalleryView so the UI knows the jump was made from the share view.
        UIManager.IsJumpToOther = true;

        BackToGalleryView();

        Analytics.LogAdjustEvent("YOUR_ADJUST_COMMON_EVENT_TOKEN");

        if (GPAdsManager.instance.IsAviableInterstitial() && !IsRemoveAds())
        {
            GPAdsManager.instance.ShowInterstitial(GPAdsManager.InterstitialType.Normal);
            Analytics.LogFacebookFirebaseEvent("Ad_InterstitialShareOut", null);
        }

        Analytics.LogFacebookFirebaseEvent("Funnel_Share2Library", null);

        if (TapticControl.isOn)
        {
            PELRINO.CommomUtils.Vibrator(100);
        }
    }

    public void OnClickShare_Replay()
    {
        // Replays the build-up animation without recording. Colours are cleared, the camera is
        // reset outside AR, and auto-rotation and the polygon effect start 0.1 seconds later;
        // isRecordVideoConplate and the video file are left as they are.
        uiManager.GotoRecordVideoView(() =>
        {
            dataModel.ClearModelColor();
            if (!isARMode)
            {
                gestureManager.ResetCamera(false);
            }
            Invoke("RotateAndPlayPolyEffect", 0.1f);
        });
    }

    public void OnClickARBtn()
    {
        // Blocked during drags and animations. In AR the same button stops the session and hides
        // the AR panel.
        if (MovePolygon.isAnimating || isDragStay || isBombRoutine)
        {
            return;
        }
        // In AR the same button (its close sprite) leaves AR.
        if (isARMode)
        {
            arManager.StopARSession(gestureManager, mainGameObject);
            isARMode = false;
            uiManager.EnableARPanel(false, true);
            return;
        }

        // Before the native AR permission request, the thumbnail and paint data are written so
        // progress is kept if the switch fails.
        string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
        captureStillImage.Capture(iconName);
        SavePaintData();
        NativeManager.RequestARPermission();
    }

    public void OnClickGoToStore()
    {
    }

    public void OnClickLaterToGo()
    {
        // Declining the comment prompt starts a Normal recording, which ends on the share canvas.
        BeginRecordVideo(VideoCaptureManagerNatCorder.RecordVideoType.Normal);
    }


    public void OnClickGetTool()
    {
        // When no rewarded video is ready, auto-play is switched on and ShowRewarded is still
        // called. Closing the popup switches auto-play off again.
        if (GPAdsManager.instance.IsAvailableRewardVideo())
        {
            GPAdsManager.instance.ShowRewarded(GPAdsManager.RewardType.Normal);
        }
        else
        {
            GPAdsManager.instance.AutoPlayRewardVideo(true);
            GPAdsManager.instance.ShowRewarded(GPAdsManager.RewardType.Normal);
        }
    }

    public void OnClickCloseRewardPopUp()
    {
        GPAdsManager.instance.AutoPlayRewardVideo(false);
    }



    public void OnClickCopyToClipboard()
    {
        //get hashtag
        string hashtag = "#lowpoly #poly #polyart #lopoly #lowpolyart @example_studio";

        PELRINO.CommomUtils.CopyTextToClipboard(hashtag);
    }

    public void OnClickBombBtn()
    {
        uiManager.UseBomb();
    }

    public void StartBomb()
    {
        // BombRoutine returns at once if the lock is held, but the event, vibration and
        // purchase-button save below still happen.
        StartCoroutine(BombRoutine());
        Analytics.LogFacebookFirebaseEvent("Usage_Bomb", null);
        PELRINO.CommomUtils.Vibrator(100);
        UIEvent.instance.SaveShouldShowOnePurchaseButton();
    }

    public void OnClickGuessBtn()
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        // The panel opens only when the 0.25 second punch finishes, and not if a guess routine has
        // started in the meantime.
        Tweener tweener = uiManager.guess_Button.transform.DOPunchScale(new Vector3(0.15f, 0.15f, 0.15f), 0.25f, 1, 0.5f);
        tweener.OnComplete(() =>
        {
            if (isGuessRoutine)
            {
                return;
            }
            uiManager.OpenGuessPanel();
        });

        // The debounce clears after 0.35 seconds, which is after the 0.25 second punch has ended.
        StartCoroutine(ChangeOnClickState());
    }

    private IEnumerator ChangeOnClickState()
    {
        yield return new WaitForSeconds(0.35f);
        isClick = false;
    }

    public void GuessSuccessToPaint()
    {
        // Paints every remaining face. The coroutine refuses to start while the lock is held.
        StartCoroutine(GuessRoutine());
        UIEvent.instance.SaveShouldShowOnePurchaseButton();
    }

    public void OnClickRewardGoldBtn()
    {
        Analytics.LogAdjustEvent("YOUR_ADJUST_REWARD_EVENT_TOKEN");

        uiManager.GetRewardGold();

        Analytics.LogFacebookFirebaseEvent("Usage_GiftGoldTap", null);
    }

    public void OnClickRewardGuessBtn()
    {
        Analytics.LogAdjustEvent("YOUR_ADJUST_REWARD_EVENT_TOKEN");

        uiManager.GetRewardGuess();

        Analytics.LogFacebookFirebaseEvent("Usage_GiftGuessTap", null);
    }

    public void OnclickGoldBoxBtn()
    {
        uiManager.OpenGoldBox();

        Analytics.LogFacebookFirebaseEvent("Usage_BasketTap", null);
    }

    public void OnClickNext()
    {
        Analytics.LogFacebookFirebaseEvent("Usage_Next", null);
    }


    public void OnClickGoldBtn()
    {
        // Opens the purchase panel over the editor; isNextflow is cleared so the panel knows it
        // was not opened from the next-model flow.
        UIEvent.instance.IapPanel.SetActive(true);
        UIEvent.instance.isNextflow = false;
        Analytics.LogFacebookFirebaseEvent("Funnel_Editor2IAP", null);
        Analytics.LogFacebookFirebaseEvent("Iap_View", null);
    }

    public void StartRenewLoadModel()
    {
        StartCoroutine(RenewLoadModel());
    }

    /// <summary>
    /// Saves and tears down the current model the same way as going back to the gallery, but stays
    /// in the app with cleared canvases. The pinch zoom is reset 0.2 seconds before the thumbnail
    /// is taken, and a fixed update passes before saving.
    /// </summary>
    public IEnumerator RenewLoadModel()
    {
        GPAdsManager.instance.DestoryBanner();
        DeleteVideoFiles();
        effectManager.StopAllEffect();

        string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
        gestureManager.tbPinchZoom.Reset();
        yield return new WaitForSeconds(0.2f);
        captureStillImage.Capture(iconName);
        yield return new WaitForFixedUpdate();
        SavePaintData();

        uiManager.ClearBottomBar();
        uiManager.guess_Button.gameObject.SetActive(false);
        //FadeEffect
        uiManager.fade.durationFade = 1.0f;
        uiManager.fade.Fade(() =>
        {

            if (mainGameObject != null)
            {
                // The instance created at load is the parent of mainGameObject, so destroying it
                // removes the whole model, pieces placed on it and the capture camera.
                Destroy(mainGameObject.transform.parent.gameObject);
            }

            if (debugMode)
            {
                debugPanel.SetActive(true);
            }

            uiManager.ClearAllCanvas();
            UIEvent.instance.mainCanvas.GetComponent<CanvasGroup>().alpha = 1;
            isInPainting = false;
        });
    }

    /// <summary>
    /// Loads a model from a JSON object with packagePath and modelName, plus an optional modelType.
    /// The model type is compared as the strings "0" and "1". It is reached through
    /// NativeManager.loadModelHandler, or through SendMessage from the debug panel.
    /// </summary>
    void OnLoadModelCallback(string modelInfoJson)
    {
        uiManager.ClearAllCanvas();

        // These local constants shadow the modelName field, which is why the field is written as
        // this.modelName below.
        const string packagePath = "packagePath";
        const string modelName = "modelName";
        const string modelType = "modelType";
        isFinishPlace = false;

        var modelInfo = Json.Deserialize(modelInfoJson) as Dictionary<string, object>;
        // If the JSON does not parse into a dictionary with both required keys, only the canvas
        // clear and isFinishPlace reset have happened before the method returns.
        if (null != modelInfo && modelInfo.ContainsKey(packagePath) && modelInfo.ContainsKey(modelName))
        {
        }
        else
        {
            // Failure
            Debug.Log("modelInfoJson is broken");
            return;
        }

        string fullPath = modelInfo[packagePath] as string;
        packageName = fullPath; // Save info
        this.modelName = modelInfo[modelName] as string; // Save info
        string loadedModelType = modelInfo.ContainsKey(modelType) ? modelInfo[modelType] as string : null;

        //Use Guide animate
        if (PlayerPrefs.HasKey(this.modelName + CommonConstants.Progress))
        {
            var progress = PlayerPrefs.GetFloat(this.modelName + CommonConstants.Progress);
            if (progress >= 1.0f)
            {
                //finish init model
                isModelInitFinished = true;
            }
            else
            {
                isModelInitFinished = false;

                Invoke("ShowTipUseGuess", 0.8f);

            }
        }

        // LoadFromFile returns null when the path does not hold a readable bundle; the method then
        // logs and stops.
        AssetBundle loadedAssetBundle = AssetBundle.LoadFromFile(fullPath);
        if (null == loadedAssetBundle)
        {
            Debug.Log("Fail to load asset");
            return;
        }

        var modelPrefab = loadedAssetBundle.LoadAsset<GameObject>(this.modelName); // Use original name
        if (modelPrefab == null)
        {
            Debug.Log("Fail to load model");
            // A bundle without an asset named after the model is unloaded at once, together with
            // its assets.
            loadedAssetBundle.Unload(true);
            return;
        }

        //FadeEffect
        uiManager.fade.durationFade = 1.0f;
        uiManager.fade.Fade(() =>
        {
            // The model is created inside the fade callback, so everything from here to the
            // closing brace runs when uiManager.fade invokes it.
            var instModel = Instantiate(modelPrefab);
            instModel.transform.SetParent(modelParent.transform);

            // The prefab's first child is the paintable model. Its parent is the orbit target and
            // the object destroyed on exit.
            mainGameObject = instModel.transform.GetChild(0).gameObject;

            gestureManager.Target = mainGameObject.transform.parent;
            gestureManager.ResetCamera(false);
            ResetManager();
            InitBottomBar();
            // The bundle is unloaded only after the instance has been set up and its pieces
            // extracted.
            loadedAssetBundle.Unload(true); // Memory leakage patch
            Tutorial.Instance.mainGameObject = mainGameObject;
            // Read after ResetManager restored the saved faces. For example, 40 faces with 10
            // remaining gives 0.75, and 0 remaining gives 1, which suppresses the ad.
            var progress = 1 - (float)dataModel.remainFaceCount / dataModel.totalFaceCount;

            //fill state ads
            bool hasFillAd = GPAdsManager.instance.IsAviableInterstitial() && !IsRemoveAds() && progress < 1.0f;
            // After tutorial 1, a model of type "0" gets the entry interstitial. Before it, only a
            // type "1" model whose Template_Reward pref is 1 does.
            if (Tutorial.Instance.LoadTutorial1IsComplate())
            {
                if (loadedModelType == "0")
                {
                    if (hasFillAd)
                    {
                        GPAdsManager.instance.ShowInterstitial(GPAdsManager.InterstitialType.Normal);
                        Analytics.LogFacebookFirebaseEvent("Ad_InterstitialIn", null);
                    }
                    Analytics.LogAdjustEvent("YOUR_ADJUST_COMMON_EVENT_TOKEN");

                }
            }
            else
            {
                if (loadedModelType == "1")
                {
                    if (PlayerPrefs.HasKey(this.modelName + CommonConstants.Template_Reward) && PlayerPrefs.GetInt(this.modelName + CommonConstants.Template_Reward) == 1)
                    {
                        if (hasFillAd)
                        {
                            GPAdsManager.instance.ShowInterstitial(GPAdsManager.InterstitialType.Normal);
                            Debug.LogError("ShouldShowADS_Free");
                            Analytics.LogFacebookFirebaseEvent("Ad_InterstitialIn", null);
                        }
                        Analytics.LogAdjustEvent("YOUR_ADJUST_COMMON_EVENT_TOKEN");

                    }
                }
            }
        });
        Analytics.LogAdjustEvent("YOUR_ADJUST_E4X_EVENT_TOKEN");

        // The banner flag is reset per model. The banner is requested only when both tutorials are
        // done and ads are not removed.
        IsBannerShowed = false;
        if (!IsRemoveAds() && Tutorial.Instance.LoadTutorial1IsComplate() && Tutorial.Instance.LoadTutorial2IsComplate())
        {
            GPAdsManager.instance.ShowBanner();
        }

        // Looked up by model name each load, and the guess state is reset so the new model starts
        // unsolved.
        answer = ReadJson.Instance.GetName(this.modelName);

        uiManager.modelName = answer;
        uiManager.isGuessSuccess = false;

        isInPainting = true;

        isRecordVideoConplate = false;

        gestureManager.EnableGesture(true);


        // During tutorial 1 the main canvas stays hidden until FinishTutorial1CallBack fades it
        // back in; otherwise the reward timers restart.
        if (!Tutorial.Instance.LoadTutorial1IsComplate())
        {
            uiManager.mainCanvas.GetComponent<Canvas>().enabled = false;
            uiManager.goldBoxEffect.gameObject.SetActive(false);
        }
        else
        {
            uiManager.RefreshRewardTime();
        }
    }

    /// <summary>
    /// Runs by name 0.8 seconds after an unfinished model loads, and does nothing once tutorial 2
    /// is complete.
    /// </summary>
    void ShowTipUseGuess()
    {
        if (!Tutorial.Instance.LoadTutorial2IsComplate())
        {
            Tutorial.Instance.ShowUseGuess();
            uiManager.tipGuessHasShowed = true;
        }
    }

    void FinishTutorial1CallBack()
    {
        // The main canvas's first child is the panel faded in from alpha 0 once the canvas is
        // enabled again.
        CanvasGroup tutoral1 = uiManager.mainCanvas.transform.GetChild(0).GetComponent<CanvasGroup>();
        if (tutoral1)
        {
            tutoral1.alpha = 0;
            uiManager.mainCanvas.GetComponent<Canvas>().enabled = true;
            uiManager.fade.FadeInPanel(tutoral1);

            if (GameManager.isInPainting)
            {
                uiManager.RefreshRewardTime();
            }
        }
    }

    public static bool IsRemoveAds()
    {
        // Ads count as removed only when the removeAds pref is exactly 1; a missing key reads as
        // 0.
        return PlayerPrefs.GetInt("removeAds", 0) == 1;
    }

    void OnMouseDownCallback(MovePolygon sender)
    {
        // The bar position is recorded now, because OnMouseUpCallback shifts the pieces from this
        // index after a drop.
        dragObjectIndex = sender.gameObject.transform.GetSiblingIndex();
        // Camera gestures are turned off so the drag does not orbit the model; OnMouseUpCallback
        // turns them back on.
        gestureManager.EnableGesture(false);

        // The piece's mesh is rebuilt from its face, and the returned flag tells StartMoving how
        // to begin.
        bool somethingMoved = dataModel.CloneFaceToMesh(sender.faceIndex, sender.polyMesh);
        sender.StartMoving(somethingMoved);

        uiManager.scrollRect.horizontal = false;
    }

    void OnMouseDragCallback(MovePolygon sender)
    {
        bool overlapped = false;
        if (isARMode)
        {
            // In AR, the overlap test is given both the UI camera and the AR camera, since the
            // piece and the model are seen through different cameras.
            overlapped = dataModel.IsFaceOverlapped(sender, uiCamera, arManager.arCamera);
        }
        else
        {
            overlapped = dataModel.IsFaceOverlapped(sender);
        }

        if (overlapped)
        {
            dataModel.HilightFace(sender.faceIndex);
        }
        else
        {
            dataModel.ClearHilight();
        }
    }

    void OnMouseUpCallback(MovePolygon sender)
    {

        // The highlight from dragging is cleared before the final overlap test, whatever the
        // result.
        dataModel.ClearHilight();

        bool overlapped = false;
        if (isARMode)
        {
            overlapped = dataModel.IsFaceOverlapped(sender, uiCamera, arManager.arCamera);
        }
        else
        {
            overlapped = dataModel.IsFaceOverlapped(sender);
        }

        // Gestures come back on for both a successful and a failed drop.
        gestureManager.EnableGesture(true);

        if (overlapped)
        {
            // The face is added before UpdatePaintData, which writes the whole list to disk.
            paintedFaces.Add(sender.faceIndex);
            UpdatePaintData(sender.faceIndex);
            dataModel.PlacePolygonOnModel(sender.gameObject, sender.faceIndex, 0.25f);
            bottomNumber--;
            // Each placed piece fills the bomb slot by one.
            UpdateSlot();
            //start from 0
            for (int i = 0; i < uiManager.bottomBar.transform.childCount - dragObjectIndex; i++)
            {
                float posX = uiManager.bottomBar.transform.GetChild(dragObjectIndex + i).transform.localPosition.x;
                float posY = uiManager.bottomBar.transform.GetChild(dragObjectIndex + i).transform.localPosition.y;
                uiManager.bottomBar.transform.GetChild(dragObjectIndex + i).transform.localPosition =
                    new Vector3(posX - uiManager.itemSpace - sender.itemWidth, posY, -100f);
            }

            // The bar's width shrinks by the same slot size so scrolling ends at the last piece.
            float width = uiManager.bottomBar.GetComponent<RectTransform>().rect.width;
            width = width - uiManager.itemSpace - sender.itemWidth;
            uiManager.bottomBar.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 0);

            // When the page is used up and faces remain, the next page is built; InitBottomBar
            // takes its start from paintedFaces.Count.
            if (bottomNumber == 0 && dataModel.remainFaceCount > 0)
            {
                bottomStartId += UIManager.maxElementCount;
                InitBottomBar();
            }

            uiManager.scrollRect.horizontal = true;
            isDragStay = false;
        }
        else
        {
            // A drop that misses its face sends the piece back to its slot, and nothing is
            // recorded.
            sender.RestorePosition();
        }
        UpdateUIStatus();
    }

    private void ClearBottomAndPaint(bool updatePowerSlot = false)
    {
        // The children are copied first because each is reparented to the model in the loop, which
        // changes the bar's own child list.
        List<Transform> items = new List<Transform>();
        foreach (Transform child in uiManager.bottomBar.transform)
        {
            items.Add(child);
        }
        gestureManager.EnableGesture(false);
        foreach (Transform child in items)
        {
            var movePoly = child.GetComponent<MovePolygon>();
            int faceId = movePoly.faceIndex;

            //remove all collider
            Destroy(child.GetComponent<SphereCollider>());

            //Remove number decal
            Destroy(child.GetChild(0).gameObject);
            paintedFaces.Add(faceId);
            bottomNumber--;
            // The bomb slot is filled per piece only when the caller asks for it.
            if (updatePowerSlot)
            {
                UpdateSlot();
            }
            //start move to paint to face from bottom bar individually
            dataModel.CloneFaceToMesh(faceId, movePoly.polyMesh, true);
            Vector3 faceCenter;
            Vector3 faceNormal;
            dataModel.GetFaceCenterNormal(faceId, out faceCenter, out faceNormal);
            // The tween has two stages. The piece first flies for 1 second to a point 0.5 units
            // out along the face normal, then settles onto the face in 0.5 seconds.
            var midOffsetPos = faceCenter + faceNormal * 0.5f;
            var targetPos = faceCenter;

            child.SetParent(mainGameObject.transform);
            child.eulerAngles = Vector3.zero;

            //MOVE TO PAINT EFFECT
            Sequence sequence = DOTween.Sequence();
            sequence.Append(child.DOMove(midOffsetPos, 1.0f));
            // The scale is divided by the model parent's x scale so the piece keeps its world
            // size. A parent scale of 2 gives a local scale of 0.5.
            Vector3 targetScale = Vector3.one / mainGameObject.transform.parent.localScale.x;
            sequence.Join(child.DOScale(targetScale, 1.0f));

            sequence.Append(child.DOMove(targetPos, 0.5f)
                .OnComplete(() =>
                {
                    // remainFaceCount drops only as each piece lands, so FinishPlaceCallback sees
                    // the count fall one face at a time, about 1.5 seconds after the start.
                    dataModel.DrawFace(faceId, PolyDataModel.correctColor, true);
                    //hide childe number
                    dataModel.RemoveNumberDecal(mainGameObject.transform, faceId);
                    //TWEEN END
                    dataModel.remainFaceCount--;
                    Destroy(child.gameObject);
                    FinishPlaceCallback();
                }));
            UpdateUIStatus();
        }
    }

    public IEnumerator GuessRoutine()
    {
        if (MovePolygon.isAnimating || isBombRoutine)
        {
            yield break;
        }

        isGuessRoutine = true;
        // The remaining faces are spread over about 3 seconds. For example, 30 faces remaining
        // gives 0.1 second steps, offset by the face's distance from bottomStartId.
        var intervalsTime = 3f / dataModel.remainFaceCount;
        // The lock is taken for the whole routine, and gestures stay on so the model can still be
        // turned.
        MovePolygon.isAnimating = true;
        isBombRoutine = true;
        gestureManager.EnableGesture(true);

        for (int i = 0; i < uiManager.bottomBar.transform.childCount; ++i)
        {
            // The number decals are removed for the pieces still in the bar; the pieces themselves
            // stay.
            dataModel.RemoveNumberDecal(mainGameObject.transform, uiManager.bottomBar.transform.GetChild(i).GetComponent<MovePolygon>().faceID);
        }
        // FinishPlaceCallback runs once per face not yet painted, so the completion branch fires
        // when remainFaceCount reaches 0 inside this loop. That happens while isGuessRoutine is
        // still true, which selects the longer camera and ad delays.
        for (int i = bottomStartId; i < dataModel.totalFaceCount; i++)
        {
            // Faces already painted are skipped, but the delay still counts from bottomStartId, so
            // they leave gaps in the timing.
            if (paintedFaces.Contains(i))
            {
                continue;
            }
            dataModel.FadeInFaceEffect(i, i + 1, (i - bottomStartId) * intervalsTime, PolyDataModel.correctColor, false);
            paintedFaces.Add(i);
            dataModel.remainFaceCount--;
            UpdateUIStatus();
            FinishPlaceCallback();
        }
        // Moves bottomStartId to the start of the last page. With 47 faces and a page size of 10
        // it becomes 40.
        bottomStartId = dataModel.totalFaceCount - dataModel.totalFaceCount % UIManager.maxElementCount;

        // Waits 3.5 seconds, a little longer than the 3 second spread, before releasing the lock.
        yield return new WaitForSeconds(3.5f);
        MovePolygon.isAnimating = false;
        isBombRoutine = false;
        isGuessRoutine = false;
    }

    private IEnumerator BombRoutine()
    {
        // A second bomb, or a bomb during another animation, does nothing.
        if (MovePolygon.isAnimating || isBombRoutine)
        {
            yield break;
        }

        Tutorial.Instance.HideTipUseBomb();


        effectManager.PlayUseBombEffect();


        MovePolygon.isAnimating = true;
        isBombRoutine = true;

        // Every piece on the current page flies to its face and fills the bomb slot.
        ClearBottomAndPaint(true);

        // Waits 1.6 seconds, which covers the 1.5 seconds of piece tweens. The lock stays on
        // because InitBottomBar takes it again and FinishAnimate releases it 2 seconds later.
        yield return new WaitForSeconds(1.6f);
        gestureManager.EnableGesture(true);
        bottomStartId += UIManager.maxElementCount;
        InitBottomBar();

        yield return null;
    }

    void OnDragStartedCallback()
    {
        if (isARMode)
        {
            return;
        }
        // The border is faded only for manual orbit drags outside AR, not during the auto-rotation
        // used for recording.
        if (border && !gestureManager.AutoRotate)
        {
            border.FadeIn();
        }
    }

    void OnDragEndCallback()
    {
        if (isARMode)
        {
            return;
        }

        if (border && !gestureManager.AutoRotate)
        {
            border.FadeOut();
        }
    }

    void AutoRotateEndCallback()
    {
        // Recording stops 1.5 seconds after auto-rotation ends. StopRecordVideo then shows the
        // share canvas a further second later.
        Invoke("StopRecordVideo", 1.5f);
    }

    void VideoCaptureCompleteCallback()
    {
        // Set before the switch, so the share handler called below takes its file branch. The type
        // is reset to Normal first, so a later recording does not repeat the share.
        isRecordVideoConplate = true;
        switch (videoCapManagerPro.recordVideoType)
        {
            case VideoCaptureManagerNatCorder.RecordVideoType.Normal:
                break;
            case VideoCaptureManagerNatCorder.RecordVideoType.ShareSave:
                videoCapManagerPro.recordVideoType = VideoCaptureManagerNatCorder.RecordVideoType.Normal;
                OnClickShare_Save();
                break;
            case VideoCaptureManagerNatCorder.RecordVideoType.ShareIns:
                videoCapManagerPro.recordVideoType = VideoCaptureManagerNatCorder.RecordVideoType.Normal;
                OnClickShare_Social();
                break;
            case VideoCaptureManagerNatCorder.RecordVideoType.ShareMore:
                videoCapManagerPro.recordVideoType = VideoCaptureManagerNatCorder.RecordVideoType.Normal;
                OnClickShare_More();
                break;
            default:
                break;
        }
    }

    void FinishPlaceCallback()
    {
        // Effect 0 fires when exactly 10 faces have been placed outside AR. With 40 faces, that is
        // the call where remainFaceCount is 30.
        if (dataModel.totalFaceCount - dataModel.remainFaceCount == 10 && !isARMode)
        {
            effectManager.PlayEffect0();
        }
        // Completion runs once, on the call where remainFaceCount reaches 0, whether from a drop,
        // a bomb landing or the guess loop.
        if (dataModel.remainFaceCount == 0)
        {
            isFinishPlace = true;
            coloringComplate++;

            //close gold box effect
            uiManager.goldBoxEffect.gameObject.SetActive(false);

            uiManager.StopAllRoutine();
            if (!isARMode)
            {
                // After a guess, the camera reset and the fireworks wait 4 seconds so the fading
                // faces can finish.
                if (isGuessRoutine)
                {
                    Invoke("ResetCameraAndPlayEffect", 4.0f);
                }
                else
                {
                    ResetCameraAndPlayEffect();
                }
            }

            //vibrate
            if (TapticControl.isOn)
            {
                PELRINO.CommomUtils.Vibrator(500);
            }

            // The share canvas opens later, after 6 seconds following a guess or 4 seconds
            // otherwise.
            StartCoroutine(ShowAdsCallback());

            Analytics.LogFacebookFirebaseEvent("Funnel_Editor2Share", null);

        }
    }

    private void ResetCameraAndPlayEffect()
    {
        //Zoom in + play fireworks
        effectManager.playPaintComplateEffect();
        // Zooms back to the first view and hides the editor canvases, so the finished model stands
        // alone for the effect.
        gestureManager.ResetCamera(true);

        uiManager.mainCanvas.GetComponent<Canvas>().enabled = false;
        uiManager.worldCanvas.gameObject.SetActive(false);
    }

    private IEnumerator ShowAdsCallback()
    {
        if (isGuessRoutine)
        {
            // isGuessRoutine is read when the coroutine starts; the guess routine is still running
            // at that point, so it takes the longer wait.
            yield return new WaitForSeconds(6.0f);
        }
        else
        {
            yield return new WaitForSeconds(4.0f);
        }

        // Saved first: the share canvas counts the models left for Next from the saved progress.
        SavePaintData();

        // Gestures are turned back on and the pan is lowered by half a unit so the model sits
        // above the share buttons.
        uiManager.FadeInShareCanvas();
        //auto rotate + Edge Scroll on
        gestureManager.EnableGesture(true);

        //modify Pano 0
        gestureManager.tbOrbit.IdealPanOffset = new Vector3(0f, -0.5f, 0f);
    }

    void OnBannerShowCallBack()
    {
        if (IsBannerShowed)
        {
            return;
        }
        // The bar is raised 90 units only on the first banner show for this model.
        uiManager.MoveUpBottomBar(90);

        IsBannerShowed = true;
    }

    void OnCloseInterstitial()
    {
        if (GPAdsManager.instance.interstitialType == GPAdsManager.InterstitialType.ColoringConpleted)
        {
            GPAdsManager.instance.interstitialType = GPAdsManager.InterstitialType.Normal;
            BeginRecordVideo();
        }
    }

    void FinishWatchRewardCallBack(GPAdsManager.RewardType rewardType)
    {
        // The case is chosen from the static GPAdsManager.rewardType. The GoldBox and Gold cases
        // set it back to Normal once rewarded.
        switch (GPAdsManager.rewardType)
        {
            case GPAdsManager.RewardType.Normal:
                break;
            case GPAdsManager.RewardType.GoldBox:
                GoldCoinsBox.Instance.RewardCallBackOfGoldCoinBox();

                Analytics.LogFacebookFirebaseEvent("AD_BasketShow", null);

                GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
                break;
            case GPAdsManager.RewardType.Gold:
                uiManager.rewardGold_Button.gameObject.SetActive(false);
                GPAdsManager.rewardType = GPAdsManager.RewardType.Normal;
                GoldManager.Instance.AddGold(RemoteConfig.RewardGoldNumber);

                Analytics.LogFacebookFirebaseEvent("AD_GiftGoldShow", null);
                break;
            case GPAdsManager.RewardType.Guess:
                uiManager.OpenGuessPanel();
                uiManager.SaveModelHasWatchGuessReward(true);

                Analytics.LogFacebookFirebaseEvent("AD_GiftGuessShow", null);
                break;

            default:
                break;
        }

        Analytics.LogFacebookFirebaseEvent("AD_RewardShow", null);
        // Gestures are turned back on after any reward, whatever its type.
        gestureManager.EnableGesture(true);
    }

    void BeginRecordVideo(VideoCaptureManagerNatCorder.RecordVideoType recordVideoType = VideoCaptureManagerNatCorder.RecordVideoType.Normal)
    {
        // Cleared first so the share buttons wait for the new file and do not use an older one.
        isRecordVideoConplate = false;

        GPAdsManager.instance.DestoryBanner();
        effectManager.StopAllEffect();

        // The thumbnail and paint data are written before the recording view clears the colours
        // for the replay.
        string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
        captureStillImage.Capture(iconName);
        SavePaintData();
        GC.Collect();
        uiManager.GotoRecordVideoView(() =>
        {
            mainGameObject.SetActive(true);

            // Without permission nothing is recorded, but the replay animation below still plays.
            if (PELRINO.CommomUtils.CheckAndroidPermission(string.Empty))
            {
                videoCapManagerPro.StartRecordVideo(modelName, isARMode, recordVideoType);
            }
            // Colours are cleared so the polygon effect can rebuild the model on camera.
            dataModel.ClearModelColor();
            if (!isARMode)
            {
                gestureManager.ResetCamera(false);
                //modify Pano 0
                gestureManager.tbOrbit.IdealPanOffset = new Vector3(0f, -0.5f, 0f);
            }
            // The 0.1 second delay lets the camera reset settle before auto-rotation starts.
            Invoke("RotateAndPlayPolyEffect", 0.1f);
        });
    }

    void RotateAndPlayPolyEffect()
    {
        // Starts the recording sequence. When auto-rotation ends, TBOrbit calls
        // AutoRotateEndCallback, which leads through StopRecordVideo to OnFinishiRecordVideo.
        gestureManager.AutoRotate = true;

        effectManager.PlayPolygonEffect();
    }

    void StopRecordVideo()
    {
        videoCapManagerPro.StopRecordVideo();
        gestureManager.AutoRotate = false;
        // The share canvas is brought in a second after recording stops and rotation is turned
        // off.
        Invoke("OnFinishiRecordVideo", 1.0f);
    }

    void OnFinishiRecordVideo()
    {
        uiManager.FadeInShareCanvas();
        //auto rotate + Edge Scroll on
        gestureManager.EnableGesture(true);
    }

    private void UpdateUIStatus()
    {
        // Progress is the painted share of faces. With 40 total and 30 remaining it is 0.25.
        var progress = 1 - (float)dataModel.remainFaceCount / dataModel.totalFaceCount;

        uiManager.UpdateProgress(progress);

        // The back button's alpha follows how far the camera is zoomed.
        var backBtnAlpha = gestureManager.GetZoomPercent();
        uiManager.UpdateBackBtnStatus(backBtnAlpha);

        // Effect 1 is started on every refresh once any face is painted, and Update refreshes
        // every frame.
        if (progress > 0)
        {
            effectManager.PlayEffect1();
        }
    }

    #region Video Recorder
    void CreatCaptureCamera()
    {
        var captureCameraGo = new GameObject();
        captureCameraGo.name = "CaptureCamera";
        // The camera starts disabled, with a fully transparent background so thumbnails have no
        // backdrop.
        var camera = captureCameraGo.AddComponent<Camera>();
        camera.backgroundColor = new Color(0.0f, 0.0f, 0.0f, 0f);
        captureStillImage = captureCameraGo.AddComponent<CaptureStillImage>();

        // The camera is parented to the model so it moves with it and is destroyed with it on
        // exit.
        captureStillImage.transform.SetParent(mainGameObject.transform);
        camera.enabled = false;
    }
    #endregion


    #region Private



    void ResetManager()
    {
        // The model stays hidden while its paint is restored. A completed model stays hidden until
        // the recording view shows it.
        mainGameObject.SetActive(false);
        // The main camera's orthographic size is reset to 6.4 for each model, because going back
        // to the gallery from an unfinished model tweens it to 4.
        Camera.main.orthographicSize = 6.4f;
        arManager = arConfig.arManager;
        // Video capture is pointed at the AR camera, so recordings work in and out of AR.
        videoCapManagerPro.arCamera = arManager.arCamera;

        //make immediately show Ar button
        uiManager.Reset(false, arManager.IsARSupported());
        // The saved faces must be loaded before dataModel.Reset and RestorePaint, which take
        // bottomStartId and paintedFaces.
        LoadPaintData();
        dataModel.Reset(mainGameObject);
        dataModel.RestorePaint(bottomStartId, paintedFaces);
        effectManager.Reset(dataModel, gestureManager, uiManager.nextBtn.gameObject);
        // A new BorderRenderer and capture camera are added because each load creates a new model
        // instance.
        border = mainGameObject.AddComponent<BorderRenderer>();
        CreatCaptureCamera();
        UpdateUIStatus();

        float progress = 1 - (float)dataModel.remainFaceCount / dataModel.totalFaceCount;
        // finish 
        if (progress >= 1.0f)
        {
            BeginRecordVideo(VideoCaptureManagerNatCorder.RecordVideoType.Normal);
            uiManager.goldBoxEffect.gameObject.SetActive(false);
            Analytics.LogFacebookFirebaseEvent("Funnel_Library2Share", null);
            isFinishPlace = true;
        }
        else
        {
            mainGameObject.SetActive(true);

            //Funnel_Library2Editor
            if (!UIEvent.instance.isNextIn)
            {
                Analytics.LogFacebookFirebaseEvent("Funnel_Library2Editor", null);
            }


            isFinishPlace = false;
        }
    }

    void InitBottomBar()
    {
        // The lock is held for the 2 second fade-in; FinishAnimate releases it.
        MovePolygon.isAnimating = true;
        isBombRoutine = true;
        bottomNumber = 0;
        // Integer division rounds down to the page start. With 23 painted faces and a page size of
        // 10 it gives 20.
        bottomStartId = paintedFaces.Count / UIManager.maxElementCount * UIManager.maxElementCount;

        int j = 0;

        uiManager.bottomBarWidth = 0;
        for (int i = bottomStartId; i < bottomStartId + UIManager.maxElementCount; i++)
        {
            // A null object means the face id is past the model's last face, so a short final page
            // leaves the rest of the slots empty.
            GameObject obj = dataModel.ExtractPolyObjectFromFaceId(i);

            if (obj != null)
            {
                j++;
                // Painted faces keep a blank slot so the pieces stay in place, and their face is
                // drawn in the correct colour again.
                if (paintedFaces.Contains(i))
                {
                    uiManager.AddBlank();
                    Destroy(obj);
                    dataModel.DrawFace(i, PolyDataModel.correctColor, true);
                }
                else
                {
                    bottomNumber++;
                    uiManager.AddGameObjectToUI(i, obj, j);
                    // Unpainted faces fade in white, staggered by 0.15 seconds per slot; the fifth
                    // slot of the page starts after 0.6 seconds.
                    dataModel.FadeInFaceEffect(i, i + 1, (i - bottomStartId) * 0.15f, PolyDataModel.whiteColor, true);
                }
            }
        }
        Invoke("FinishAnimate", 2.0f);
    }

    void FinishAnimate()
    {
        MovePolygon.isAnimating = false;
        isBombRoutine = false;
        // During tutorial 1 the camera zooms in to 1.7 once the pieces are ready.
        if (!Tutorial.Instance.LoadTutorial1IsComplate())
        {
            gestureManager.SetZoomFactor(1.7f);
        }
    }

    #endregion

    #region Serialize

    void LoadPaintData()
    {
        // The list and the page start are reset before the file is read, so a missing file means a
        // fresh model.
        paintedFaces.Clear();
        bottomStartId = 0;
        var paintFilePath = NativeManager.GetPathInPersist(".pad", modelName + ".dat");
        if (File.Exists(paintFilePath))
        {
            string paintDataStr = File.ReadAllText(paintFilePath);

            // The file is a comma list with a trailing comma. For example, "3,7,12," splits into
            // 3, 7, 12 and an empty entry that is skipped. A non-numeric entry makes int.Parse
            // throw.
            string[] loadedFaces = paintDataStr.Split(',');

            //compatible with old data
            if (loadedFaces.Length > 1 && int.Parse(loadedFaces[0]) == 0)
            {
                bottomStartId = int.Parse(loadedFaces[0]);
            }
            else
            {
                bottomStartId = 0;
            }

            for (int i = 0; i < loadedFaces.Length; i++)
            {
                if (!string.IsNullOrEmpty(loadedFaces[i]))
                {
                    paintedFaces.Add(int.Parse(loadedFaces[i]));
                }
            }
        }
    }

    void SavePaintData()
    {
        // Each id is written followed by a comma, in painting order. For example, [3, 7] becomes
        // "3,7,".
        var paintFilePath = NativeManager.GetPathInPersist(".pad", modelName + ".dat");

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < paintedFaces.Count; ++i)
        {
            sb.Append(paintedFaces[i].ToString());
            sb.Append(",");
        }
        File.WriteAllText(paintFilePath, sb.ToString());

        // The stored progress float and the native gallery items are updated as well; the returned
        // JSON is not used here.
        ProgressJson();
    }

    // Writes the saved faces at once, with faceId just placed, in SavePaintData's format.
    void UpdatePaintData(int faceId)
    {
        var paintFilePath = NativeManager.GetPathInPersist(".pad", modelName + ".dat");
        // The caller adds the face before this runs, so the list is not empty. [3, 7, 12] gives
        // "3,7,12,", the same text SavePaintData writes.
        File.WriteAllText(paintFilePath, string.Join(",", paintedFaces) + ",");
    }
    #endregion

    #region Native
    void BackToGalleryView()
    {
        // Refused while animating, so the save does not catch pieces in flight.
        if (MovePolygon.isAnimating || isBombRoutine)
        {
            return;
        }

        GPAdsManager.instance.DestoryBanner();

        DeleteVideoFiles();

        effectManager.StopAllEffect();

        StartCoroutine(BackToGalleryViewRoutine());

        // Cleared at once, while the save and fade in the coroutine finish later.
        isInPainting = false;
    }

    IEnumerator BackToGalleryViewRoutine()
    {
        //inAR, do absolute camera reset, not model
        if (isARMode)
        {
            // AR is stopped before the thumbnail so the capture uses the normal view.
            arManager.StopARSession(gestureManager, mainGameObject);
            isARMode = false;
        }
        string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
        gestureManager.tbPinchZoom.Reset();
        if (isModelInitFinished)
        {
            // For a model that was already complete at load, the capture camera is moved back by
            // the current pan offset before the thumbnail.
            captureStillImage.gameObject.transform.localPosition -= gestureManager.PanOffset;
        }

        // Waits 0.2 seconds after the pinch reset before capturing, and one fixed update after
        // capturing before saving.
        yield return new WaitForSeconds(0.2f);
        captureStillImage.Capture(iconName);

        //A conditon to make sure that cap is done
        yield return new WaitForFixedUpdate();
        SavePaintData();

        // For an unfinished model, the main camera tweens to size 4 while the fade runs.
        if (!isModelInitFinished)
            Camera.main.DOOrthoSize(4f, 0.5f);


        uiManager.fade.durationFade = 0.5f;
        uiManager.fade.Fade(() =>
        {
            uiManager.ClearBottomBar();
            if (mainGameObject != null)
            {
                Destroy(mainGameObject.transform.parent.gameObject);
            }
            if (debugMode)
            {
                debugPanel.SetActive(true);
            }
            uiManager.ClearAllCanvas();
            //finish colored
            if (isModelInitFinished || dataModel.remainFaceCount > 0)
            {
                nativeManager.GoToGalleryView();
            }
            else
            {
                nativeManager.GoToGalleryView(modelName);
            }
        });

    }

    string ProgressJson()
    {
        string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
        Dictionary<string, object> progressInfo = new Dictionary<string, object>();
        progressInfo.Add("icon", iconName);
        // Stored under the model's Progress key, which OnLoadModelCallback reads on the next load
        // to choose the tip and isModelInitFinished.
        float progress = 1 - (float)dataModel.remainFaceCount / dataModel.totalFaceCount;
        progressInfo.Add("progress", progress);
        PlayerPrefs.SetFloat(modelName + CommonConstants.Progress, progress);
        PlayerPrefs.Save();

        nativeManager.RefreshAllShownItem();

        string jsonData = Json.Serialize(progressInfo);

        return jsonData;
    }

    #endregion

    IEnumerator HideTipImage()
    {
        yield return new WaitForSeconds(0.3f);
        uiManager.bottomBar.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        uiManager.tipImage.gameObject.SetActive(false);
    }

    void DeleteVideoFiles()
    {
        if (File.Exists(videoCapManagerPro.outputPath))
        {
            File.Delete(videoCapManagerPro.outputPath);
        }
    }

    void UpdateSlot()
    {
        // The slot count lives in PlayerPrefs, so it carries over between models and sessions.
        int slot = PlayerPrefs.GetInt("power_slot", 0);
        slot++;
        // When the count reaches RemoteConfig.PaintPiecesToGiftBomb, a bomb is given and the count
        // restarts. With 20, the 20th piece gives a bomb and leaves the fill at 0.
        if (slot >= RemoteConfig.PaintPiecesToGiftBomb)
        {
            uiManager.BombNumber++;
            PELRINO.CommomUtils.Vibrator(100);
            effectManager.PlayFullCapacityEffect();
            slot = 0;
        }

        // The fill shows the share of the way to the next bomb. With 20 needed and 6 placed it is
        // 0.3.
        uiManager.bombSchedule_Image.fillAmount = (float)slot / RemoteConfig.PaintPiecesToGiftBomb;
        PlayerPrefs.SetInt("power_slot", slot);
        PlayerPrefs.Save();
    }

    #region Debug

    void DebugShowPolyHint(MovePolygon sender)
    {
        var faceId = sender.faceIndex;
        dataModel.DrawFace(faceId, new Color(1f, 0f, 0f, 0.97f), true);
    }

    void DebugLoadModel()
    {
        uiManager.ClearAllCanvas();

        //FadeEffect
        uiManager.fade.Fade(() =>
        {
            var instModel = Instantiate(debugPrefab);
            instModel.transform.SetParent(modelParent.transform);

            mainGameObject = instModel.transform.GetChild(0).gameObject;
            gestureManager.Target = mainGameObject.transform.parent;

            gestureManager.ResetCamera(false);
            modelName = debugPrefab.name;
            ResetManager();
            InitBottomBar();
        });
    }

    IEnumerator DoBatchRoutine(AssetBundle loadedAssetBundle)
    {
        var assetNames = loadedAssetBundle.GetAllAssetNames();

        foreach (var name in assetNames)
        {
            string prefabName = Path.GetFileNameWithoutExtension(name);
            debugPrefab = loadedAssetBundle.LoadAsset<GameObject>(prefabName);

            var instModel = Instantiate(debugPrefab);
            instModel.transform.SetParent(modelParent.transform);
            mainGameObject = instModel.transform.GetChild(0).gameObject;
            gestureManager.Target = mainGameObject.transform.parent;
            gestureManager.ResetCamera(false);
            modelName = debugPrefab.name;

            dataModel.Reset(mainGameObject);
            dataModel.ShowCompleteModel();
            CreatCaptureCamera();

            yield return new WaitForSeconds(0.5f);
            string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
            captureStillImage.Capture(iconName);

            if (mainGameObject != null)
            {
                Destroy(mainGameObject.transform.parent.gameObject);
            }
        }

        loadedAssetBundle.Unload(true); // Memory leakage patch

    }

    public void OnClickDebugPanel()
    {
        debugPanel.SetActive(false);
        UIEvent.instance.galleryCanvas.GetComponent<Canvas>().enabled = false;
        // Builds the same JSON the native side sends, without modelType, so neither entry-ad
        // branch is taken.
        const string debugPackageName = "update_190411";
        const string debugModelName = "id00000013";
        const string packagePath = "packagePath";
        const string modelName = "modelName";

        string fullPath = NativeManager.GetPathInPersist("Models", debugPackageName);
        Dictionary<string, object> modelInfo = new Dictionary<string, object>();
        modelInfo.Add(packagePath, fullPath);
        modelInfo.Add(modelName, debugModelName);
        string subModelJson = Json.Serialize(modelInfo);

        // SendMessage calls OnLoadModelCallback on this object's components by name.
        SendMessage("OnLoadModelCallback", subModelJson);

    }

    #endregion

    #region lifeCycle

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Nothing is saved on pause while tutorial 1 is incomplete.
            if (!Tutorial.Instance.LoadTutorial1IsComplate())
            {
                return;
            }
            if (gestureManager != null)
            {
                // The camera is reset without animation before saving on pause.
                gestureManager.ResetCamera(false);

            }
            SavePaintData();
        }
        else
        {
            // A resume that follows a purchase, share or reward only clears the flags. Any other
            // resume may show an interstitial.
            if (isIAPPause || isSaveInsPause || isSaveMorePause || isShowReward)
            {
                isIAPPause = false;
                isSaveInsPause = false;
                isSaveMorePause = false;
                isShowReward = false;
                return;
            }

            if (GPAdsManager.instance.IsAviableInterstitial() && !IsRemoveAds())
            {
                GPAdsManager.instance.ShowInterstitial(GPAdsManager.InterstitialType.Normal);
            }
            Analytics.LogAdjustEvent("YOUR_ADJUST_COMMON_EVENT_TOKEN");
        }
    }
    #endregion

    #region more feature
    IEnumerator Save()
    {
        yield return null;
        string iconName = NativeManager.GetPathInPersist("Thumbnail", modelName + ".png");
        captureStillImage.Capture(iconName);

        SavePaintData();

    }
    #endregion
}
