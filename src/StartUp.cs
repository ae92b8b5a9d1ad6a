/*
 * Runs the opening splash sequence. On first launch it asks the tutorial UI for its welcome panel,
 * then logs analytics events, opens the gallery after two seconds, fires the Animator's Close
 * trigger, and finally deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SuperScrollView;

public class StartUp : MonoBehaviour
{
    public GridViewDemoScript gridViewDemo;

    private Animator animator;

    // Use this for initialization
    void Start()
    {
        gridViewDemo = gridViewDemo.GetComponent<GridViewDemoScript>();
        animator = gameObject.GetComponent<Animator>();
        StartCoroutine(StartAll());
    }

    private IEnumerator StartAll()
    {
        //第一次进游戏后可显示教程
        if (!Tutorial.Instance.LoadTutorial1IsComplate())
        {
            Tutorial.Instance.tutorialUIManager.ShowWelcome();
        }
        Analytics.LogFacebookFirebaseEvent("Standard_sessionStart");

        yield return new WaitForSeconds(2);

        //第一次埋点
        Analytics.LogFacebookFirebaseEvent("Funnel_Launch2Library");

        gridViewDemo.OpenGalleryCanvas();

        yield return new WaitForSeconds(0.5f);
        animator.SetTrigger("Close");

        yield return new WaitForSeconds(1.5f);
        // Deactivation comes 2 + 0.5 + 1.5 = 4 seconds after the coroutine starts.
        gameObject.SetActive(false);
    }
}
