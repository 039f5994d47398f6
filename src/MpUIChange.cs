/*
 * Drives the MP bar. Each frame it reads the current player's CurMP and EnergyLimit and turns the
 * lost share into a panel clip offset between 0 and -286. This object's own panel jumps straight
 * to that offset, while a second value h eases towards it for the trailing MpBarPanelShow panel.
 * MpLight is a static helper that flashes the MpBarLiang sprite with an alpha tween from 0 to 1.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;

public class MpUIChange: MonoBehaviour
{
    public GameObject MpBarPanelShow;
    private GameObject player;
    private float MaxMP;
    private float NowMP;
    private float LoseMP;
    public float mp;
    public float h;
    private float cautionNum = 0f;
    void Start()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        if (player == null)
        {
            Debug.Log("Must be have a player change mp");
        }
        h = mp;
        // Any failure while reading the limit, including a missing player, leaves MaxMP at 0.
        try
        {
            MaxMP = player.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.EnergyLimit;
        }
        catch
        {
            MaxMP = 0;
        }
    }
    void Update()
    {
        player = LPlayerStatus.GetCurrentPlayer();
        HpUIChangeFuntion();
    }

    /// <summary>
    /// Needs an active object named MpBarLiang with UISprite and TweenAlpha components.
    /// ResetToBeginning restarts the fade even if it has run before.
    /// </summary>
    public static void MpLight()
    {
        GameObject MpUI = GameObject.Find("MpBarLiang");
        MpUI.GetComponent<UISprite>().enabled = true;
        MpUI.GetComponent<TweenAlpha>().from = 0;
        MpUI.GetComponent<TweenAlpha>().to = 1f;

        MpUI.GetComponent<TweenAlpha>().enabled = true;
        MpUI.GetComponent<TweenAlpha>().ResetToBeginning();
    }

    public void HpUIChangeFuntion()
    {
        if (player == null)
        {
            NowMP = 0;
        }
        else
        {
            try
            {
                NowMP = (float)player.GetComponent<CharInstanceModel>().RoleStatus.CurMP;
                MaxMP = player.GetComponent<CharInstanceModel>().RoleStatus.FightAttribute.EnergyLimit;
            }
            catch
            {
                NowMP = 0;
            }
        }

        // NowMP is clamped into 0..MaxMP, so the offset below stays between 0 (full) and -286
        // (empty).
        if (NowMP >= MaxMP)
        {
            NowMP = MaxMP;
        }
        if (NowMP <= 0)
        {
            NowMP = 0;
        }

        LoseMP = MaxMP - NowMP;
        // The offset is the lost share times -286, rounded to one decimal place. For example,
        // losing 30 of 100 MP gives -85.8.
        mp = float.Parse((LoseMP / MaxMP * -286f).ToString("F1"));
        h = float.Parse(h.ToString("F1"));
        // h moves 0.1 per frame when it is within one unit of mp; otherwise it moves 1 per frame
        // upward or 0.7 downward. Rounding both to one decimal place each frame keeps the 0.1
        // steps from drifting. For example, with mp at -85.8 and h at -90, h rises by 1 per frame
        // until it is within one unit, then by 0.1.
        if (mp > h)
        {
            if (mp - h < 1)
            {
                h += 0.1f;
            }
            else
            {
                h++;
            }
        }
        else if (mp < h)
        {
            if (h - mp < 1)
            {
                h -= 0.1f;
            }
            else
            {
                h -= 0.7f;
            }
        }

        if (h != mp)
        {
            this.MpBarPanelShow.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(h, 0, 0);
        }
        else
        {
            this.MpBarPanelShow.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(mp, 0, 0);
        }

        // This object's panel always shows the exact target, so only MpBarPanelShow trails behind.
        this.gameObject.GetComponent<UIPanel>().clipOffset = new Vector3(mp, 0, 0);
    }
}
