/*
 * Plays a scripted phone-call dialog. Start collects every ETelnetDialog line whose Group equals
 * dialogtagnu and clones the dialog box from the UIPool on "UI Root". Update shows one line at a
 * time, setting the icon and text and optionally playing a voice clip. After the last line, the
 * box fades out and both the box and this object are destroyed.
 */
using UnityEngine;
using System.Linq;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;

#region 电话弹窗
public class DialogCrt : MonoBehaviour
{
    GameObject dialogbox;
    /// <summary>
    /// True means the line at index count still has to be shown. Update clears it once the line is
    /// shown and sets it again when advancing.
    /// </summary>
    bool next = true;
    public string dialogtagnu;
    float time;
    int count;
    UILabel diaglogstring;
    UISprite head;
    GameObject mainCamera;
    AudioClip dialogaudioAudioClip;
    AudioSource dialogaudioAudioSource;
    float SoundTime = 0;
    List<ETelnetDialog> dialogLines;
    GameObject Player;

    void Start()
    {
        SoundTime = 0;
        var uiView = GameObject.Find("UI Root").gameObject;
        // Lines keep the order returned by ListAllObject, since no sorting is applied.
        dialogLines = LBase.ListAllObject<ETelnetDialog>().Where(c => c.Group == dialogtagnu).ToList();
        dialogbox = Instantiate(uiView.GetComponent<UIPool>().DialogBox);
        if (dialogbox == null)
        {
            Debug.Log("Can not instantiate DialogBox");
        }
        dialogbox.name = "DialogBox(Clone)";
        dialogbox.transform.parent = uiView.transform;
        dialogbox.GetComponent<UIAnchor>().uiCamera = GameObject.Find("Camera").GetComponent<Camera>();
        dialogbox.transform.localScale = new Vector3(1, 1, 1);
        dialogbox.transform.localPosition = new Vector3(-2247f, 151f, 0);
        diaglogstring = dialogbox.GetComponentInChildren<UILabel>();
        head = dialogbox.GetComponentInChildren<UISprite>();
        mainCamera = LWeather.GetGateCamera();
    }
    void Update()
    {
        // No line is shown and the timer does not run until a current player exists.
        Player = LPlayerStatus.GetCurrentPlayer();
        if (Player == null)
            return;
        time += Time.deltaTime;
        if (dialogLines.Count > count)
        {
            if (next)
            {
                head.spriteName = dialogLines[count].Icon;
                if (!string.IsNullOrEmpty(dialogLines[count].Sound))
                {
                    Sound.SayTelnet(dialogLines[count].Sound);
                    dialogaudioAudioClip = Sound.GetAudioClip("SoundClips/TelnetDialog/" + dialogLines[count].Sound);
                    if (dialogaudioAudioClip != null)
                    {
                        // A 2.5 s clip keeps its line up for 2.5 s. If no clip loads, the previous
                        // SoundTime carries over.
                        SoundTime = dialogaudioAudioClip.length;
                    }
                    ShowText(dialogLines[count].Text);
                }
                else
                {
                    // Lines without sound stay on screen for a fixed 3 seconds.
                    SoundTime = 3;
                    ShowText(dialogLines[count].Text);
                }
                next = false;
            }
        }
        else
        {
            if (dialogbox != null)
            {
                TweenAlpha tweenAlpha = dialogbox.GetComponent<TweenAlpha>();
                if (tweenAlpha == null)
                {
                    tweenAlpha = dialogbox.AddComponent<TweenAlpha>();
                }
                tweenAlpha.from = 1;
                tweenAlpha.to = 0;
                tweenAlpha.duration = 0.3f;
                tweenAlpha.enabled = true;
                tweenAlpha.ResetToBeginning();
                dialogbox.name = "DestoryObj";
                // The 0.4 s delay is longer than the 0.3 s fade, so the tween finishes before the
                // box is removed.
                Destroy(dialogbox, 0.4f);
                Destroy(gameObject);
                if (dialogaudioAudioSource != null)
                {
                    Destroy(mainCamera.GetComponent<AudioSource>());
                }
            }
        }
        if (time >= SoundTime && !next)
        {
            // Resetting time here measures each line's display time from the moment the dialog
            // advanced.
            time = 0;
            count++;
            next = true;
        }
    }
    void ShowText(string text)
    {
        GameObject.Find("DialogLabel").GetComponent<UILabel>().text = text;
    }
}
#endregion
