/*
 * Shows the gold box's progress bar, coin count and remaining ad count, and plays the payout.
 * While enabled it listens to GoldCoinsBox's two static delegates. On refreshUI it redraws, and on
 * getGoldCoinOfBox it flies ten coin icons to the gold button before moving the pool into the
 * player's gold. Start also needs objects named UIManager and GameManager in the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GoldCoinBoxUIManager : MonoBehaviour {

    public Slider goldNumberSchedule_Slider;
    public Text goldNumber_Text;
    public Text stillNeedrewardNumber_Text;
    public Transform goldIcon;
    public GameObject goldIconPre;
    private UIManager uiManager;
    private GameManager gameManager;

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps a disabled panel from receiving
        // box events.
        GoldCoinsBox.refreshUI += RefreshUI;
        GoldCoinsBox.getGoldCoinOfBox += GetGold;
    }

    void OnDisable()
    {
        GoldCoinsBox.refreshUI -= RefreshUI;
        GoldCoinsBox.getGoldCoinOfBox -= GetGold;
    }

    // Use this for initialization
    void Start () {
        uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        RefreshUI();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private void RefreshUI()
    {
        //读取之前存储的金币数量，这样金币数量UI看上去就是有增长变化的感觉
        if (!CheckPreviousGoldNumber()) 
        {
            // The float cast avoids integer division; 400 of 800 coins sets the slider to 0.5.
            goldNumberSchedule_Slider.GetComponent<Slider>().value = (float)GoldCoinsBox.Instance.Cur_GoldCoinsNumber / GoldCoinsBox.Instance.max_goldCoinsNumber;

        }

        goldNumber_Text.GetComponent<Text>().text = GoldCoinsBox.Instance.Cur_GoldCoinsNumber.ToString();
        // Shows how many more ads the box asks for, such as "X2".
        stillNeedrewardNumber_Text.GetComponent<Text>().text = "X" + GoldCoinsBox.Instance.RewardNumToGetGoldOfPool();
    }

    private bool CheckPreviousGoldNumber()
    {
        int previousGoldNumber = GoldCoinsBox.Instance.GetPreviousGoldNumber();
        int curGoldNumber = GoldCoinsBox.Instance.cur_goldCoinsNumber;
        if (previousGoldNumber < curGoldNumber)
        {
            // Lerp with t = 1 returns its second argument, so the slider goes straight to the
            // current ratio. Saving the current count as previous then makes the next refresh take
            // the direct path in RefreshUI.
            goldNumberSchedule_Slider.value = Mathf.Lerp((float)previousGoldNumber / GoldCoinsBox.Instance.max_goldCoinsNumber, (float)curGoldNumber / GoldCoinsBox.Instance.max_goldCoinsNumber, 1f);
            GoldCoinsBox.Instance.SavePreviousGoldNumber();
            return true;
        }
        else 
        {
            return false;
        }
    }

    private void GetGold()
    {
        StartCoroutine(RewardComplate());
    }

    IEnumerator RewardComplate()
    {
        int count = 10;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(goldIconPre);
            go.transform.SetParent(goldIcon);
            go.transform.localPosition = goldIcon.localPosition;
            go.transform.localScale = Vector3.one;

            float angle = Random.Range(100f, 260f);
            if (i == (count - 1))
            {
                // The first nine coins fly without waiting at speed 10, while the last is awaited
                // at speed 12, so the payout below runs only after that final flight.
                yield return StartCoroutine(UIEvent.instance.FlyRoutine(uiManager.goldButton, go.transform, angle, true, 12f));
            }
            else
            {
                UIEvent.instance.StartFlyRoutine(uiManager.goldButton, go.transform, angle, true, 10f);
            }
        }

        // With t = 1 this sets the slider to 0.
        goldNumberSchedule_Slider.value = Mathf.Lerp((float)GoldCoinsBox.Instance.cur_goldCoinsNumber / GoldCoinsBox.Instance.max_goldCoinsNumber, 0f, 1f);
        // Pays the pool into the player's gold, empties and saves it, then raises refreshUI so
        // listeners, this panel included, redraw.
        GoldManager.Instance.AddGold(GoldCoinsBox.Instance.cur_goldCoinsNumber);
        GoldCoinsBox.Instance.cur_goldCoinsNumber = 0;
        GoldCoinsBox.Instance.SaveGoldNumOfPool();

        if (GoldCoinsBox.refreshUI != null)
        {
            GoldCoinsBox.refreshUI();
        }

        gameManager.effectManager.PlayAddGoldEffect();
        
    }
}
