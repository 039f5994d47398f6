/*
 * Runs a two-entry keyboard menu. Up and Down move number between 1 and 2 with wrap-around. Each
 * frame, the sprites and the position of a blinking mark are redrawn for the selected entry.
 * Pressing Enter on entry 1 starts a 1.5 second alpha fade. After ChangeTime (1 second) runs out,
 * it enters the Depulate gate. Entry 2 only changes the highlighting here.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;

public class StartUIChinaCtr : MonoBehaviour
{
    public float time;
    private UISprite con, continueText, newGame, newGameText, exitGame, exitGameText;

    private int number = 1;

    private GameObject mark;

    private bool startChangeSence;

    private float ChangeTime;

    void Start()
    {
        // Objects are looked up by name, so each named GameObject must exist in the scene, or
        // GetComponent is called on null.
        mark = GameObject.Find("Mark");
        con = GameObject.Find("continue").GetComponent<UISprite>();
        continueText = GameObject.Find("continuetxt").GetComponent<UISprite>();
        newGame = GameObject.Find("newgame").GetComponent<UISprite>();
        newGameText = GameObject.Find("newgametxt").GetComponent<UISprite>();
        exitGame = GameObject.Find("exitgame").GetComponent<UISprite>();
        exitGameText = GameObject.Find("exitgametxt").GetComponent<UISprite>();
        ChangeTime = 1f;
    }
    void Update()
    {
        // The wrap checks run before this frame's input, so an out-of-range value is corrected on
        // the next frame. From 2, Down makes 3: the switch hits default, and next frame 3 becomes
        // 1. From 1, Up makes 0, and next frame 0 becomes 2.
        if (number >= 3)
        {
            number = 1;
        }
        if (number < 1)
        {
            number = 2;
        }
        // time cycles over one second: the mark is shown for the first half and hidden for the
        // second, which produces the blink. Resetting at 1 starts the next cycle.
        time += Time.deltaTime;
        if (time >= 0 && time <= 0.5f)
        {
            mark.SetActive(true);
        }
        else if (time > 0.5f && time <= 1f)
        {
            mark.SetActive(false);
        }
        if (time >= 1)
        {
            time = 0;
        }
        if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
        {
            number--;
        }
        if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
        {
            number++;
        }
        switch (number)
        {
            case 1:
                newGame.spriteName = "putong";
                newGameText.spriteName = "xinyouxi-bukeyong";
                exitGame.spriteName = "putong";
                exitGameText.spriteName = "likaiyouxi-jiben";
                con.spriteName = "huaguo";
                continueText.spriteName = "kaishishiwan-huaguo";
                mark.transform.localPosition = new Vector3(-795f, 319f,0f);

                if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
                {
                    startChangeSence = true;

                    TweenAlpha fade= gameObject.AddComponent<TweenAlpha>();
                    fade.to = 0;
                    fade.duration = 1.5f;
                    
                }
                break;
            case 2:
                newGame.spriteName = "putong";
                newGameText.spriteName = "xinyouxi-bukeyong";
                con.spriteName = "putong";
                continueText.spriteName = "kaishishiwan-jiben";
                exitGame.spriteName = "huaguo";
                exitGameText.spriteName = "likaiyoiuxi-huaguo";
                mark.transform.localPosition = new Vector3(-795f, 17f, 0f);
                break;
            default:
                break;
        }

        if (startChangeSence)
        {
            // ChangeTime starts at 1 and is not reset here, so the countdown runs once. Clearing
            // startChangeSence stops it after the gate is entered.
            ChangeTime -= Time.deltaTime;
            if (ChangeTime <= 0)
            {
                Assets.Scripts.Model.Logic.LMapStatus.EnterGate("Depulate", Vector3.zero);
                startChangeSence = false;
            }
        }
    }
}
