/*
 * Plays particle effects assigned in the Inspector and runs a face-by-face fly-in animation of a
 * polygon model. Reset stores the data model, lifts two effects on some devices, then InitEffect
 * re-arms the play-once flags and starts effect0. Most Play methods go through PlayEffect, which
 * activates an object, plays its particle systems and can schedule AutoStop to hide it.
 * PlayPolygonEffect tweens one extracted object per face with iTween, which calls OnStartCallback
 * to place and show the piece and OnFinishCallback to remove it and paint the face.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    [Header("Effect reference")]
    public GameObject effect0;
    public GameObject effect1;
    public GameObject effect2;
    public GameObject effect_AddGold;
    public GameObject effect_GoldBox;
    public GameObject effect_FullCapacity;
    public GameObject effect_UseBomb;
    public GameObject effect_GuessSuccess;
    public GameObject effect_PaintComplate;

    private PolyDataModel dataModel;
    private GestureManager gestureManager;

    /// <summary>
    /// PlayEffect0 and PlayEffect1 play only while their flag is false; StopAllEffect sets the
    /// flags and InitEffect clears them.
    /// </summary>
    bool effect0Played;
    bool effect1Played;
    bool effect2Played;

    public void PlayEffect0()
    {
        if (!effect0Played)
        {
            effect0Played = true;
            PlayEffect(effect0);
        }
    }

    public void PlayEffect1()
    {
        if (!effect1Played)
        {
            effect1Played = true;
            PlayEffect(effect1);
        }
    }

    public void StopAllEffect()
    {
        effect0Played = true;
        effect1Played = true;
        effect2Played = true;
        effect0.SetActive(false);
        effect1.SetActive(false);
        effect2.SetActive(false);
    }

    /// <summary>
    /// Unlike effect0 and effect1 there is no flag here, so each call replays effect2 and AutoStop
    /// hides it again.
    /// </summary>
    public void PlayEffect2()
    {
        PlayEffect(effect2, true);
    }

    public void PlayAddGoldEffect()
    {
        PlayEffect(effect_AddGold, true);
    }

    public void PlayGoldBoxEffect()
    {
        // No autoStop, so the gold box stays active after its particles finish until something
        // deactivates it.
        PlayEffect(effect_GoldBox);
    }

    public void PlayFullCapacityEffect()
    {
        PlayEffect(effect_FullCapacity, true);
    }

    public void PlayUseBombEffect()
    {
        PlayEffect(effect_UseBomb, true);
    }

    public void PlayGuessSuccessEffect()
    {
        PlayEffect(effect_GuessSuccess, true);
    }

    public void playPaintComplateEffect()
    {
        PlayEffect(effect_PaintComplate, true);
    }

    /// <summary>
    /// The flags are cleared only after StopAllEffect has set them, so PlayEffect0 really plays
    /// here.
    /// </summary>
    public void InitEffect()
    {
        StopAllEffect();
        effect0Played = false;
        effect1Played = false;
        effect2Played = false;

        PlayEffect0();
    }

    public void Reset(PolyDataModel dm, GestureManager gm, GameObject okBtn)
    {
        dataModel = dm;
        gestureManager = gm;

        // Positions are read first so x and z are kept and only the world y becomes 5.
        var pos = effect1.transform.position;
        var pos2 = effect2.transform.position;
        if (NativeManager.IsIphoneXOrLater())
        {
            effect1.transform.position = new Vector3(pos.x, 5, pos.z);
            effect2.transform.position = new Vector3(pos2.x, 5, pos2.z);
        }

        InitEffect();
    }

    public void PlayPolygonEffect()
    {
        var count = dataModel.totalFaceCount;
        float faceDelay = 0.0f;
        float moveTime = 2.0f;
        // Example with 20 faces: deltaDelay is 4/12, about 0.33 seconds.
        float deltaDelay = 4.0f / (count - 8);

        for (int faceId = 0; faceId < count; ++faceId)
        {
            Vector3 normal = Vector3.zero;
            Vector3 center = Vector3.zero;
            var polyObj = dataModel.ExtractEffectPolyObjectFromFaceId(faceId, out center, out normal);

            polyObj.layer = 1;
            polyObj.name = "polyElement" + faceId;
            // Zero scale keeps the piece invisible during its start delay; OnStartCallback sets it
            // to one.
            polyObj.transform.localScale = Vector3.zero;

            // The callback names are strings that iTween sends to this gameObject, so renaming
            // OnStartCallback or OnFinishCallback silently stops them.
            Hashtable hash = iTween.Hash(
                "position", center,
                "delay", faceDelay,
                "time", moveTime,
                "easetype", iTween.EaseType.easeOutCubic,
                "onstarttarget", gameObject,
                "onstart", "OnStartCallback",
                "onstartparams", iTween.Hash(
                    "gameObject", polyObj,
                    "center", center,
                    "normal", normal.normalized
                ),
                "oncompletetarget", gameObject,
                "oncomplete", "OnFinishCallback",
                "oncompleteparams", iTween.Hash(
                    "gameObject", polyObj,
                    "faceId", faceId
                )
            );
            iTween.MoveTo(polyObj, hash);

            Hashtable hash02 = iTween.Hash(
                "position", center,
                "delay", faceDelay,
                "time", moveTime,
                "easetype", iTween.EaseType.easeOutCubic,
                "onstarttarget", gameObject,
                "onstart", "OnStartCallback",
                "onstartparams", iTween.Hash(
                    "gameObject", polyObj,
                    "center", center,
                    "normal", normal.normalized
                ),
                "oncompletetarget", gameObject,
                "oncomplete", "OnFinishCallback",
                "oncompleteparams", iTween.Hash(
                    "gameObject", polyObj,
                    "faceId", faceId
                )
            );
            iTween.MoveTo(polyObj, hash02);

            // With 20 faces, faces 0 to 4 each add 0.5, so face 5 starts at 2.5 seconds; faces 17
            // to 19 also add 0.5; face 5 adds 0.33 × 15/20, about 0.25, and later middle faces add
            // less.
            if (faceId < 5)
            {
                faceDelay += 0.5f;
            }
            else if (faceId > count - 4)
            {
                faceDelay += 0.5f;
            }
            else
            {
                faceDelay += deltaDelay * (count - faceId) / count;
            }
        }
    }

    public void OnStartCallback(object param)
    {
        Hashtable h = (Hashtable) param;
        GameObject go = (GameObject)h["gameObject"];
        Vector3 center = (Vector3)h["center"];
        Vector3 normal = (Vector3)h["normal"];
        // The piece starts 10 units, times MovePolygon.globalScale, out along the face normal and
        // then tweens back to the centre; with normal (0,1,0) and scale 1 it starts 10 above.
        go.transform.localPosition = center + normal * 10f * MovePolygon.globalScale;
        go.transform.localScale = Vector3.one;
    }

    public void OnFinishCallback(object param)
    {
        Hashtable h = (Hashtable)param;
        GameObject go = (GameObject)h["gameObject"];
        // The cast needs a boxed int, as PlayPolygonEffect stores it.
        int faceId = (int)h["faceId"];
        // The temporary face is removed and the same face is drawn in its own colour on the model
        // instead.
        GameObject.Destroy(go);
        dataModel.DrawFace(faceId, PolyDataModel.correctColor, true);
    }

    struct PolyGo
    {
        public GameObject go;
        public Vector3 center;
        public Vector3 normal;
    }

    void PlayEffect(GameObject effectObj, bool autoStop=false)
    {
        effectObj.SetActive(true);
        // Passing true also finds particle systems on inactive children.
        ParticleSystem[] pss = effectObj.GetComponentsInChildren<ParticleSystem>(true);
        foreach (ParticleSystem ps in pss)
        {
            ps.Play();
        }

        if (autoStop)
        {
            StartCoroutine(AutoStop(effectObj));
        }
    }

    IEnumerator AutoStop(GameObject effectObj)
    {
        // The duration comes from a ParticleSystem on the root object, not its children. With a
        // 1-second duration the object is hidden at 0.95 seconds.
        float duration = effectObj.GetComponent<ParticleSystem>().main.duration;
        yield return new WaitForSeconds(duration-0.05f);
        effectObj.SetActive(false);
    }
}
