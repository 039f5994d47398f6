/*
 * Drives the player's HP bar, level and experience labels, the low-HP warnings and the switch to
 * the game-over screen. Each Update reads the player's life limit. HpUIChangeFuntion then turns
 * missing HP into a clip offset from 0 (full) to -333 (empty): this object's panel jumps straight
 * to it, while HPBarPanelShow trails behind. Update then checks HP against 30% of the limit to set
 * the red overlay, the HpLight glow and a rate-limited dialog. HpEnd schedules GameOver once HP
 * reaches zero outside challenge gates, gate changes and pauses.
 */
using UnityEngine;

public class HpUIChange : MonoBehaviour {

    Vector2 TopLeftSize;
    Vector2 TopLeftWidgetSize;
    public GameObject HPBarPanelShow;
    public GameObject HPBarShow;
    float MaxHp;    //总血量
    float NowHp;    //当前血量
    float LoseHp;   //失去的血量    

    public float hp;    //判断条
    public float CurrentHP;

    GameObject toplift;
    GameObject PlayerLv;
    GameObject PlayerEmpiricalValue;

    bool IsGameOver; void Start()
    {
        toplift = GameObject.Find("TopLeft");
        if (toplift == null)
        {
            Debug.Log("can not find toplift");
        }
        // The screen overlay is the seventh child of TopLeft.
        HPScreenObj = toplift.transform.GetChild(6).gameObject;
        PlayerLv = GameObject.Find("PlayerLv");
        PlayerEmpiricalValue = GameObject.Find("PlayerEmpiricalValue");
        HpLight = GameObject.Find("HPBarLiang");
        MaxHp = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.LifeLimit;

        CurrentHP = hp;
    }
    public bool HPFlashBool = true;
    float cautionNum;
    GameObject HpLight;
    public GameObject HPScreenObj;
    GameObject Player;
    bool timeCheck;
    float timeCheckTime;
    void Update()
    {

       

        // Set from outside to show the overlay for about one second of real time, apart from the
        // low-HP logic below.
        if(oneSFlashBool)
        {
            oneSFlashTime += RealTime.deltaTime;
            HPScreenObj.SetActive(true);
            if (oneSFlashTime > 1)
            {
                oneSFlashBool = false;
                oneSFlashTime = 0;
                HPScreenObj.SetActive(false);
            }
        }

        try
        {
            // Read again each frame so a new player or life limit is picked up; if the lookup
            // throws, both panels are clipped to -333, the empty bar.
            MaxHp = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.LifeLimit;
        }
        catch
        {
            MaxHp = 0;

            this.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(-333, 0, 0);
            HPBarPanelShow.GetComponent<UIPanel>().clipOffset = new Vector3(-333, 0, 0);
        }
        HpUIChangeFuntion();
        HpEnd();
        // Skipped when MaxHp is zero, which avoids the division. At or below 30%, for example 300
        // of 1000 HP, the overlay is shown; if HPFlashBool was false it is set first, and the
        // overlay appears on the next frame.
        if(MaxHp!=0)
        { 
            cautionNum = NowHp / MaxHp;
            if (cautionNum <= 0.3f)
            {
                if(HPFlashBool)
                {
                    if (!HPScreenObj.activeInHierarchy)
                    {
                        HPScreenObj.SetActive(true);
                    }
                }
                else
                {
                    HPFlashBool = true;
                }
                HpLight.GetComponent<UISprite>().enabled = true;
                HpLight.GetComponent<TweenAlpha>().enabled = true;
                // Frame-count throttle shared through LGame: the dialog appears again only after
                // more than 18000 frames since the last one.
                if (Time.frameCount - Assets.Scripts.Model.Logic.LGame.LastHpChangeShowDialogTime > 18000)
                {
                    Assets.Scripts.Model.Logic.LGame.LastHpChangeShowDialogTime = Time.frameCount;
                    UIGlobCtr.Instance.DialogGroupName = "TongYong_TK55";
                    UIGlobCtr.Instance.ShowDialog();
                }
            }
            else
            {
                if (HPFlashBool)
                {
                    HPFlashBool = false;
                    HPScreenObj.SetActive(false);
                }
                HpLight.GetComponent<UISprite>().enabled = false;
                HpLight.GetComponent<TweenAlpha>().enabled = false;
            }
        }

        LateBlod = NowHp;
    }
    float LateBlod;

