/*
 * Drives the on-screen tutorial as a chain of timed steps. Each step instantiates a prefab under
 * tutorialParent, and coroutines, DOTween moves and FaderControl fades advance to the next step
 * and destroy the previous panel. Level one runs the welcome, a card flip, a looping hand-drag
 * hint that waits for the face count to change, a gift bomb flying to the tip frame, a hand
 * pointing at the bomb button, and a keep-playing panel that saves completion and fires
 * FinishiTutorial1CallBack. Level two's guess, answer and completion panels are shown and hidden
 * on demand through Tutorial. Start must run before any step, because it sets fade.
 */
using DG.Tweening;
using PELRINO;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIManager : MonoBehaviour
{
    public Transform tutorialParent;
    //第一级教程
    public GameObject welcome;
    public GameObject startCard;
    public GameObject dragBlock;
    public GameObject giftBomb;
    public GameObject keepPlaying;

    public GameObject tipUseGuess;
    public GameObject tipInputAnswer;
    public GameObject tutorialComplate;

    private Animator startCardAni;
    FaderControl fade;
    /// <summary>
    /// Static, so it is shared by all instances; it is invoked after the keep-playing panel has
    /// faded and been destroyed, and only if a handler is attached.
    /// </summary>
    public static Action FinishiTutorial1CallBack;

    //第二级教程
    public GameObject handPre;
    /// <summary>
    /// The drag hint object; HandShowOrHide needs it to exist, while HideDragBlock checks for null
    /// first.
    /// </summary>
    private GameObject tipDragObj;
    private GameObject hand;
    private bool isDragStay = false;

    public Transform bomb;

    //第一级教程
    private GameObject giftBombPanel;

    private GameObject useBombAni;
    private GameObject keep;

    private GameObject guessHand;
    GameObject tipGuessPanel;

    private GameObject tipInputAnswerPanel;

    private GameObject complatePanel;




    // Use this for initialization
    void Start()
    {
        // Every fade in this class goes through the FaderControl found on tutorialParent.
        fade = tutorialParent.GetComponent<FaderControl>();
    }

    // Update is called once per frame
    void Update()
    {

    }




    //---------------------------------------------------------

    //第一级教程
    public void ShowWelcome()
    {
        //欢迎词
        GameObject welcomePanel = Instantiate(welcome);
        // SetParent keeps the world position by default, so local position and scale are reset
        // afterwards to centre the panel at unit scale under tutorialParent.
        welcomePanel.transform.SetParent(tutorialParent);
        welcomePanel.transform.localPosition = Vector3.zero;
        welcomePanel.transform.localScale = Vector3.one;

        StartCoroutine(BeforeShowWelcome(welcomePanel));
    }

    IEnumerator BeforeShowWelcome(GameObject go)
    {
        // The two waits add up to 5 seconds on the welcome before the card step begins.
        yield return new WaitForSeconds(4f);

        yield return new WaitForSeconds(1f);

        CanvasGroup canvasGroup = go.GetComponent<CanvasGroup>();

        //第二部分文字，发牌
        ShowStartCard();

        // The card panel is created before the welcome fades, so the two overlap during the
        // 1.5-second fade, after which the welcome object is destroyed.
        fade.FadeOutPanel(canvasGroup);

        yield return new WaitForSeconds(1.5f);

        Destroy(go);

    }


    public void ShowStartCard()
    {
        //翻牌卡片
        GameObject startCardPanel = Instantiate(startCard);
        startCardPanel.transform.SetParent(tutorialParent);
        startCardPanel.transform.localPosition = Vector3.zero;
        startCardPanel.transform.localScale = Vector3.one;
        // Expects the Animator on the first child of the card panel's first child; a prefab with a
        // different layout throws here.
        startCardAni = startCardPanel.transform.GetChild(0).GetChild(0).GetComponent<Animator>();

        CanvasGroup cardCanvasGroup = startCardPanel.GetComponent<CanvasGroup>();

        //卡片翻动动画
        StartCoroutine(PlayStartCardAnimation(startCardAni, 2f, cardCanvasGroup));
    }

    public void ShowTipDrag()
    {
        //显示拖拽块
        tipDragObj = Instantiate(dragBlock);
        tipDragObj.transform.SetParent(tutorialParent);
        tipDragObj.transform.localPosition = Vector3.zero;
        tipDragObj.transform.localScale = Vector3.one;
    }

    public void HandShowOrHide(bool show)
    {
        if (show)
        {
            // Only the alpha of the Image tint changes, so the hint object stays active and keeps
            // its position while hidden.
            tipDragObj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            tipDragObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
    }

    public void HideDragBlock()
    {
        // Null-checked because DragAnimation may already have destroyed tipDragObj; the delayed
        // Destroy gives the fade the same 1.5 seconds this class waits after every other fade.
        if (tipDragObj != null)
        {
            CanvasGroup cvGroup = tipDragObj.GetComponent<CanvasGroup>();
            fade.FadeOutPanel(cvGroup);
            Destroy(tipDragObj, 1.5f);
        }
    }

    IEnumerator PlayStartCardAnimation(Animator animator, float time, CanvasGroup canvasGroup)
    {
        // With time = 2, the card trigger fires at 2 s, the fade starts at 7.5 s, and the panel is
        // destroyed and the drag hint shown at 9 s.
        UIEvent.instance.OnClickNextButton();
        UIEvent.instance.galleryCanvas.GetComponent<Canvas>().enabled = false;

        yield return new WaitForSeconds(time);

        animator.SetTrigger("Start");

        yield return new WaitForSeconds(5.5f);

        fade.FadeOutPanel(canvasGroup);

        yield return new WaitForSeconds(1.5f);

        //销毁发牌卡片
        Destroy(canvasGroup.gameObject);

        //显示手势提示动画
        ShowTipDrag();

        StartDragAnimation();
    }

    //开启拖动动画
    public void StartDragAnimation()
    {
        
        hand = Instantiate(handPre);
        hand.transform.SetParent(Tutorial.Instance.gameManager.uiManager.worldCanvas.transform);
        hand.transform.localScale = Vector3.one;

        //初始位置为伸缩块的位置，
        hand.transform.position = Tutorial.Instance.gameManager.uiManager.bottomBar.transform.GetChild(1).position;
        //触碰可拖动对象
        Vector3 polygonPos = Tutorial.Instance.GetPolygonPosition();
        //拖动的时候不让动画干扰拖动移动
        hand.GetComponent<Animator>().enabled = false;
        isDragStay = false;
        DragAnimation(hand, polygonPos, hand.transform.position);
    }

    void DragAnimation(GameObject go, Vector3 target, Vector3 startPos)
    {
        // Each pass tweens the hand from startPos to the polygon over 1.5 seconds; while
        // remainFaceCount still equals totalFaceCount it jumps back to startPos and repeats, so
        // the loop ends at the first pass that finishes after the counts differ.
        go.transform.DOMove(target, 1.5f).OnComplete(delegate ()
        {
            if (Tutorial.Instance.gameManager.dataModel.remainFaceCount == Tutorial.Instance.gameManager.dataModel.totalFaceCount)
            {
                go.transform.position = startPos;
                DragAnimation(go, target, startPos);
            }
            else
            {
                // Destroys the hand field rather than go; the two are the same object when the
                // loop is started from StartDragAnimation. ShowGiftBomb is invoked by name, so
                // renaming it breaks the call without a compile error.
                Tutorial.Instance.HasDragPatch = false;
                Destroy(hand);
                Destroy(tipDragObj);
                //拖动完成之后显示礼物炸弹
                Invoke("ShowGiftBomb", 1f);
            }
        });
    }
    public void ShowGiftBomb()
    {
        giftBombPanel = Instantiate(giftBomb);
        giftBombPanel.transform.SetParent(tutorialParent);
        giftBombPanel.transform.localPosition = Vector3.zero;
        giftBombPanel.transform.localScale = Vector3.one;

        // The flying bomb is the second child of the panel's first child.
        StartCoroutine(BombFlyAnimation(giftBombPanel.transform.GetChild(0).GetChild(1).gameObject));
    }

    IEnumerator BombFlyAnimation(GameObject go)
    {
        yield return new WaitForSeconds(1.5f);

        // The target is the tip frame's screen position shifted 60 left and 50 down; for example,
        // a frame at screen (500, 300) gives (440, 250, 0).
        Vector3 bombPos = Tutorial.Instance.gameManager.uiCamera.WorldToScreenPoint(Tutorial.Instance.gameManager.uiManager.tip_Frame.transform.position);
        float x = bombPos.x - 60;
        float y = bombPos.y - 50;
        Vector3 targetPos = new Vector3(x, y, 0);

        go.transform.DOMove(targetPos, 1.5f).OnComplete(delegate ()
           {
               // On arrival the bomb hint coroutine starts, and both the flying bomb and its panel
               // are destroyed.
               StartCoroutine(ShowTipUseBomb());
               Destroy(go);
               Destroy(giftBombPanel);
           });
        // This 1.6-second wait only lets the coroutine end just after the 1.5-second tween;
        // nothing waits on it.
        yield return new WaitForSeconds(1.5f + 0.1f);
    }
    IEnumerator ShowTipUseBomb()
    {
        yield return new WaitForSeconds(1.5f);
        useBombAni = Instantiate(handPre);
        useBombAni.transform.SetParent(Tutorial.Instance.gameManager.uiManager.worldCanvas.transform);
        useBombAni.transform.localScale = Vector3.one;

        useBombAni.GetComponent<RectTransform>().pivot = new Vector2(1, 1);
        useBombAni.GetComponent<RectTransform>().anchorMax = new Vector2(1, 1);
        useBombAni.GetComponent<RectTransform>().anchorMin = new Vector2(1, 1);

        // Bomb use is enabled when the pointing hand appears, 1.5 seconds after the bomb lands.
        Tutorial.Instance.CanUsedBomb = true;

        //位置为炸弹的按钮位置
        float x = bomb.localPosition.x + 60;
        float y = bomb.localPosition.y - 60;

        // With a top-right anchor and pivot, the hand sits 60 right of and 60 below the bomb's
        // local position; for example, a bomb at (-120, 80) places it at (-60, 20).
        useBombAni.transform.localPosition = new Vector3(x, y, 0);

        Animator animator = useBombAni.GetComponent<Animator>();

        StartCoroutine(UseBombAnimation(animator));
    }

    IEnumerator UseBombAnimation(Animator animator)
    {
        yield return new WaitForSeconds(0.5f);
        animator.SetTrigger("Use");
    }

    public void HideUseBombAni(float delay = 0)
    {
        // The keep-playing step starts only if the bomb hint object still exists; HasDragPatch is
        // set true either way.
        if (useBombAni != null)
        {
            Destroy(useBombAni, delay);
            StartCoroutine(ShowKeepPlaying());
        }
        Tutorial.Instance.HasDragPatch = true;
    }

    IEnumerator ShowKeepPlaying()
    {
        // Completion is saved first, so leaving during the 4.5-second wait still counts level one
        // as done.
        Tutorial.Instance.SaveTutorial1IsComplate();

        yield return new WaitForSeconds(4.5f);

        keep = Instantiate(keepPlaying);
        keep.transform.SetParent(tutorialParent);
        keep.transform.localPosition = Vector3.zero;
        keep.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(2f);

        // DestroyKeep may remove the panel early; checking after each wait stops the step before
        // it fades a destroyed panel or fires the callback.
        if (!keep)
        {
            yield break;
        }

        CanvasGroup canvasGroup = keep.GetComponent<CanvasGroup>();

        fade.FadeOutPanel(canvasGroup);

        yield return new WaitForSeconds(1.5f);

        if (!keep)
        {
            yield break;
        }
        Destroy(keep);

        if (FinishiTutorial1CallBack != null)
        {
            FinishiTutorial1CallBack();
        }
    }

    public void DestroyKeep()
    {
        if (keep)
        {
            Destroy(keep);
        }
    }

    public void ShowTipUseGuess()
    {
        tipGuessPanel = Instantiate(tipUseGuess);
        tipGuessPanel.transform.SetParent(tutorialParent);
        tipGuessPanel.transform.localPosition = Vector3.zero;
        tipGuessPanel.transform.localScale = Vector3.one;

        CanvasGroup canvasGroup = tipGuessPanel.GetComponent<CanvasGroup>();
        // The panel starts fully transparent and is then faded in.
        canvasGroup.alpha = 0;
        fade.FadeInPanel(canvasGroup);

        Tutorial.Instance.hasShowTipUseGuess = true;

        //延迟1s后开启猜测提示
        StartCoroutine(ShowHandUseGuess());
    }

    IEnumerator ShowHandUseGuess()
    {
        yield return new WaitForSeconds(1f);

        guessHand = Instantiate(handPre);
        // Anchored at top-centre with a centred pivot, so the 60-unit offset from the guess
        // button's local position applies in that space.
        guessHand.transform.SetParent(Tutorial.Instance.gameManager.uiManager.mainCanvas.transform.GetChild(0));
        guessHand.transform.localScale = Vector3.one;

        guessHand.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
        guessHand.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
        guessHand.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);

        //位置为猜测按钮，右偏60
        float x = Tutorial.Instance.gameManager.uiManager.guess_Button.transform.localPosition.x + 60;
        float y = Tutorial.Instance.gameManager.uiManager.guess_Button.transform.localPosition.y - 60;

        Vector3 handPos = new Vector3(x, y, 0);

        guessHand.transform.localPosition = handPos;

        Animator animator = guessHand.GetComponent<Animator>();

        animator.SetTrigger("UseGuess");
    }

    public void HideTipUseGuess()
    {
        // Each object is null-checked on its own, because the hand appears one second after the
        // panel.
        if (guessHand != null)
        {
            Destroy(guessHand);
        }

        if (tipGuessPanel != null)
        {
            Destroy(tipGuessPanel);
        }
    }


    public void ShowAnswer()
    {
        StartCoroutine(ShowTipAnswer());
    }
    IEnumerator ShowTipAnswer()
    {
        yield return new WaitForSeconds(0.2f);
        tipInputAnswerPanel = Instantiate(tipInputAnswer);
        tipInputAnswerPanel.transform.SetParent(tutorialParent);
        tipInputAnswerPanel.transform.localPosition = Vector3.zero;
        tipInputAnswerPanel.transform.localScale = Vector3.one;

        CanvasGroup canvasGroup = tipInputAnswerPanel.transform.GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        //获取关卡答案
        tipInputAnswerPanel.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = GameManager.answer.Replace(GameManager.answer, "''" + GameManager.answer + "''");
        
        fade.FadeInPanel(canvasGroup, delegate ()
        {
            // isShowTipAnswer becomes true only when the fade-in finishes, not when the panel is
            // created.
            Tutorial.Instance.isShowTipAnswer = true;
        });
    }

    public void HideTipInputAnswer()
    {
        if (tipInputAnswerPanel == null) { return; }

        CanvasGroup canvasGroup = tipInputAnswerPanel.GetComponent<CanvasGroup>();
        fade.FadeOutPanel(canvasGroup);

        // The flag is cleared at once, even though the panel is destroyed 1.5 seconds later.
        Destroy(tipInputAnswerPanel, 1.5f);

        Tutorial.Instance.isShowTipAnswer = false;
    }

    public void ShowTutorialComplate()
    {
        complatePanel = Instantiate(tutorialComplate);
        complatePanel.transform.SetParent(tutorialParent);
        complatePanel.transform.localPosition = Vector3.zero;
        complatePanel.transform.localScale = Vector3.one;

        // Level two is saved as complete as soon as the panel is shown.
        Tutorial.Instance.SaveTutorial2IsComplate();

        StartCoroutine(CloseComplatePanel());

    }
    public void DestoryComplatePanel()
    {
        if (complatePanel == null)
        {
            return;
        }
        Destroy(complatePanel);
    }

    IEnumerator CloseComplatePanel()
    {
        yield return new WaitForSeconds(2f);

        // DestoryComplatePanel may remove the panel during either wait; checking after each wait
        // keeps the fade and the Destroy call off a destroyed object.
        if (complatePanel == null)
        {
            yield break;
        }

        CanvasGroup canvasGroup = complatePanel.GetComponent<CanvasGroup>();
        fade.FadeOutPanel(canvasGroup);
        yield return new WaitForSeconds(1.5f);

        if (complatePanel == null)
        {
            yield break;
        }
        Destroy(complatePanel);
    }


}
