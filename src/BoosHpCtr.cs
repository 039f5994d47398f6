/*
 * Shows and updates a health bar for the boss this component is attached to. Each frame it looks
 * up the current player. While that player is within the role's MeetBossDistance and CheckObstacle
 * reports no obstacle, it creates or reactivates the BossHpUI prefab, plays the role's encounter
 * music and fills the bar with current HP over the life limit. When the player leaves that zone,
 * the bar is hidden and the global background music is restored. The GameObject must carry CharCtr
 * and AIContorller.
 */
using UnityEngine;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class BoosHpCtr : MonoBehaviour {
    private GameObject Player;
    private GameObject BoosHPUI;
    private string BoosName;
    private float now;
    private float max;
    private CharInstanceModel charInstanceModel;
	// Use this for initialization
	void Start () {
        Player = LPlayerStatus.GetCurrentPlayer();
        charInstanceModel = this.gameObject.GetComponent<CharInstanceModel>();
        // The name is read once here, so later changes to NickName do not reach the bar.
        BoosName = this.gameObject.GetComponent<CharCtr>().roleEntity.NickName;
	}

    // Update is called once per frame
    void Update()
    {
        // In a DLC level nothing is updated, and an open bar is not hidden either.
        if (LMapStatus.IsInDlcLevel)
        {
            return;
        }
        Player = LPlayerStatus.GetCurrentPlayer();
        if (Player == null)
        {
            return;
        }
        CharCtr playerCtr = Player.GetComponent<CharCtr>();
        if (Vector3.Distance(Player.transform.position, this.transform.position) < this.GetComponent<CharCtr>().roleEntity.MeetBossDistance && !playerCtr.CheckObstacle(this.gameObject))
        {
            if (BoosHPUI == null)
            {
                // The UI is created only once and kept; later entries into the zone only
                // reactivate it.
                BoosHPUI = GameObject.Instantiate(GameResource.Load("Prefabs/UI/BossHpUI")) as GameObject;
                BoosHPUI.AddComponent<BossHpUICrt>().BoosObj = this.gameObject;
                Sound.PlayBackGroundMusic(this.gameObject.GetComponent<CharCtr>().roleEntity.MeetBackgroundMusic,2f,false);
            }
            BoosHPUI.name = "BoosHPUI";
            if (!BoosHPUI.activeInHierarchy)
            {
                BoosHPUI.SetActive(true);
                Sound.PlayBackGroundMusic(this.gameObject.GetComponent<CharCtr>().roleEntity.MeetBackgroundMusic, 2f,false);

            }

            if (this.gameObject.GetComponent<CharCtr>().GetCharStateParams().m_IsInDeadSkill)
            {
                // The bar is found by child position, so the prefab must keep child 1, child 1,
                // child 0 as the fill sprite and child 1, child 2, child 0 as the name label.
                BoosHPUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount = 0;
                return;
            }

            if (charInstanceModel == null || charInstanceModel.RoleStatus == null)
            {
                BoosHPUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount = 0;
                return;
            }
            this.now = charInstanceModel.RoleStatus.CurHP;            //血量
            this.max = charInstanceModel.RoleStatus.FightAttribute.LifeLimit;
            // max of zero gives Infinity or NaN. charInstanceModel is checked for null above, before it is
            // dereferenced here.
            float showHP = now / max;
            // Below the AI's LimitHP ratio the bar reads empty. With LimitHP 0.2 and 150 of 1000
            // HP the ratio is 0.15, so the fill becomes 0 instead of 0.15.
            if (this.gameObject.GetComponent<AIContorller>().LimitHP > (now / this.max))
            {
                BoosHPUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount = 0;
                return;
            }
            BoosHPUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount = showHP;      //血量百分比
            BoosHPUI.transform.GetChild(1).GetChild(2).GetChild(0).GetComponent<UILabel>().text = BoosName;                //boos名称
            if (charInstanceModel == null || charInstanceModel.RoleStatus == null)
            {
                BoosHPUI.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UISprite>().fillAmount = 0;
                return;
            }
            return;
        }
        // This runs only on frames where the player is out of range while the bar is active, so
        // the default music is restored once per exit.
        if (BoosHPUI != null && BoosHPUI.activeInHierarchy)
        {
            BoosHPUI.SetActive(false);
            Sound.PlayBackGroundMusic(StatusManager.Instance.GStatus.BackGroundMusic, 2f);

        }


    }
}
