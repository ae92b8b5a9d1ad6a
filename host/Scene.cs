// The game's scene and prefabs: every object, component, field and button wiring that the game's
// code looks up or reads, as the Unity scene held them. The scene is built under an inactive root
// and activated at the end, so every field is set before Awake runs.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using SuperScrollView;

namespace Host
{
    /// <summary>
    /// Builds every object directly through GameObject and AddComponent; the private helpers at the
    /// end create named children, and the prefab methods return unparented templates that Build
    /// hands to components.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The same size Program passes to Screen.SetSize; used for the screen canvases and every
        /// full-screen panel or prefab.
        /// </summary>
        const float ScreenWidth = 1242f;
        const float ScreenHeight = 2208f;

        public static void Build(bool debugMode)
        {
            // Every scene object is created under this root, directly or through Node and UI, so
            // the single SetActive(true) at the end wakes them together.
            GameObject root = new GameObject("Scene");
            root.SetActive(false);
            Transform r = root.transform;

            // Services reached through their static instances.
            Node("GPAdsManager", r).AddComponent<GPAdsManager>();
            // Each service sits alone on an object named after its component.
            Node("EventSystem", r).AddComponent<EventSystem>();
            Node("ResourceUtil", r).AddComponent<ResourceUtil>();
            Node("ReadJson", r).AddComponent<ReadJson>();
            Node("AudioManager", r).AddComponent<AudioManager>();
            Node("GoldCoinsBox", r).AddComponent<GoldCoinsBox>();
            Node("GoldManager", r).AddComponent<GoldManager>();
            Node("TimerCount", r).AddComponent<TimerCount>();

            // The model camera, also the UI camera; the bar's world canvas is its child.
            GameObject cameraObject = Node("Main Camera", r);
            // The MainCamera tag is what Unity's Camera.main looks for; the AR Camera made further
            // down carries no tag.
            cameraObject.tag = "MainCamera";
            cameraObject.transform.localPosition = new Vector3(0f, 0f, -10f);
            Camera camera = cameraObject.AddComponent<Camera>();
            // Half the view's height in world units: the view spans 6.4 above and below the
            // camera, so the logo at y 5.6 is 0.8 below the top edge and the world canvas at y
            // -6.4 lies on the bottom edge.
            camera.orthographicSize = 6.4f;
            cameraObject.AddComponent<TBOrbit>();
            cameraObject.AddComponent<TBPinchZoom>();

            // Background is a child of the camera at its local origin, so it moves with the
            // camera.
            Node("Background", cameraObject.transform).AddComponent<LayoutBackground>();

            GameObject logo = Node("Logo", cameraObject.transform);
            logo.transform.localPosition = new Vector3(0f, 5.6f, 5f);
            SpriteRenderer logoRenderer = logo.AddComponent<SpriteRenderer>();
            // A blank 200 by 80 sprite at 100 pixels per unit, 2 by 0.8 world units; FitLogo gets
            // both the renderer and the camera it is seen through.
            logoRenderer.sprite = MakeSprite(200, 80);
            FitLogo fitLogo = logo.AddComponent<FitLogo>();
            fitLogo.logo = logoRenderer;
            fitLogo.captureCamera = camera;

            // Empty; GameManager receives it as modelParent.
            GameObject modelParent = Node("ModelParent", r);

            // The world canvas: the piece bar (child 0/0/0), the bomb and reset-camera buttons. Its
            // origin is the bottom centre of the screen (UIManager places and scales it).
            GameObject world = UI("WorldCanvas", cameraObject.transform, 0f, 0f, ScreenWidth, 400f);
            world.transform.localPosition = new Vector3(0f, -6.4f, 3f);
            world.AddComponent<Canvas>();
            CanvasGroup worldGroup = world.AddComponent<CanvasGroup>();
            // Scroll View is the world canvas's first child, Viewport its first and Content the
            // viewport's first, giving the 0/0/0 path; nothing adds pieces to Content here.
            GameObject scrollView = UI("Scroll View", world.transform, -ScreenWidth / 2f, 179f, ScreenWidth, 360f);
            ScrollRect scrollRect = scrollView.AddComponent<ScrollRect>();
            GameObject viewport = UI("Viewport", scrollView.transform, 0f, 0f, ScreenWidth, 360f);
            scrollRect.viewport = viewport.GetComponent<RectTransform>();
            scrollRect.content = UI("Content", viewport.transform, 0f, 0f, 0f, 0f).GetComponent<RectTransform>();

            // The button's own Image doubles as tip_Frame; its four children keep this order:
            // TipLight, TipAdd, TipNumberText, BombSchedule.
            GameObject bombButton = UI("BombBtn", world.transform, 491f, 440f, 200f, 200f);
            Image tipFrame = bombButton.AddComponent<Image>();
            Button bomb = bombButton.AddComponent<Button>();
            bombButton.AddComponent<Animator>();
            Image tipLight = Picture("TipLight", bombButton.transform, 0f, 0f, 200f, 200f);
            Image tipAdd = Picture("TipAdd", bombButton.transform, 60f, 60f, 60f, 60f);
            Text tipNumber = Label("TipNumberText", bombButton.transform, 60f, 60f);
            Image bombSchedule = Picture("BombSchedule", bombButton.transform, 0f, -90f, 200f, 20f);

            // Mirrors the bomb button at x -491 and starts hidden.
            Button resetCameraButton = Btn("ResetCamera", world.transform, -491f, 440f);
            resetCameraButton.gameObject.AddComponent<Animator>();
            resetCameraButton.gameObject.SetActive(false);

            // Screen-space canvases.
            GameObject splashCanvas = ScreenCanvas("SplashCanvas", r, true);
            GameObject galleryCanvas = ScreenCanvas("GalleryCanvas", r, false);
            GameObject mainCanvas = ScreenCanvas("MainCanvas", r, false);
            GameObject shareCanvas = ScreenCanvas("ShareCanvas", r, false);
            GameObject commonCanvas = ScreenCanvas("CommonCanvas", r, true);
            GameObject tutorialCanvas = ScreenCanvas("TutorialCanvas", r, true);
            GameObject fadeCanvas = ScreenCanvas("FadeCanvas", r, true);

            // The full-screen fader.
            FaderControl fade = fadeCanvas.AddComponent<FaderControl>();
            // Covers the whole screen; the CanvasGroup alpha of 0 leaves it transparent at start.
            GameObject fader = UI("Fader", fadeCanvas.transform, 0f, 0f, ScreenWidth, ScreenHeight);
            fader.AddComponent<Image>();
            fade.fader = fader.AddComponent<CanvasGroup>();
            fade.fader.alpha = 0f;

            // The editor's main canvas: child 0 "Panel" holds the editor's buttons; BackBtn and OKBtn
            // (the progress button) are direct children.
            GameObject panel = UI("Panel", mainCanvas.transform, 0f, 0f, ScreenWidth, ScreenHeight);
            panel.AddComponent<CanvasGroup>();
            Button goldButton = Btn("GoldBtn", panel.transform, -420f, 980f);
            Text goldNumber = Label("GoldNumberText", goldButton.transform, 80f, 0f);
            Button guessButton = Btn("GuessBtn", panel.transform, 480f, 700f);
            Text guessNumber = Label("GuessNumText", guessButton.transform, 60f, 60f);
            // GuessPriceText is nested inside GuessPriceBG, not directly under the guess button.
            Image guessPriceBG = Picture("GuessPriceBG", guessButton.transform, 0f, -80f, 160f, 50f);
            Text guessPrice = Label("GuessPriceText", guessPriceBG.transform, 0f, 0f);
            Button rewardGoldButton = Btn("RewardGoldBtn", panel.transform, -480f, 700f);
            Image rewardGoldIcon = Picture("RewardGoldIcon", rewardGoldButton.transform, 0f, 0f, 80f, 80f);
            Text rewardGoldCountdown = Label("RewardGoldCountdownText", rewardGoldButton.transform, 0f, -80f);
            Image rewardGoldSchedule = Picture("RewardGoldSchedule", rewardGoldButton.transform, 0f, 0f, 160f, 160f);
            Button rewardGuessButton = Btn("RewardGuessBtn", panel.transform, 480f, 480f);
            Text rewardGuessCountdown = Label("RewardGuessCountdownText", rewardGuessButton.transform, 0f, -80f);
            Image rewardGuessSchedule = Picture("RewardGuessSchedule", rewardGuessButton.transform, 0f, 0f, 160f, 160f);
            Button goldBoxButton = Btn("GoldBoxBtn", panel.transform, -480f, 480f);
            // Starts inactive under the gold box button; UIManager receives it as goldBoxEffect.
            GameObject goldBoxEffect = Node("GoldBoxEffect", goldBoxButton.transform);
            goldBoxEffect.SetActive(false);
            // An Image, not a Button, so the host's click command cannot reach it; UIManager
            // receives its object.
            Image tutorialButton = Picture("TutorialBtn", panel.transform, 480f, 980f, 120f, 120f);
            tutorialButton.gameObject.SetActive(false);

            Button backButton = Btn("BackBtn", mainCanvas.transform, -520f, 980f);
            Button okButton = Btn("OKBtn", mainCanvas.transform, 480f, 980f);
            // The returned Image is not kept; it still takes child 0 of OKBtn, ahead of
            // ProgressText.
            Picture("ProgressImage", okButton.transform, 0f, 0f, 160f, 160f);
            Text progressText = Label("ProgressText", okButton.transform, 0f, 0f);

            // The share screen.
            Button nextTemplateButton = Btn("NextBtn", shareCanvas.transform, 0f, -700f);
            // The CanvasGroup sits beside the Image that UIManager later takes as nextTemolateBtn.
            nextTemplateButton.gameObject.AddComponent<CanvasGroup>();
            Button saveButton = Btn("SaveBtn", shareCanvas.transform, -400f, -400f);
            Button instagramButton = Btn("InstagramBtn", shareCanvas.transform, 0f, -400f);
            Button moreButton = Btn("MoreBtn", shareCanvas.transform, 400f, -400f);
            Button homeButton = Btn("HomeBtn", shareCanvas.transform, -520f, 980f);
            Button replayButton = Btn("ReplayBtn", shareCanvas.transform, 520f, 980f);
            Button shareBackButton = Btn("ShareBackBtn", shareCanvas.transform, 520f, 780f);
            Button copyButton = Btn("CopyBtn", shareCanvas.transform, 480f, -560f);
            Label("TagText", shareCanvas.transform, -100f, -560f).gameObject.AddComponent<RichTextTag>();

            // The gallery: one button per model (GridViewDemoScript), gold, shop and settings.
            GridViewDemoScript gridView = galleryCanvas.AddComponent<GridViewDemoScript>();
            // The item template is an unparented prefab; GalleryContent is the parent handed to
            // the grid.
            gridView.itemPrefab = ItemPrefab();
            gridView.content = UI("GalleryContent", galleryCanvas.transform, 0f, 0f, ScreenWidth, 1600f).transform;
            Text galleryGold = Label("GalleryGoldText", galleryCanvas.transform, -420f, 980f);
            Button plusButton = Btn("PlusBtn", galleryCanvas.transform, -250f, 980f);
            Button settingButton = Btn("SettingBtn", galleryCanvas.transform, 520f, 980f);
            GameObject settings = SettingsPanel(galleryCanvas.transform);
            // The lambda only shows the panel; hiding it goes through the panel's own close
            // button.
            settingButton.onClick.AddListener(() => settings.SetActive(true));

            // Always on top of the views: AR button, limited-time offer, shop, debug panel, toast.
            Button arButton = Btn("ARButton", commonCanvas.transform, 520f, 780f);
            // Hidden at start; UIManager receives it together with two blank 64 by 64 sprites.
            arButton.gameObject.SetActive(false);

            Button onePurchaseButton = Btn("OnePurchaseBtn", commonCanvas.transform, 450f, 800f);
            GameObject timer = UI("Timer", onePurchaseButton.transform, 0f, -90f, 200f, 50f);
            // The limited-time flag is set on the timer label's component while the root is still
            // inactive.
            Label("TimerText", timer.transform, 0f, 0f).gameObject.AddComponent<ShowTimerCountTime>().isLimitedTimeOffer = true;

            GameObject iapPanel = UI("IapPanel", commonCanvas.transform, 0f, 0f, ScreenWidth, ScreenHeight);
            Text iapGold = Label("IapGoldText", iapPanel.transform, 0f, 800f);
            Label("UnlockText", iapPanel.transform, 0f, 0f).gameObject.AddComponent<RichTextUnlockTemplateWithGem>();
            // Closing only deactivates the panel; nothing else is called.
            Btn("IapCloseBtn", iapPanel.transform, 520f, 980f).onClick.AddListener(() => iapPanel.SetActive(false));
            // Deactivated after its children and listeners are added, so they are built but hidden
            // with it.
            iapPanel.SetActive(false);

            // Created active whatever debugMode is; GameManager is given both the flag and this
            // panel.
            GameObject debugPanel = UI("DebugPanel", commonCanvas.transform, 0f, -300f, 600f, 200f);
            Button debugButton = Btn("DebugBtn", debugPanel.transform, 0f, 0f);

            GameObject toastObject = UI("Toast", commonCanvas.transform, 0f, -300f, 1000f, 120f);
            Toast toast = toastObject.AddComponent<Toast>();
            toast.messageText = Label("ToastText", toastObject.transform, 0f, 0f);
            // The toast's text starts hidden while the Toast object itself stays active.
            toast.messageText.gameObject.SetActive(false);

            // The splash: closes itself once the gallery is open.
            GameObject splash = UI("StartUp", splashCanvas.transform, 0f, 0f, ScreenWidth, ScreenHeight);
            splash.AddComponent<Image>();
            splash.AddComponent<Animator>();
            // StartUp and NativeManager receive the same grid view instance.
            splash.AddComponent<StartUp>().gridViewDemo = gridView;

            // Effects: a particle system on each effect's root (its duration is read).
            GameObject effects = Node("EffectManager", r);
            EffectManager effectManager = effects.AddComponent<EffectManager>();
            // Each effect is its own inactive child of EffectManager; the float is the particle
            // system's main duration in seconds.
            effectManager.effect0 = Effect("Effect0", effects.transform, 2f);
            effectManager.effect1 = Effect("Effect1", effects.transform, 2f);
            effectManager.effect2 = Effect("Effect2", effects.transform, 2f);
            effectManager.effect_AddGold = Effect("AddGoldEffect", effects.transform, 1.5f);
            effectManager.effect_FullCapacity = Effect("FullCapacityEffect", effects.transform, 1.5f);
            effectManager.effect_UseBomb = Effect("UseBombEffect", effects.transform, 1.5f);
            effectManager.effect_PaintComplate = Effect("PaintComplateEffect", effects.transform, 3f);

            // Devices: recorder, AR.
            VideoCaptureManagerNatCorder recorder = Node("VideoCaptureManager", r).AddComponent<VideoCaptureManagerNatCorder>();
            GameObject ar = Node("ARConfig", r);
            ARConfig arConfig = ar.AddComponent<ARConfig>();
            // ARManager shares the ARConfig object and gets a child camera of its own, separate
            // from the main camera.
            arConfig.arManager = ar.AddComponent<ARManager>();
            arConfig.arManager.arCamera = Node("AR Camera", ar.transform).AddComponent<Camera>();

            NativeManager nativeManager = Node("NativeManager", r).AddComponent<NativeManager>();
            nativeManager.gridViewDemo = gridView;

            // UIEvent: the shop, the gallery and the limited-time offer.
            UIEvent uiEvent = Node("UIEvent", r).AddComponent<UIEvent>();
            uiEvent.mainCanvas = mainCanvas;
            uiEvent.galleryCanvas = galleryCanvas;
            uiEvent.IapPanel = iapPanel;
            uiEvent.onePurchaseBtn = onePurchaseButton.gameObject;
            // The plus button and the offer button call UIEvent directly rather than GameManager.
            plusButton.onClick.AddListener(uiEvent.OnClickPlusBtn);
            onePurchaseButton.onClick.AddListener(uiEvent.ShowIAP);

            // UIManager before GameManager: its Start shows the world canvas, GameManager's Start then
            // clears every canvas for the splash.
            UIManager uiManager = Node("UIManager", r).AddComponent<UIManager>();

            // GameManager: the game's state, with its gesture and face-data parts on the same object.
            GameObject gameManagerObject = Node("GameManager", r);
            // GameManager, PolyDataModel, GestureManager and FingerGestures share one object, so
            // GetComponent from any of them finds the others.
            GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
            gameManagerObject.AddComponent<PolyDataModel>();
            GestureManager gestureManager = gameManagerObject.AddComponent<GestureManager>();
            gameManagerObject.AddComponent<FingerGestures>();

            gameManager.gestureManager = gestureManager;
            gameManager.uiManager = uiManager;
            gameManager.nativeManager = nativeManager;
            gameManager.videoCapManagerPro = recorder;
            gameManager.effectManager = effectManager;
            gameManager.arConfig = arConfig;
            gameManager.modelParent = modelParent;
            // The same Camera serves GameManager and UIManager as uiCamera.
            gameManager.uiCamera = camera;
            // Copies the value Program read from --debug.
            gameManager.debugMode = debugMode;
            gameManager.debugPanel = debugPanel;

            uiManager.fade = fade;
            // Only the main and share canvases get a CanvasGroup here; worldCanvas reuses the
            // group made with the world canvas.
            uiManager.mainCanvas = mainCanvas.AddComponent<CanvasGroup>();
            uiManager.shareCanvas = shareCanvas.AddComponent<CanvasGroup>();
            uiManager.worldCanvas = worldGroup;
            // numberPrefab is a TextMesh template, not a UI object.
            uiManager.numberPrefab = NumberPrefab();
            uiManager.backBtn = backButton;
            uiManager.nextBtn = okButton;
            uiManager.uiCamera = camera;
            uiManager.progressText = progressText;
            uiManager.arButton = arButton;
            uiManager.normalARSprite = MakeSprite(64, 64);
            uiManager.closeARSprite = MakeSprite(64, 64);
            // tipNumAddImage and tip_Add, tipNumText and tip_Number name the same objects twice,
            // once as GameObject and once as component.
            uiManager.tipNumAddImage = tipAdd.gameObject;
            uiManager.tipNumText = tipNumber.gameObject;
            uiManager.scrollRect = scrollRect;
            uiManager.tip_Frame = tipFrame;
            uiManager.tip_Light = tipLight;
            uiManager.tip_Add = tipAdd;
            uiManager.tip_Number = tipNumber;
            uiManager.tutorialButton = tutorialButton.gameObject;
            uiManager.goldBox_Button = goldBoxButton;
            uiManager.guess_Button = guessButton;
            uiManager.guessNum_Text = guessNumber;
            uiManager.guessPriceBG_Image = guessPriceBG;
            uiManager.guessPrice_Text = guessPrice;
            uiManager.rewardGold_Button = rewardGoldButton;
            uiManager.rewardGoldCountdown_Text = rewardGoldCountdown;
            uiManager.rewardGoldSchedule_Image = rewardGoldSchedule;
            uiManager.rewardGuess_Button = rewardGuessButton;
            uiManager.rewardGuessCountdown_Text = rewardGuessCountdown;
            uiManager.rewardGuessSchedule_Image = rewardGuessSchedule;
            uiManager.goldNumber_Text = goldNumber;
            // One gold icon template is made and shared: UIManager keeps it and the gold box
            // panel's GoldCoinBoxUIManager receives the same object.
            uiManager.goldIconPre = GoldIconPrefab();
            uiManager.GoldBoxPanel_Pre = GoldBoxPanelPrefab(uiManager.goldIconPre);
            uiManager.guessPanel_Pre = GuessPanelPrefab();
            uiManager.bombSchedule_Image = bombSchedule;
            uiManager.GalleyGold_Text = galleryGold;
            uiManager.IAPGoldNumber_Text = iapGold;
            uiManager.rewardButtonGoldIcon = rewardGoldIcon.transform;
            uiManager.goldButton = goldButton.transform;
            uiManager.goldBoxEffect = goldBoxEffect;
            // targetRect is the gold box button's transform, the same button as goldBox_Button.
            uiManager.targetRect = goldBoxButton.transform;
            // GetComponent finds the Image that Btn added to NextBtn.
            uiManager.nextTemolateBtn = nextTemplateButton.GetComponent<Image>();

            // The buttons, wired as the scene wires them.
            bomb.onClick.AddListener(gameManager.OnClickBombBtn);
            resetCameraButton.onClick.AddListener(gameManager.OnClickMain_ResetCam);
            backButton.onClick.AddListener(gameManager.OnClickMain_Back);
            okButton.onClick.AddListener(gameManager.OnClickMain_OK);
            guessButton.onClick.AddListener(gameManager.OnClickGuessBtn);
            rewardGoldButton.onClick.AddListener(gameManager.OnClickRewardGoldBtn);
            rewardGuessButton.onClick.AddListener(gameManager.OnClickRewardGuessBtn);
            goldBoxButton.onClick.AddListener(gameManager.OnclickGoldBoxBtn);
            goldButton.onClick.AddListener(gameManager.OnClickGoldBtn);
            saveButton.onClick.AddListener(gameManager.OnClickShare_Save);
            instagramButton.onClick.AddListener(gameManager.OnClickShare_Social);
            moreButton.onClick.AddListener(gameManager.OnClickShare_More);
            homeButton.onClick.AddListener(gameManager.OnClickShare_Home);
            replayButton.onClick.AddListener(gameManager.OnClickShare_Replay);
            shareBackButton.onClick.AddListener(gameManager.OnClickShare_Back);
            copyButton.onClick.AddListener(gameManager.OnClickCopyToClipboard);
            // NextBtn has two listeners, run in the order added: GameManager.OnClickNext first,
            // then UIEvent.OnClickNextButton.
            nextTemplateButton.onClick.AddListener(gameManager.OnClickNext);
            nextTemplateButton.onClick.AddListener(uiEvent.OnClickNextButton);
            arButton.onClick.AddListener(gameManager.OnClickARBtn);
            debugButton.onClick.AddListener(gameManager.OnClickDebugPanel);

            // Tutorials: their panels go under the tutorial canvas, which fades them.
            tutorialCanvas.AddComponent<FaderControl>();
            GameObject tutorialObject = Node("Tutorial", r);
            Tutorial tutorial = tutorialObject.AddComponent<Tutorial>();
            // Tutorial and TutorialUIManager share one object; the Tutorial reaches the UI manager
            // through the field set next.
            TutorialUIManager tutorialUI = tutorialObject.AddComponent<TutorialUIManager>();
            tutorial.tutorialUIManager = tutorialUI;
            tutorialUI.tutorialParent = tutorialCanvas.transform;
            tutorialUI.bomb = bombButton.transform;
            tutorialUI.welcome = TutorialPanel("Welcome", "Welcome! Build the model piece by piece.");
            tutorialUI.startCard = StartCardPrefab();
            tutorialUI.dragBlock = TutorialPanel("DragBlock", "Drag the piece onto its number.");
            // Only DragBlock gets an Image on the panel itself, besides its CanvasGroup.
            tutorialUI.dragBlock.AddComponent<Image>();
            tutorialUI.giftBomb = GiftBombPrefab();
            tutorialUI.keepPlaying = TutorialPanel("KeepPlaying", "Keep playing!");
            tutorialUI.tipUseGuess = TutorialPanel("TipUseGuess", "Know what it is? Guess its name!");
            tutorialUI.tipInputAnswer = TipInputAnswerPrefab();
            tutorialUI.tutorialComplate = TutorialPanel("TutorialComplate", "Well done!");
            tutorialUI.handPre = HandPrefab();

            // Activating the root does not change any child's own active flag, so every object set
            // inactive above stays hidden while the rest wake.
            root.SetActive(true);
        }

