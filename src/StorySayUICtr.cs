/*
 * Shows, clears and times story dialogue. PlayStorySay reuses or instantiates a single StorySayUI
 * from the UIPool on "UI Root" and adds a fading StoryLabel under a fixed child path, playing
 * voice audio when a clip name is given. Existing instances are found by their "(Clone)" names.
 * The destroy methods rename an object to "DestoryObj" before its delayed destruction, so later
 * lookups no longer find it and a new one gets created. StoryTime reports a clip's length and
 * falls back to one second when the clip cannot be loaded.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class StorySayUICtr : MonoBehaviour
{
    public static void PlayStorySay(string StoryLable, string StoryAudioClip, string sayObjName = null)
    {
        if (!string.IsNullOrEmpty(StoryAudioClip))
        {
            // Unity names instantiated prefabs with a "(Clone)" suffix, so this finds an earlier
            // active instance and reuses one panel for successive lines.
            GameObject StorySayUI = GameObject.Find("StorySayUI(Clone)");
            if (StorySayUI == null)
            {
                GameObject UIRoot = GameObject.Find("UI Root").gameObject;
                GameObject StorySayUIPrefab = UIRoot.GetComponent<UIPool>().StorySayUI;
                StorySayUI = GameObject.Instantiate(StorySayUIPrefab) as GameObject;
                // Only a newly created panel is moved here; on this audio path an existing panel
                // keeps its position.
                StorySayUI.transform.localPosition = new Vector3(4000, 0, 0);
            }
            if (StorySayUI == null)
            {
                Debug.Log("Can not find Prefabs/UI/StorySayUI");
                return;
            }
            Sound.SayStory(StoryAudioClip, sayObjName);
            if (!string.IsNullOrEmpty(StoryLable))
            {
                // Starting alpha for the fade-in is 0.4, or 0.2 for clips of one second or less.
                // That includes clips that cannot be loaded, since StoryTime returns 1 for them.
                float tempFloat = 0.4f;
                if (StoryTime(StoryAudioClip) <= 1)
                {
                    tempFloat = 0.2f;
                }
                GameObject UIRoot = GameObject.Find("UI Root").gameObject;
                GameObject StroyLabelPrefab = GameObject.Instantiate(UIRoot.GetComponent<UIPool>().StoryLabel) as GameObject;
                // The label is parented at child 1, then child 1, then child 0 of the panel.
                // DestoryText reads its first label from this same path.
                StroyLabelPrefab.transform.parent = StorySayUI.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).transform;
                StroyLabelPrefab.transform.localPosition = new Vector3(941, 33, 0);
                StroyLabelPrefab.transform.localScale = new Vector3(1, 1, 1);
                StroyLabelPrefab.GetComponent<UILabel>().alpha = tempFloat;
                StroyLabelPrefab.GetComponent<UILabel>().text = StoryLable;
                StroyLabelPrefab.GetComponent<TweenAlpha>().duration = 0.6f;
                StroyLabelPrefab.GetComponent<TweenAlpha>().enabled = true;

                LPlayerStatus.ClearReplisome();
            }
        }
        else
        {
            GameObject StorySayUI = GameObject.Find("StorySayUI(Clone)");
            if (StorySayUI == null)
            {
                GameObject UIRoot = GameObject.Find("UI Root").gameObject;
                GameObject StorySayUIPrefab = UIRoot.GetComponent<UIPool>().StorySayUI;
                StorySayUI = GameObject.Instantiate(StorySayUIPrefab) as GameObject;
            }
            // Unlike the audio path, this path resets the position on reused panels too.
            StorySayUI.transform.localPosition = new Vector3(4000, 0, 0);
            if (StorySayUI == null)
            {
                Debug.Log("Can not find Prefabs/UI/StorySayUI");
                return;
            }
            if (!string.IsNullOrEmpty(StoryLable))
            {
                GameObject UIRoot = GameObject.Find("UI Root").gameObject;
                GameObject StroyLabelPrefab = GameObject.Instantiate(UIRoot.GetComponent<UIPool>().StoryLabel) as GameObject;
                StroyLabelPrefab.transform.parent = StorySayUI.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).transform;
                StroyLabelPrefab.transform.localPosition = new Vector3(941, 33, 0);
                StroyLabelPrefab.transform.localScale = new Vector3(1, 1, 1);
                StroyLabelPrefab.GetComponent<UILabel>().text = StoryLable;
                StroyLabelPrefab.GetComponent<TweenAlpha>().duration = 0.6f;
                StroyLabelPrefab.GetComponent<TweenAlpha>().enabled = true;
                // ResetToBeginning restarts the tween from its start values. On this path the
                // label keeps its prefab alpha rather than 0.4 or 0.2.
                StroyLabelPrefab.GetComponent<TweenAlpha>().ResetToBeginning();
                LPlayerStatus.ClearReplisome();
            }
        }


    }
    public static void DestoryStory()
    {
        GameObject StorySayUI = GameObject.Find("StorySayUI(Clone)");
        if (StorySayUI != null)
        {
            // Renamed first so that, during the 0.2 s before destruction,
            // GameObject.Find("StorySayUI(Clone)") cannot pick it up; a PlayStorySay call in that
            // window builds a new panel.
            StorySayUI.gameObject.name = "DestoryObj";
            if (StorySayUI.gameObject.GetComponent<TweenAlpha>() == null)
            {
                StorySayUI.gameObject.AddComponent<TweenAlpha>();
            }
            StorySayUI.gameObject.GetComponent<TweenAlpha>().from = 1f;
            StorySayUI.gameObject.GetComponent<TweenAlpha>().to = 0;
            StorySayUI.gameObject.GetComponent<TweenAlpha>().duration = 0.15f;
            StorySayUI.gameObject.GetComponent<TweenAlpha>().enabled = true;
            StorySayUI.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            // The 0.2 s delay outlasts the 0.15 s fade, so the panel has fully faded before
            // removal.
            GameObject.Destroy(StorySayUI, 0.2f);
        }
    }
    public static void DestoryStoryLabe()
    {
        GameObject StoryLabel = GameObject.Find("StoryLabel(Clone)");
        if (StoryLabel != null)
        {
            StoryLabel.gameObject.name = "DestoryObj";
            if (StoryLabel.gameObject.GetComponent<TweenAlpha>() == null)
            {
                StoryLabel.gameObject.AddComponent<TweenAlpha>();
            }
            StoryLabel.gameObject.GetComponent<TweenAlpha>().from = 1f;
            StoryLabel.gameObject.GetComponent<TweenAlpha>().to = 0;
            StoryLabel.gameObject.GetComponent<TweenAlpha>().duration = 0.1f;
            StoryLabel.gameObject.GetComponent<TweenAlpha>().enabled = true;
            StoryLabel.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            // Here the fade and the destruction both take 0.1 s.
            GameObject.Destroy(StoryLabel, 0.1f);
        }
    }

    public static void DestoryText()
    {
        GameObject StorySayUI = GameObject.Find("StorySayUI(Clone)");
        // Each level of the label path is checked before indexing, so GetChild never goes out of
        // range when no label is present.
        if (StorySayUI != null && StorySayUI.transform.childCount > 1 &&
            StorySayUI.transform.GetChild(1).transform.childCount > 1 &&
            StorySayUI.transform.GetChild(1).transform.GetChild(1).transform.childCount > 0 &&
              StorySayUI.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).transform.childCount > 0)
        {
            Transform StorySayLable = StorySayUI.transform.GetChild(1).transform.GetChild(1).transform.GetChild(0).transform.GetChild(0);
            StorySayLable.gameObject.name = "DestoryObj";
            TweenAlpha tweenAlpha = StorySayLable.gameObject.GetComponent<TweenAlpha>();
            if (tweenAlpha == null)
            {
                tweenAlpha = StorySayUI.gameObject.AddComponent<TweenAlpha>();
            }
            // Fades from the label's current alpha, so a label still fading in does not jump to
            // full opacity first.
            tweenAlpha.from = StorySayLable.GetComponent<UILabel>().alpha;
            tweenAlpha.to = 0;
            tweenAlpha.duration = 0.15f;
            tweenAlpha.enabled = true;
            GameObject.Destroy(StorySayLable.gameObject, 0.2f);
        }
    }

    //返回对应字幕声音文件的时间
    public static float StoryTime(string StoryAudioClip)
    {
        AudioClip StoryAudio = Sound.GetAudioClip("SoundClips/Story/" + StoryAudioClip);
        if (StoryAudio == null)
        {
            // One second is the fallback when the clip cannot be loaded, e.g. when the name is
            // misspelled.
            return 1f;
        }
        return StoryAudio.length;
    }


    /// <summary>
    /// Same as the overload above but with the folder passed in; a dir of "SoundClips/Story/" gives
    /// the one-argument behaviour.
    /// </summary>
    public static float StoryTime(string dir, string StoryAudioClip)
    {
        AudioClip StoryAudio = Sound.GetAudioClip(dir + StoryAudioClip);
        if (StoryAudio == null)
        {
            return 1f;
        }
        return StoryAudio.length;
    }
}
