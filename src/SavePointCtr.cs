/*
 * Save point behaviour for an object carrying a DoorObj. Its state is read either from the saved
 * map status or from the door's default step, and CheckItemIDs is parsed into drama items. On each
 * unpaused frame it autosaves when the player is within 2 units, and activates the point when the
 * door's CurrentStep becomes 1. It also shows a prompt effect while any listed drama item has all
 * of its conditions met.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;

using DG.Tweening;
using Lemon;
using Newtonsoft.Json;
using UnityEngine;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
public class SavePointCtr : MonoBehaviour {

    /// <summary>
    /// 进行特效显示以及存档标志检查的剧情条目
    /// </summary>
    public string CheckItemIDs;
    
    private bool isActivePoint; //是否已经被激活
    private int CurrentStatus;
    private DoorObj doorInfo;
    private GameObject effectObj;//是新二期的
    private bool isCheckedTaskEff;
    /// <summary>
    /// Frame of the last autosave. Starting at -10000 lets the first check pass at once, since 0 −
    /// (−10000) = 10000 is at least 3600.
    /// </summary>
    private float PreSaveOrHPFrame = -10000f;
    private bool isSetInfo;
    private List<EDramaItem> dramaItemList;//为了新二期的可能扩展也是一个列表

    // Use this for initialization
    void Start () {
        SetStatusInfo();
	}

    /// <summary>
    /// 填充数据
    /// </summary>
    private void SetStatusInfo()
    {
        doorInfo = gameObject.GetComponent<DoorObj>(); //加载门/传送点的数据
        if (doorInfo == null)
        {
            return;
        }

        if (LMapStatus.IsHaveObjectStatus(transform.gameObject.name, doorInfo.SaveStatus))
        {
            // A saved Tag of 0 or more marks the point as already active, and the Tag becomes the
            // current status.
            var objectInfo = LMapStatus.FindObjectStatus<IMObjectBase>(transform.gameObject.name, string.Empty); //获取物体信息
            if (objectInfo.Tag>=0)
            {
                isActivePoint=true;
            }
            CurrentStatus = objectInfo.Tag; //读取存档得到门/传送点的信息 
        }
        else //否则，加载默认情况
        {
            CurrentStatus = doorInfo.DefaultStep;
        }

        isSetInfo = true;

        if (dramaItemList == null)
        {
            // IDs are separated by '|'. An entry that throws while parsing or loading is skipped
            // by the empty catch, so "12|x|15" loads items 12 and 15. The list is created before
            // the first parse, so an empty CheckItemIDs still ends with an empty list.
            string[] strIDs = CheckItemIDs.Split('|');
            for (int i = 0; i < strIDs.Length; i++)
            {
                try
                {
                    if (dramaItemList == null)
                    {
                        dramaItemList = new List<EDramaItem>();
                    }
                    int id = int.Parse(strIDs[i]);
                    var dramaItem = LBase.Get<EDramaItem>(id);
                    dramaItemList.Add(dramaItem);
                }
                catch (System.Exception)
                { }
            }
        }        
    }

    void Update()
    {
        #region 参数获取以及基本检查

        if (LGame.IsStop)
        {
            return;
        }

        if (!isSetInfo)
        {
            SetStatusInfo();
        }

        // Runs before the DoorObj check, so autosaving near the player still happens when no
        // DoorObj was found.
        CheckPlayerDistance();//检查玩家是否走近

        if (doorInfo == null)
        {
            //门/传送点未加载
            return;  
        }

        #endregion

        #region 判断传送点要不要被激活
        // Activation needs three things: the point is not yet active, the stored status is
        // negative and the door's CurrentStep is 1.
        if (!isActivePoint && CurrentStatus < 0 && doorInfo.CurrentStep == 1)
        {
            ActivePoint();
        }
        #endregion
        #region (二期)存档点前方光柱可用性判断
            //依次检查指定条目，发现一条满足的，便不再判断
            if (dramaItemList != null)
            {
                // The flag is overwritten for each item, so it ends true at the first item whose
                // conditions all pass. Null items and items whose check throws leave the previous
                // value unchanged. With no list at all, the flag keeps its earlier value.
                for (int i = 0; i < dramaItemList.Count; i++)
                {
                    try
                    {
                        var tmpDmaItem = dramaItemList[i];
					    if (tmpDmaItem != null)
                    	{
                            isCheckedTaskEff = ConditionsManager.AllConditionsAgreedEx(tmpDmaItem.Conditions.Select(c => (EGameCondition)c).ToList());
                        	if (isCheckedTaskEff)
                        	{
                            	break;
                        	}
					    }
                    }
                    catch (System.Exception)
                    {
                        //对于空条目的优化
                    }
                }
            }
        if (isCheckedTaskEff)
        {
            if (effectObj == null)
            {
                // The prompt effect is created once from EffectPoolManager and parented here at
                // half scale. After that it is only toggled active or inactive.
                effectObj = EffectPoolManager.CreateEffect("Scene_SavePoint_Prompt", false);
                effectObj.transform.SetParent(this.gameObject.transform);
                effectObj.transform.localPosition = Vector3.zero;
                effectObj.transform.localScale = Vector3.one / 2; ;
                effectObj.transform.localRotation = Quaternion.identity;

                effectObj.SetActive(true);
            }
            else if (!effectObj.activeInHierarchy)
            {
                effectObj.SetActive(true);
            }
        }
        else if (effectObj != null && effectObj.activeInHierarchy)
        {
            effectObj.SetActive(false);
        }
        #endregion
    }

    /// <summary>
    /// 激活本传送点
    /// </summary>
    public void ActivePoint()
    {
        isActivePoint = true;
        // The status becomes the door's CurrentStep, which is 1 when this is called from Update.
        CurrentStatus = doorInfo.CurrentStep; //传送点变成修改过状态
        
        #region 提示:参与/探索过刑侦剧电台节目的玩家一定了解这里是可以保存游戏
        LGuide.Guide("FirstMeetBalcony", LOtherLanguageInfo.GetValue("FirstMeetBalcony"), 0);
        var tr = StatusManager.Instance.GStatus.GuideAlreadyList.Contains("FirstMeetBalcony");
        #endregion
    }

    /// <summary>
    /// 判断主角的走近
    /// </summary>
    private void CheckPlayerDistance()
    {
        // Waits 3600 frames after each save, which is one minute only at 60 frames per second.
        if (Time.frameCount - PreSaveOrHPFrame < 3600)//单次存档的一分钟内不进行检查
        {
            return;
        }
        var player = LPlayerStatus.GetCurrentPlayer();//获取当前角色
        if (player == null)
        {
            return;
        }
        var charIM = player.GetComponent<CharInstanceModel>();
        var distance = Vector3.Distance(player.transform.position, this.transform.position);
        // Within 2 units, status 494 is added if HP is under the life limit and the player lacks
        // that status. The game is then saved and the save tip is shown.
        if (distance < 2.0f)
        {
            if (charIM.RoleStatus.CurHP < charIM.RoleStatus.FightAttribute.LifeLimit&&
                !Status.IsHaveStatus(494,charIM))
            {
                Status.AddStatusToChar(player, player, 494);
            }
            LMapStatus.SaveStatus(0);//保存游戏
            UIGlobCtr.Instance.SaveTipObj.SetActive(true);
            PreSaveOrHPFrame = Time.frameCount;//保存游戏后台时间
        }
    }
}