        // --- prefabs (templates that never run) ---

        static GameObject NumberPrefab()
        {
            // No RectTransform: the one-argument Prefab leaves the TextMesh on a plain transform.
            GameObject number = Prefab("Number");
            number.AddComponent<TextMesh>();
            return number;
        }

        static GameObject GoldIconPrefab()
        {
            GameObject icon = Prefab("GoldIcon", 60f, 60f);
            icon.AddComponent<Image>();
            return icon;
        }

        static GameObject ItemPrefab()
        {
            // Thumbnail becomes child 0 and Progress child 1 of the template.
            GameObject item = Prefab("Item", 560f, 560f);
            item.AddComponent<Image>();
            item.AddComponent<Button>();
            Picture("Thumbnail", item.transform, 0f, 40f, 480f, 480f);
            Label("Progress", item.transform, 0f, -240f);
            return item;
        }

        // The gold box: how full it is and how many ads empty it; watching an ad is its OK button.
        static GameObject GoldBoxPanelPrefab(GameObject goldIconPre)
        {
            // GoldBoxCloseBtn is created first, so it is the panel's child 0; the slider, texts
            // and icon follow.
            GameObject panel = Prefab("GoldBoxPanel", 1000f, 1000f);
            Button close = Btn("GoldBoxCloseBtn", panel.transform, 420f, 420f);
            GoldCoinBoxUIManager boxUI = panel.AddComponent<GoldCoinBoxUIManager>();
            boxUI.goldNumberSchedule_Slider = UI("GoldBoxSlider", panel.transform, 0f, 100f, 800f, 60f).AddComponent<Slider>();
            boxUI.goldNumber_Text = Label("GoldBoxNumberText", panel.transform, 0f, 200f);
            boxUI.stillNeedrewardNumber_Text = Label("GoldBoxAdsText", panel.transform, 150f, -200f);
            boxUI.goldIcon = Picture("GoldBoxIcon", panel.transform, 0f, 300f, 120f, 120f).transform;
            boxUI.goldIconPre = goldIconPre;
            // The watch button carries its own Animator for the
            // RewardVideoButtonAnimationController and serves as the Popup's OK button.
            Button watch = Btn("GoldBoxWatchBtn", panel.transform, 0f, -200f);
            RewardVideoButtonAnimationController watchAnimation = watch.gameObject.AddComponent<RewardVideoButtonAnimationController>();
            watchAnimation.animator = watch.gameObject.AddComponent<Animator>();
            Popup popup = panel.AddComponent<Popup>();
            popup.okButton = watch;
            popup.cancelButton = close;
            return panel;
        }

