/*
 * Acts as the shared entry point for the tutorial: a singleton that holds the flags written during
 * the tutorial, references to GameManager and TutorialUIManager, and thin wrappers that forward
 * show and hide calls to the UI manager. It also records completion of the two tutorial levels in
 * PlayerPrefs, so completion survives restarts and StartUp can skip the welcome once level one has
 * been saved.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{

    //新手教程脚本
    public static Tutorial Instance;

    public bool CanUsedBomb;
    //一级教程

    //---------------------------------------------------------------------------------------
    public bool isShowTipAnswer;
    public bool hasShowTipUseGuess;

    //---------------------------------------------------------------------------------------
    //二级教程
    public GameObject mainGameObject;
    public GameManager gameManager;
    public TutorialUIManager tutorialUIManager;
    /// <summary>
    /// Set true here and in Start, cleared by the drag animation once the face counts differ, and
    /// set true again when the bomb hint is hidden.
    /// </summary>
    public bool HasDragPatch = true;
    PolyDataModel dataModel;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Both lookups need an object named GameManager in the scene; otherwise Find returns null
        // and the GetComponent call throws.
        dataModel = GameObject.Find("GameManager").GetComponent<PolyDataModel>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        HasDragPatch = true;
    }

    public Vector3 GetPolygonPosition()
    {
        return dataModel.GetPolygonPosition(mainGameObject.transform, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }


    //---------------------------------------------

    //第一级教程

    //欢迎词
    public void ShowWelcome()
    {
    }

    //第二部分文字，发牌
    public void ShowCardRotate()
    {
    }

    //引导手拖动
    public void ShowHandDrag()
    {
    }

    public void ShowGiftBomb()
    {
    }

    public void ShowUseBomb()
    {
    }


    public void HideTipUseBomb()
    {
        tutorialUIManager.HideUseBombAni();
    }

    //引导猜测
    public void ShowUseGuess()
    {
        tutorialUIManager.ShowTipUseGuess();
    }

    public void HideTipUseGuess()
    {
        tutorialUIManager.HideTipUseGuess();
    }

    //引导答案提示
    public void ShowTipAnswer()
    {
        tutorialUIManager.ShowAnswer();
    }

    public void HideTipAnswer()
    {
        tutorialUIManager.HideTipInputAnswer();
    }

    public void ShowTutorial2Complate()
    {
        //第二级教程完成
        tutorialUIManager.ShowTutorialComplate();
    }

    public void DestroyComplate()
    {
        tutorialUIManager.DestoryComplatePanel();
    }

    public void SaveTutorial1IsComplate()
    {
        PlayerPrefs.SetInt("Tutorial1HasConplate", 1);
        PlayerPrefs.Save();
    }

    public bool LoadTutorial1IsComplate()
    {
        // Defaults to 0, so a fresh install reports the level as not complete; only the value 1
        // written by the save method counts.
        return PlayerPrefs.GetInt("Tutorial1HasConplate", 0) == 1;
    }


    public void SaveTutorial2IsComplate()
    {
        PlayerPrefs.SetInt("Tutorial2HasConplate", 1);
        PlayerPrefs.Save();
    }

    public bool LoadTutorial2IsComplate()
    {
        return PlayerPrefs.GetInt("Tutorial2HasConplate", 0) == 1;
    }
}
