/*
 * Removes a missile when its trigger touches a collider on one of the listed layers, with extra
 * checks for characters and character parts, and lets breakable scenery explode on contact.
 * OnTriggerStay filters each contact, then DestroySelf reads the parent GameObjectBase's missile
 * info to choose the outcome. Boomerangs turn back, followers end only on scenery or on their own
 * target, ground rollers ignore scenery, and anything else removes the parent object. Nothing
 * happens while LGame.IsStop is set.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 碰撞消失
/// </summary>
public class CollisionDestroyTrigger : MonoBehaviour
{
    /// 阵营
    public CampType myCamp;
    /// <summary>
    /// Holds raw layer numbers that are compared with the other collider's layer; an empty list
    /// means no contact ever triggers removal.
    /// </summary>
    public List<int> TargetLayers = new List<int>();    //需要销毁的目标层级

    void Start()
    {
        gameObject.layer = 17;
    }

    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
            return;
    }

    void OnTriggerStay(Collider other)
    {
        if (LGame.IsStop)
            return;

        if (TargetLayers.Contains(other.gameObject.layer))
        {
            if (other.gameObject.layer == (int)ModelLayer.Character)    //角色
            {
                CharInstanceModel otherRoleModel = other.gameObject.GetComponent<CharInstanceModel>();
                CharCtr otherRoleCtr = other.gameObject.GetComponent<CharCtr>();
                // A character counts only if it has both components, its main body can be hit, it
                // is not invincible and its side differs from myCamp. A missing component makes
                // the contact do nothing.
                if (otherRoleModel != null && otherRoleCtr != null && otherRoleCtr.roleEntity.MainBodyCanBeHit && //角色本体可被击中
                    !otherRoleModel.IsHaveCurrentStatus(StatusFuncType.Invincible) &&                       //不是无敌状态
                    otherRoleModel.RoleStatus.SideNum != myCamp)                                            //阵营不是队友
                    DestroySelf(other);
            }
            else if (other.gameObject.layer == (int)ModelLayer.CharacterPart) //角色部件
            {
                CharPartCtr charPartCtr = other.gameObject.GetComponent<CharPartCtr>();
                //角色部件存在                未缩小                  不是无敌状态
                if (charPartCtr != null && charPartCtr.CurrentScale > 0f && !charPartCtr.CharObj.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.Invincible))
                    DestroySelf(other);
            }
            else
            {
                DestroySelf(other);
            }
        }
    }
    //移除弹幕
    void DestroySelf(Collider other)
    {
        GameObjectBase goBase = gameObject.transform.parent.GetComponent<GameObjectBase>();
        if (goBase != null && goBase.GetMissleInfo().IsBoomerang)
        {
            if (other.gameObject.layer == (int)LayerEnum.BasicScenery)//遇到墙壁类型的碰撞体
            {
                goBase.MoveBack();
                // Destroy(this) removes only this trigger component, so the parent flies back
                // through MoveBack without being removed by later contacts.
                Destroy(this);
            }
            else if (goBase.GetMissleInfo().IsCollisionBoomerang)   //如果可以撞击返回
            {
                goBase.MoveBack();
                Destroy(this);
            }
        }
        else if (goBase != null && goBase.GetMissleInfo().MoveWay == MoveWay.Follow) //追踪
        {
            if (other.gameObject.layer == (int)LayerEnum.BasicScenery)//遇到墙壁类型的碰撞体
            {
                Destroy(transform.parent.gameObject);
            }
            else if (other.gameObject.layer == (int)ModelLayer.Character || other.gameObject.layer == (int)ModelLayer.CharacterPart)
            {
                if (goBase.FollowTarget != null && other.gameObject == goBase.FollowTarget)
                {
                    Destroy(transform.parent.gameObject);
                }
            }
        }
        else if (goBase != null && goBase.GetMissleInfo().MoveWay == MoveWay.GroundRoll)   //地面滚动
        {
            // Ground rollers touch scenery all the time, so only non-scenery contacts end them.
            if (other.gameObject.layer != (int)LayerEnum.BasicScenery)
                Destroy(transform.parent.gameObject);
        }
        else
        {
            Destroy(transform.parent.gameObject);
        }

        // Runs whichever branch above was taken, so a boomerang or follower that survives the hit
        // still breaks the item.
        BreakItemCtr breakItemCtr = other.gameObject.GetComponent<BreakItemCtr>();
        if (breakItemCtr != null)
        {
            breakItemCtr.ExplodeBreak(other.gameObject.transform.position);
        }
    }
}
