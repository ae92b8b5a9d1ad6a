using UnityEngine;
using UnityEngine.UI;

public class RewardVideoButtonAnimationController : MonoBehaviour
{
    public Animator animator;

    void Start()
    {
        // GPAdsManager.instance must exist before this Start runs; closing the video then resets
        // the button early and cancels the timer.
        GPAdsManager.instance.OnCloseRewardVideo += ResetBtnState;
        this.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        animator.Play("Loading");
        this.GetComponent<Button>().interactable = false;
        // If the video has not closed within 8 seconds, auto play is cancelled and the button
        // reset.
        TimerSchedule.Schedule(this, 8, () =>
        {
            GPAdsManager.instance.AutoPlayRewardVideo(false);
            ResetBtnState();
        });
    }
       
    void ResetBtnState()
    {
        StopAllCoroutines();
        animator.Play("Idle");
        this.GetComponent<Button>().interactable = true;
    }

    void OnDestroy()
    {
        GPAdsManager.instance.OnCloseRewardVideo -= ResetBtnState;
    }
}
