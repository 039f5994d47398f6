/*
 * Plays the opening video for the current language from StreamingAssets. AnimatorComplated runs
 * when the video ends, when Enter is pressed, or when the file fails to open. That method stops
 * playback and removes a logo object. It also records in PlayerPrefs that the game has been
 * opened, resets all status while keeping the difficulty level, and enters the Depulate gate.
 */
using UnityEngine;
using RenderHeads.Media.AVProVideo;
using UnityEngine.SceneManagement;
using Lemon;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using UnityEngine.UI;

public class OpeningScene : MonoBehaviour
{
    public MediaPlayer MediaPlayer;
    public Text EnterGo;

    bool IsAnimatorComplated;

    // Use this for initialization
    void Start()
    {
        if (LGame.CurrentLanguage == "EN")
        {
            EnterGo.fontSize = 18;
            EnterGo.text = "Pressione Enter para Pular";
        }
        SkillEventsAct.BlackScreenClose(false, 0, null);

        // Select a file with a relative path to the StreamingAssets directory
        string filePath = "OP_" + LGame.CurrentLanguage + ".mp4";
        // With CurrentLanguage EN the file is OP_EN.mp4. The true argument starts playback as soon
        // as the file opens.
        if (!MediaPlayer.OpenVideoFromFile(MediaPlayer.FileLocation.RelativeToStreamingAssetsFolder, filePath, true))
        {
            Debug.LogError("打开失败，跳过片头");
            AnimatorComplated();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Once completion has run, later frames do nothing.
        if (IsAnimatorComplated) { return; }

        if (MediaPlayer.Control.IsFinished())
        {
            AnimatorComplated();
        }
        if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
        {
            AnimatorComplated();
        }
    }

    public void AnimatorPlayComplated(MediaPlayer mediaPlayer, UnityEngine.EventType eventType)
    {
    }

    void AnimatorComplated()
    {
        IsAnimatorComplated = true;
        GetComponent<Camera>().backgroundColor = Color.black;
        if (!MediaPlayer.Control.IsFinished())
        {
            MediaPlayer.Stop();
        }
        GameObject logo = GameObject.Find("Lachesis_1009");
        if (logo != null)  Destroy(logo);

        PlayerPrefs.SetString("IsFirstOpenGame", "False");

        // The difficulty level is read before ClearMemoryAllStatus and written back afterwards, so
        // the reset keeps the player's difficulty.
        var LastDifficulty = SingletonBase<StatusManager>.Instance.GStatus.DifficultyLevel;
        SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
        SingletonBase<StatusManager>.Instance.GStatus.DifficultyLevel = LastDifficulty;
        LMapStatus.EnterGate("Depulate", Vector3.zero);
    }
}
