/*
 * Singleton owning the player's gold balance, held in goldNum and persisted under one PlayerPrefs
 * key. AddGold and DecreaseGold each change the field, save it, raise whenNumberOfGoldChanges and
 * write the new total to three UIManager texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldManager : MonoBehaviour {

    public int GoldNumber
    {
        set { goldNum = value; SaveGoldNumber(); }
        // The getter reads PlayerPrefs, and the setter saves without raising the change delegate
        // or updating the UI.
        get { return LoadGoldNumber(); }
    }

    public static GoldManager Instance;
    [HideInInspector]
    public int goldNum;

    public static GoldChangeDelegate whenNumberOfGoldChanges;

    private UIManager uiManager;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Loaded in Awake so the balance is ready before any Start; a first run gets 600.
        goldNum = LoadGoldNumber();
    }

    // Use this for initialization
    void Start () {
        // UpdateGoldUI uses uiManager, which is assigned only here.
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        UpdateGoldUI();
    }

    public void AddGold(int num)
    {
        goldNum += num;
        SaveGoldNumber();

        if (whenNumberOfGoldChanges != null) {
            whenNumberOfGoldChanges();
        }
        UpdateGoldUI();
    }

    public void DecreaseGold(int num)
    {
        goldNum -= num;
        SaveGoldNumber();

        if (whenNumberOfGoldChanges != null)
        {
            whenNumberOfGoldChanges();
        }
        UpdateGoldUI();
    }

    private void SaveGoldNumber()
    {
        PlayerPrefs.SetInt("GoldNumber", goldNum);
        PlayerPrefs.Save();
    }

    public int LoadGoldNumber()
    {
        return PlayerPrefs.GetInt("GoldNumber", 600);
    }

    private void UpdateGoldUI()
    {
        uiManager.goldNumber_Text.GetComponent<Text>().text = goldNum.ToString();
        uiManager.GalleyGold_Text.GetComponent<Text>().text = goldNum.ToString();
        uiManager.IAPGoldNumber_Text.GetComponent<Text>().text = goldNum.ToString();
    }

    public delegate void GoldChangeDelegate();
}