        // The guess panel: child 0 is its close button (hidden during the tutorial); one box per
        // letter goes under "Boxes", 1000 wide.
        static GameObject GuessPanelPrefab()
        {
            GameObject panel = Prefab("GuessPanel", 1100f, 900f);
            Button close = Btn("GuessCloseBtn", panel.transform, 470f, 370f);
            GameObject boxes = UI("Boxes", panel.transform, 0f, 100f, 1000f, 400f);
            Animator boxesAnimator = boxes.AddComponent<Animator>();
            Button check = Btn("GuessCheckBtn", panel.transform, 0f, -300f);
            Animator checkAnimator = check.gameObject.AddComponent<Animator>();
            // ExcellentText is built with its text and hidden; GuessEffect is inactive through
            // Effect.
            GameObject excellent = Label("ExcellentText", panel.transform, 0f, 350f, "Excellent!").gameObject;
            excellent.SetActive(false);
            GameObject effect = Effect("GuessEffect", panel.transform, 1.5f);

            GuessWord guessWord = panel.AddComponent<GuessWord>();
            guessWord.inputFieldPre = InputFieldPrefab();
            guessWord.parent = boxes.transform;
            guessWord.textBoxAni = boxesAnimator;
            guessWord.guessCheckAni = checkAnimator;
            guessWord.excellent_Text = excellent;
            guessWord.effect = effect;
            guessWord.checkButton = check.gameObject;
            guessWord.closeButton = close.gameObject;
            // The check button is wired to GuessWord here and is also handed to Popup as okButton.
            check.onClick.AddListener(guessWord.OnClickCheckBtn);

            Popup popup = panel.AddComponent<Popup>();
            popup.okButton = check;
            popup.cancelButton = close;
            return panel;
        }