    public void HpUIChangeFuntion()
    {
        // With no player or no CharInstanceModel, HP counts as zero, which lets HpEnd start a game
        // over; only this panel is emptied.
        if (Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer() == null ||  
            Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>()==null)
        {
            NowHp = 0;

            this.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(-333, 0, 0);
            return;
        }
        NowHp = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus.CurHP;
        PlayerLv.GetComponent<UILabel>().text = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus.Level.ToString();
        PlayerEmpiricalValue.GetComponent<UILabel>().text = Assets.Scripts.Model.Logic.LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus.Experience.ToString();
        

        if (NowHp >= MaxHp)
        {
            NowHp = MaxHp;
        }
        if (NowHp <= 0)
        {
            NowHp = 0;
        }
        LoseHp = MaxHp - NowHp;
        // Missing HP is scaled to the -333 width and rounded to one decimal: MaxHp 1000 and NowHp
        // 700 give 300 / 1000 * -333 = -99.9.
        hp = float.Parse((LoseHp / MaxHp * -333).ToString("F1"));
        CurrentHP = float.Parse((CurrentHP).ToString("F1"));

        // The trailing value moves by 1 per frame when rising and by 0.7 when falling, then by 0.1
        // once it is within 1 unit. Going from 0 to -99.9 takes 142 steps of 0.7 before the fine
        // steps begin.
        if (hp > CurrentHP && hp != CurrentHP)    //当缺失的血量大于判定条
        {
            if (hp - CurrentHP < 1)       //当判定条到达缺失的血量的上下1范围时，增加0.1
            {
                CurrentHP = CurrentHP + 0.1f;
            }
            else
            {
                CurrentHP = CurrentHP + 1;
            }
        }
        else if (hp < CurrentHP && hp != CurrentHP)    //当缺失的血量小于判定条
        {
            if (CurrentHP - hp < 1)       //当判定条到达缺失的血量的上下1范围时，减少0.1
            {
                CurrentHP = CurrentHP - 0.1f;
            }
            else
            {
                CurrentHP = CurrentHP - 0.7f;
            }
        }

        if (CurrentHP != hp)
        {
            HPBarPanelShow.GetComponent<UIPanel>().clipOffset = new Vector3(float.Parse((CurrentHP).ToString("F1")), 0, 0);
           
        }
        else
        {
            HPBarPanelShow.GetComponent<UIPanel>().clipOffset = new Vector3(hp, 0, 0);
        }
        // This panel always snaps to the target, so the gap between the two panels shows the HP
        // just lost or gained.
        this.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(hp, 0, 0);
    }

    public bool oneSFlashBool;
    public float oneSFlashTime;
    public void HpEnd()  //血量到达0时自动调用
    {
        if (Assets.Scripts.Model.Logic.LGame.InChallengeGate)
        {
            return;
        }
        if (Assets.Scripts.Model.Logic.LMapStatus.InGateChange)
        {
            return;
        }
        if (Assets.Scripts.Model.Logic.LGame.IsPaused)
        {
            return;
        }
        // While any guard holds, the check simply runs again next frame; IsGameOver stops Invoke
        // from being scheduled again during the 0.2 second delay.
        if (NowHp > 0)
        {
            return;
        }
        if (IsGameOver)
        {
            return;
        }
       

        IsGameOver = true;
        Invoke("GameOver", 0.2f);
    }

    void GameOver()
    {
        // Without a BlackCtr object, the game-over screen opens after a 1.5 second black-screen
        // transition; with one, it opens at once. Both paths clear IsGameOver, so a later death
        // can start it again.
        var blackCtrl = GameObject.Find("BlackCtr");

        if (blackCtrl == null)
        {
            SkillEventsAct.BlackScreen(1.5f, null, true, true, false, () =>
            {
                //打开游戏结束界面

                NowHp = -1;
                GameOverCtr.OpenGameOver(false);

                IsGameOver = false;
            }, true, string.Empty, false);
        }
        else
        {
            NowHp = -1;
            GameOverCtr.OpenGameOver(false);

            IsGameOver = false;
        }
    }
}
