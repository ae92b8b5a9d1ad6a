using UnityEngine;
using UnityEngine.UI;

public class RewardVideoButtonAnimationController : MonoBehaviour
{
    public Animator animator;

    void Start()
    {
        // GPAdsManager.instance must exist before this Start runs; closing the video then resets
        // the button early, before the timer fires.
        GPAdsManager.instance.OnCloseRewardVideo += ResetBtnState;
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        animator.Play("Loading");
        this.GetComponent<Button>().interactable = false;
        // The 8-second timer is not cancelled when the video closes, so it still calls
        // AutoPlayRewardVideo(false) and resets the button afterwards.
        TimerSchedule.Schedule(this, 8, () =>
        {
            GPAdsManager.instance.AutoPlayRewardVideo(false);
            string txt = GPLocalizeMgr.instance.GetLocalizedValue("ID_TRYIT_LATER");
            ResetBtnState();
        });
    }
       
    void ResetBtnState()
    {
        animator.Play("Idle");
        this.GetComponent<Button>().interactable = true;
    }

    void OnDestroy()
    {
        GPAdsManager.instance.OnCloseRewardVideo -= ResetBtnState;
    }
}