        static GameObject InputFieldPrefab()
        {
            // A square 135 letter box: an Image with a child Text named "Text" at its centre.
            GameObject field = Prefab("InputField", 135f, 135f);
            field.AddComponent<Image>();
            Label("Text", field.transform, 0f, 0f);
            return field;
        }

        // A tutorial panel: a CanvasGroup (the tutorial fades it) and, when given, its message.
        static GameObject TutorialPanel(string name, string message = null)
        {
            // Sized to the full screen; with a null message no label is added, as for StartCard,
            // GiftBomb and TipInputAnswer, which add their own.
            GameObject panel = Prefab(name, ScreenWidth, ScreenHeight);
            panel.AddComponent<CanvasGroup>();
            if (message != null)
            {
                Label(name + "Text", panel.transform, 0f, 300f, message);
            }
            return panel;
        }

        // The card: its animator at child 0/0.
        static GameObject StartCardPrefab()
        {
            GameObject panel = TutorialPanel("StartCard");
            // Card is created before StartCardText, so the Card/CardImage pair keeps the 0/0 path.
            GameObject card = UI("Card", panel.transform, 0f, 0f, 600f, 800f);
            GameObject cardImage = UI("CardImage", card.transform, 0f, 0f, 600f, 800f);
            cardImage.AddComponent<Image>();
            cardImage.AddComponent<Animator>();
            Label("StartCardText", panel.transform, 0f, 600f, "Every piece has its place.");
            return panel;
        }

        // The gift: the bomb that flies to the bomb button at child 0/1.
        static GameObject GiftBombPrefab()
        {
            GameObject panel = TutorialPanel("GiftBomb");
            // GiftBombText is made before FlyBomb, so FlyBomb lands at index 1 of Content.
            GameObject content = UI("Content", panel.transform, 0f, 0f, 800f, 800f);
            Label("GiftBombText", content.transform, 0f, 300f, "A gift for you: a bomb!");
            Picture("FlyBomb", content.transform, 0f, 0f, 200f, 200f);
            return panel;
        }

        // The answer tip: the answer's text at child 0/1.
        static GameObject TipInputAnswerPrefab()
        {
            GameObject panel = TutorialPanel("TipInputAnswer");
            // Content at y 700 holds the prompt at index 0 and the empty AnswerText at index 1.
            GameObject content = UI("Content", panel.transform, 0f, 700f, 1000f, 300f);
            Label("TipInputAnswerText", content.transform, 0f, 60f, "The answer is");
            Label("AnswerText", content.transform, 0f, -60f);
            return panel;
        }

        static GameObject HandPrefab()
        {
            GameObject hand = Prefab("Hand", 150f, 150f);
            hand.AddComponent<Image>();
            hand.AddComponent<Animator>();
            return hand;
        }

        // --- scene parts ---

        // The settings panel (shown by the gallery's settings button): close, remove ads, shop,
        // music and vibration.
        static GameObject SettingsPanel(Transform parent)
        {
            // The object name keeps the spelling SetingPannel, the same as its component.
            GameObject panel = UI("SetingPannel", parent, 0f, 0f, 1000f, 1400f);
            SetingPannel settings = panel.AddComponent<SetingPannel>();
            // The Animator is on the panel itself and handed to SetingPannel as ani.
            settings.ani = panel.AddComponent<Animator>();
            Btn("CloseSetingBtn", panel.transform, 420f, 620f).onClick.AddListener(settings.CloseSetingPannel);
            Button removeAds = Btn("RemoveAdBtn", panel.transform, 0f, 300f);
            removeAds.onClick.AddListener(settings.OnClickRemovedAdBtn);
            settings.removeAdBtn = removeAds.gameObject;
            Button shop = Btn("ShopBtn", panel.transform, 0f, 100f);
            shop.onClick.AddListener(settings.OnClickShopBtn);
            settings.openShopBtn = shop.gameObject;
            // The loading image shares RemoveAdBtn's position, 0, 300, and starts hidden.
            settings.loadingImag = Picture("LoadingImage", panel.transform, 0f, 300f, 100f, 100f).gameObject;
            settings.loadingImag.SetActive(false);

            Button music = Btn("MusicBtn", panel.transform, 0f, -100f);
            MusicToggle musicToggle = music.gameObject.AddComponent<MusicToggle>();
            // Music and vibration follow one pattern: a toggle component on the button, a state
            // label to its right at x 200, and the button's click calling the toggle's
            // OnClickButton.
            musicToggle.toggleState = Label("MusicState", music.transform, 200f, 0f);
            music.onClick.AddListener(musicToggle.OnClickButton);

            Button vibration = Btn("VibrationBtn", panel.transform, 0f, -300f);
            TapticControl taptic = vibration.gameObject.AddComponent<TapticControl>();
            taptic.toggleState = Label("VibrationState", vibration.transform, 200f, 0f);
            vibration.onClick.AddListener(taptic.OnClickButton);

            // Inactive when returned; the gallery's settings button shows it.
            panel.SetActive(false);
            return panel;
        }

        // An inactive effect with its particle system on the root.
        static GameObject Effect(string name, Transform parent, float duration)
        {
            GameObject effect = Node(name, parent);
            // MainModule is a struct view onto the particle system, so setting duration on this
            // local copy changes the system itself.
            ParticleSystem.MainModule main = effect.AddComponent<ParticleSystem>().main;
            main.duration = duration;
            effect.SetActive(false);
            return effect;
        }

        // A screen-space canvas: Canvas and the scaler AdaptiveCanvas sets for phones or tablets.
        static GameObject ScreenCanvas(string name, Transform parent, bool enabled)
        {
            GameObject canvasObject = UI(name, parent, 0f, 0f, ScreenWidth, ScreenHeight);
            Canvas canvas = canvasObject.AddComponent<Canvas>();
            // A disabled Canvas draws nothing but leaves its GameObject active, so components on
            // the canvas and its children still run.
            canvas.enabled = enabled;
            canvasObject.AddComponent<CanvasScaler>();
            // AdaptiveCanvas is given the Canvas added here; the CanvasScaler beside it is left at
            // its defaults.
            canvasObject.AddComponent<AdaptiveCanvas>().selectCanvas = canvas;
            return canvasObject;
        }

        // --- building blocks ---

        static GameObject Prefab(string name)
        {
            // Not parented under the scene root, so the final activation does not reach it;
            // isPrefab marks it as a template.
            GameObject prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        // A UI prefab: a RectTransform of the given size.
        static GameObject Prefab(string name, float width, float height)
        {
            GameObject prefab = Prefab(name);
            // Only the size is set; the position stays at the origin.
            prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
            return prefab;
        }

        static GameObject Node(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            // worldPositionStays false keeps the new object's local values as they are rather than
            // adjusting them to hold its world position.
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject UI(string name, Transform parent, float x, float y, float width, float height)
        {
            GameObject go = Node(name, parent);
            // In Unity, adding a RectTransform replaces the plain Transform, so go.transform is
            // this RectTransform from here on.
            RectTransform rect = go.AddComponent<RectTransform>();
            rect.sizeDelta = new Vector2(width, height);
            // x and y are offsets from the parent's origin in its local units: Btn("GoldBtn",
            // panel, -420, 980) sits 420 left of and 980 above the Panel's origin.
            rect.localPosition = new Vector3(x, y, 0f);
            return go;
        }

        static Text Label(string name, Transform parent, float x, float y, string text = "")
        {
            // Every label is a 400 by 100 box; only the position and text vary.
            Text label = UI(name, parent, x, y, 400f, 100f).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static Image Picture(string name, Transform parent, float x, float y, float width, float height)
        {
            return UI(name, parent, x, y, width, height).AddComponent<Image>();
        }

        static Button Btn(string name, Transform parent, float x, float y)
        {
            // Every button is 160 square with an Image added before the Button; callers reach its
            // object through .gameObject.
            GameObject go = UI(name, parent, x, y, 160f, 160f);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        static Sprite MakeSprite(int width, int height)
        {
            // A blank texture of the given size, the whole of it as the sprite, pivot at the
            // centre, 100 pixels per unit: 64 by 64 gives 0.64 units square.
            return Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 100f);
        }
    }
}
