/*
 * Each late frame, this code copies the shared m_CharStatesParams state into Animator parameters,
 * or freezes the animator while TimeOut is set. It also manages collision ignoring against
 * layer-16 triggers: OnTriggerStay starts ignoring the trigger's parent collider and stamps the
 * frame, and OnUpdateTrigger stops ignoring it once the stamp is more than 3 frames old. The
 * material methods layer, replace, fade, restore or hide renderer materials on the whole character
 * or on one direct child (currentPart). They keep snapshots in m_CharDefaultMaterials and
 * m_CharPartDefaultMaterials, and m_UpdateMaterialType records which snapshot RecoverSkinnedMesh
 * must restore. ForceMove turns MoveState distances, times and accelerations into a Rigidbody
 * velocity.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CharCtr : MonoBehaviour
{
    /// <summary>
    /// Runs after every Update while the game is neither stopped nor IsStatic. The two TimeOut
    /// branches below are exclusive: one freezes the animator, the other drives it from the state
    /// parameters.
    /// </summary>
    void LateUpdate()
    {
        if (LGame.IsStop) return;
        if (IsStatic) return;

        // Both components are looked up again on every call rather than cached; rb is not read in
        // this method.
        Animator charAnim = this.gameObject.GetComponent<Animator>();
        Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

        // While TimeOut is set, StandBy may be forced, the four movement parameters are zeroed and
        // the animator speed is set to 0, so the current pose holds until TimeOut clears.
        if (m_CharStatesParams.TimeOut) //播放等待动画
        {
            AnimatorStateInfo animatorStateInfo = charAnim.GetCurrentAnimatorStateInfo(0);

            // StandBy is forced only on perfectly flat ground (tilt exactly 0), only when
            // TimeOutPlayStandBy is set, no forced motion is playing and blackObj is null. It is
            // also skipped during the Transmit_Start and Transmit_End states, because Play would
            // cut them off.
            if (GetCharStateParams().GroundTiltAngle == 0 && GetCharStateParams().TimeOutPlayStandBy &&
                    !InForcePlayMotion &&
                    blackObj == null &&
                    !animatorStateInfo.IsName("Transmit_Start") &&
                    !animatorStateInfo.IsName("Transmit_End"))
            {
                charAnim.Play("StandBy", 0);
            }
            charAnim.SetInteger("Jumping", 0);
            charAnim.SetInteger("Moving", 0);
            charAnim.SetInteger("Climbing", 0);
            charAnim.SetInteger("Float", 0);

            charAnim.speed = 0f;
        }

        if (!m_CharStatesParams.TimeOut) //非等待动画,则取消播放等待动画,去播放其他动画
        {
            // Undoes the speed 0 freeze set by the TimeOut branch.
            charAnim.speed = 1;

            // Jumping and Climbing each clear the StandBy integer when they switch on, but leave
            // it unchanged when they switch off.
            if (m_CharStatesParams.m_InJumpping)
            {
                charAnim.SetInteger("Jumping", 1);
                charAnim.SetInteger("StandBy", 0);
            }
            else
            {
                charAnim.SetInteger("Jumping", 0);
            }

            if (m_CharStatesParams.m_ClimbingPara > 0)
            {
                charAnim.SetInteger("Climbing", 1);
                charAnim.SetInteger("StandBy", 0);
            }
            else
            {
                charAnim.SetInteger("Climbing", 0);
            }

            // Moving encodes gait as 2 for walk, 1 for run and 0 for not moving.
            if (m_CharStatesParams.m_IsMoving)
            {
                if (m_CharStatesParams.m_IsWalk)
                {
                    charAnim.SetInteger("Moving", 2);
                }
                else
                {
                    charAnim.SetInteger("Moving", 1);
                }
                charAnim.SetInteger("StandBy", 0);

                // A bounce on the last frame overrides the gait just written: Moving goes back to
                // 0 and StandBy to 1. Otherwise the same walk/run values are written again.
                if (m_CharStatesParams.m_bLastFreamBound)
                {
                    charAnim.SetInteger("Moving", 0);
                    charAnim.SetInteger("StandBy", 1);
                }
                else
                {
                    if (m_CharStatesParams.m_IsWalk)
                    {
                        charAnim.SetInteger("Moving", 2);
                    }
                    else
                    {
                        charAnim.SetInteger("Moving", 1);
                    }
                    charAnim.SetInteger("StandBy", 0);
                }
            }
            else
            {
                charAnim.SetInteger("Moving", 0);
            }

            // While the base layer is in the PushPara state, Moving and Jumping are forced to 0.
            // This overrides the values set above, so the order of these blocks matters.
            if (gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("PushPara"))
            {
                charAnim.SetInteger("Moving", 0);
                charAnim.SetInteger("Jumping", 0);
            }

            // Only a MoveBoxPrepare of exactly 1 sets PushPara; every other value, 2 included,
            // clears it.
            if (m_CharStatesParams.MoveBoxPrepare == 1)
            {
                charAnim.SetInteger("PushPara", 1);
            }
            else
            {
                charAnim.SetInteger("PushPara", 0);
            }

            charAnim.SetBool("PushBox", m_CharStatesParams.PushBox);
            charAnim.SetBool("PullBox", m_CharStatesParams.PullBox);

            // BoundFloat stays true for as long as the remaining bound-float time is positive.
            if (m_CharStatesParams.m_BoundFloatLastTime > 0)
            {
                charAnim.SetBool("BoundFloat", true);
            }
            else
            {
                charAnim.SetBool("BoundFloat", false);
            }

            CharInstanceModel charModel = gameObject.GetComponent<CharInstanceModel>();

            // These parameters are copied straight from the state every frame, so the Animator
            // always mirrors the latest state values.
            charAnim.SetInteger("JumpTimes", m_CharStatesParams.m_JumpTimes);
            charAnim.SetInteger("ClimbMoving", m_CharStatesParams.m_ClimbMovingPara);
            charAnim.SetInteger("ClimbEnd", m_CharStatesParams.m_ClimbEnd);
            charAnim.SetInteger("Float", m_CharStatesParams.m_FloatPara);
            charAnim.SetInteger("RunTurn", m_CharStatesParams.m_RunTurn);
            charAnim.SetInteger("JumpCrushWall", m_CharStatesParams.m_JumpCrushWall);
            charAnim.SetInteger("JumpFromWall", m_CharStatesParams.m_JumpFromWall);
            charAnim.SetFloat("MoveSpeedAbs", m_CharStatesParams.m_MoveSpeedAbs);
            charAnim.SetBool("Disable", m_CharStatesParams.m_IsDisable);
            charAnim.SetBool("IsHoldingEdge", m_CharStatesParams.m_IsHoldingEdge);
            charAnim.SetFloat("ClimbEndDelay", m_CharStatesParams.m_HoldEdgeLastTime);
            charAnim.SetFloat("GroundTiltAngle", m_CharStatesParams.GroundTiltAngle);
            charAnim.SetBool("PassRunStop", m_CharStatesParams.PassRunStop);
            charAnim.SetFloat("StandbyState", m_CharStatesParams.StandbyState);
            charAnim.SetInteger("HandController", m_CharStatesParams.m_HandController);
            // The last-frame facing is only updated outside TimeOut, so during a TimeOut it keeps
            // the value it had before the freeze.
            m_CharStatesParams.m_LastFreamCharForword = m_CharStatesParams.IsCharForword;
        }
    }

    #region 忽略人物碰撞
    /// <summary>
    /// 是否忽略人物碰撞
    /// </summary>
    /// <param name="charObj"></param>
    /// <returns></returns>
    public bool IsIgnoreCharCollision(GameObject charObj)
    {
        // Returns true only when the other object has a CharCtr whose GUID is a key in
        // IgnoreCharColliderList. Objects without a CharCtr always give false.
        CharCtr ctr = charObj.GetComponent<CharCtr>();
        if (ctr == null) return false;

        if (IgnoreCharColliderList.ContainsKey(ctr.m_CharGUID) == true) return true;

        return false;
    }
    #endregion

    #region 忽略碰撞

    /// <summary>
    /// 忽略碰撞
    /// </summary>
    /// <param name="collider"></param>
    private void OnTriggerStay(Collider collider)
    {
        // Unity calls this on each physics step while a trigger overlaps. Nothing is recorded
        // while the game is stopped, so entries can expire meanwhile.
        if (LGame.IsStop) return;

        int collideLayer = collider.gameObject.layer;

        // Only colliders on layer 16 are handled.
        if (collideLayer != 16) return;

        //需要忽略的碰撞
        Collider ParentCollider = collider.gameObject.transform.parent.gameObject.GetComponent<Collider>();
        // The trigger's parent Collider, not the trigger itself, is the one ignored and used as
        // the dictionary key. A known key only gets its frame stamp refreshed, which keeps the
        // ignore alive.
        if (IgnorePlatformColliderDic.ContainsKey(ParentCollider))
        {
            IgnorePlatformColliderDic[ParentCollider].CurrentColliderFrame = Time.frameCount;
        }
        else
        {
            // For a new key, the parent collider is recorded and every collider in this
            // character's hierarchy is set to ignore it.
            CrossPlatformCollider nCrossPlatformCollider = new CrossPlatformCollider();
            nCrossPlatformCollider.Collider = ParentCollider;
            nCrossPlatformCollider.CurrentColliderFrame = Time.frameCount;

            IgnorePlatformColliderDic.Add(ParentCollider, nCrossPlatformCollider);

            Collider[] myColliders = this.gameObject.GetComponentsInChildren<Collider>();
            for (int i = 0; i < myColliders.Length; i++)
            {
                Physics.IgnoreCollision(myColliders[i], ParentCollider);
            }
        }
    }

    /// <summary>
    /// 更新忽略碰撞
    /// </summary>
    void OnUpdateTrigger()
    {
        // Stops ignoring platforms that have not been touched recently. Example: an entry last
        // stamped at frame 100 is kept at frame 103 (difference 3) and released at frame 104
        // (difference 4).
        List<Collider> removeList = new List<Collider>();

        // Keys are collected into removeList and removed after the loop, because a Dictionary
        // cannot be changed while it is being enumerated.
        foreach (KeyValuePair<Collider, CrossPlatformCollider> kv in IgnorePlatformColliderDic)
        {
            if (Time.frameCount - kv.Value.CurrentColliderFrame > 3)
            {
                // The character's colliders are fetched again for each expired entry, so colliders
                // added since the ignore began are also passed to IgnoreCollision with false.
                Collider[] myColliders = this.gameObject.GetComponentsInChildren<Collider>();
                for (int i = 0; i < myColliders.Length; i++)
                {
                    Physics.IgnoreCollision(myColliders[i], kv.Value.Collider, false);
                }

                removeList.Add(kv.Key);
            }
        }

        for (int i = 0; i < removeList.Count; i++)
        {
            IgnorePlatformColliderDic.Remove(removeList[i]);
        }
    }

    /// <summary>
    ///  获取可变时间影响
    /// </summary>
    /// <returns></returns>
    static public bool GetInTimeScale()
    {
        // Returns true only when a current player exists, has a CharInstanceModel, and that model
        // reports the TimeStop status. In every other case, including no player, it returns false.
        GameObject currentPlayerObj = LPlayerStatus.GetCurrentPlayer();

        if (currentPlayerObj != null) // 判断上次死亡时的人物是否有状态模块
        {
            if (currentPlayerObj.GetComponent<CharInstanceModel>() != null &&
                    currentPlayerObj.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.TimeStop)) // 不可变动
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region 材质

    /// <summary>
    /// Adds an overlay material entry for obj and then rebuilds the renderers of every entry's
    /// object. The same name on the same object is added only once; the same name on a different
    /// object makes a new entry.
    /// </summary>
    public void AddMaterials(string name, float changeTime, GameObject obj)
    {
        bool hide = false;
        for (int i = 0; i < AddMaterialsList.Count; i++)
        {
            if (obj == AddMaterialsList[i].objects && name == AddMaterialsList[i].name)
            {
                hide = true;
                break;
            }
        }

        if (!hide)
        {
            // new Material copies the loaded asset, so later changes to this overlay leave the
            // shared resource untouched.
            Material addMaterial = new Material(RENNETIXResource.Load("DynamicArtRes/" + name) as Material);

            AddMaterialData newData = new AddMaterialData
            {
                name = name,
                time = changeTime,
                material = addMaterial,
                objects = obj
            };

            AddMaterialsList.Add(newData);
        }

        // The first entry's object is rebuilt with isDefault true: it is restored, the snapshot is
        // cleared and retaken from it, and the overlays are prepended. Later entries are rebuilt
        // with false, so they only restore from that snapshot and prepend. Example: two entries on
        // the body rebuild the body twice, and the second pass gives the same result because it
        // restores first.
        for (int i = 0; i < AddMaterialsList.Count; i++)
        {
            if (i == 0)
                UpdateAddMaterials(true, AddMaterialsList[i].objects);
            else
                UpdateAddMaterials(false, AddMaterialsList[i].objects);
        }
    }

    /// <summary>
    /// Removes only the first entry with this name, then rebuilds that object. If no entry matches,
    /// nothing is rebuilt.
    /// </summary>
    public void RemoveMaterials(string name)
    {
        // Calling break right after Remove stops the foreach before it touches the changed list.
        GameObject currentObj = null;
        foreach (AddMaterialData data in AddMaterialsList)
        {
            if (data.name == name)
            {
                currentObj = data.objects;
                AddMaterialsList.Remove(data);
                break;
            }
        }

        // With false, the object is restored from the existing snapshot and the remaining overlays
        // are prepended again, without retaking the snapshot.
        if (currentObj != null)
            UpdateAddMaterials(false, currentObj);
    }

    /// <summary>
    /// Restores obj's renderers from m_CharDefaultMaterials, retakes that snapshot if isDefault is
    /// true, then sets each renderer's materials to every AddMaterialsList material followed by its
    /// own materials.
    /// </summary>
    public void UpdateAddMaterials(bool isDefault, GameObject obj)
    {
        SkinnedMeshRenderer[] sms = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        MeshRenderer[] mss = obj.GetComponentsInChildren<MeshRenderer>();

        // Snapshot entries are matched by GameObject name only. Renderers with the same name all
        // take the same entry, and when several entries match, the last one wins. Nothing is
        // restored while the snapshot is empty.
        if (m_CharDefaultMaterials.Count > 0)
        {
            for (int i = 0; i < sms.Length; i++)
            {
                for (int j = 0; j < m_CharDefaultMaterials.Count; j++)
                {
                    CharDefaultMaterialData data = m_CharDefaultMaterials[j] as CharDefaultMaterialData;
                    if (data.MeshObjName == sms[i].gameObject.name)
                    {
                        sms[i].materials = data.mts;
                    }
                }
            }

            for (int i = 0; i < mss.Length; i++)
            {
                for (int j = 0; j < m_CharDefaultMaterials.Count; j++)
                {
                    CharDefaultMaterialData data = m_CharDefaultMaterials[j] as CharDefaultMaterialData;
                    if (data.MeshObjName == mss[i].gameObject.name)
                    {
                        mss[i].materials = data.mts;
                    }
                }
            }
        }

        // The snapshot is cleared only after the restore, so the renderers' original materials are
        // recaptured rather than ones that already carry overlays.
        if (isDefault)
        {
            m_CharDefaultMaterials.Clear();
        }

        for (int i = 0; i < sms.Length; i++)
        {
            Material[] mts = sms[i].materials;
            if (isDefault)
            {
                CharDefaultMaterialData data = new CharDefaultMaterialData
                {
                    mts = mts,
                    MeshObjName = sms[i].gameObject.name
                };

                m_CharDefaultMaterials.Add(data);
            }

            // Overlays come first, then the renderer's own materials. Example: 2 own materials and
            // 1 overlay give a length of 3, laid out as [overlay, own0, own1].
            Material[] replace = new Material[mts.Length + AddMaterialsList.Count];
            for (int j = 0; j < AddMaterialsList.Count; j++)
            {
                replace[j] = AddMaterialsList[j].material;
            }
            int index = 0;
            for (int j = AddMaterialsList.Count; j < replace.Length; j++)
            {
                if (index >= mts.Length) break;
                replace[j] = mts[index];
                index++;
            }
            sms[i].materials = replace;
        }

        // MeshRenderers get the same snapshot and prepend treatment as the skinned renderers
        // above.
        for (int i = 0; i < mss.Length; i++)
        {
            Material[] mts = mss[i].materials;
            if (isDefault)
            {
                CharDefaultMaterialData data = new CharDefaultMaterialData
                {
                    mts = mts,
                    MeshObjName = mss[i].gameObject.name
                };
                m_CharDefaultMaterials.Add(data);
            }
            Material[] replace = new Material[mts.Length + AddMaterialsList.Count];

            for (int j = 0; j < AddMaterialsList.Count; j++)
            {
                replace[j] = AddMaterialsList[j].material;
            }
            int index = 0;
            for (int j = AddMaterialsList.Count; j < replace.Length; j++)
            {
                if (index >= mts.Length) break;
                replace[j] = mts[index];
                index++;
            }
            mss[i].materials = replace;
        }
    }

    /// <summary>
    /// Replaces every material on the whole character. m_UpdateMaterialType -2 tells
    /// RecoverSkinnedMesh to restore the whole character from m_CharDefaultMaterials. If time is
    /// omitted, m_MaterialChangeTime becomes 10000.
    /// </summary>
    public void UpdateAllSkinnedMesh(string name, float time = 10000)
    {
        SkinnedMeshRenderer[] sms = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        Material mt = new Material(RENNETIXResource.Load("DynamicArtRes/" + name) as Material);
        MeshRenderer[] mss = gameObject.GetComponentsInChildren<MeshRenderer>();

        m_MaterialChangeTime = time;
        m_UpdateMaterialType = -2;

        // An NPC given "Hide" fades out gradually: the -1 passed here is the fade direction, not a
        // material type. Any other case replaces the materials at once.
        if (gameObject.tag == "NPC" && name == "Hide")
        {
            FadeOutSkinnedMesh(-1, m_CharDefaultMaterials, sms, mss, mt);
        }
        else
        {
            UpdateSkinnedMesh(m_CharDefaultMaterials, sms, mss, mt);
        }
    }

    /// <summary>
    /// Looks only at direct children, matching the exact name and taking the first match. A missing
    /// part leaves currentPart null and adds nothing.
    /// </summary>
    public void AddPartSkinnedMesh(string material, string part, float changeTime)
    {
        currentPart = null;
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).name == part)
            {
                currentPart = gameObject.transform.GetChild(i).gameObject;
                break;
            }
        }

        if (currentPart == null) return;

        AddMaterials(material, changeTime, currentPart);
    }

    /// <summary>
    /// Finds the part the same way as AddPartSkinnedMesh and shares the currentPart field with it,
    /// so a later lookup by either method changes the part that RecoverSkinnedMesh restores for
    /// type 1.
    /// </summary>
    public void UpdatePartSkinnedMesh(string material, string part, float changeTime)
    {
        currentPart = null;

        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            if (gameObject.transform.GetChild(i).name == part)
            {
                currentPart = gameObject.transform.GetChild(i).gameObject;
                break;
            }
        }

        if (currentPart == null) return;

        m_MaterialChangeTime = changeTime;
        // Type 1 makes RecoverSkinnedMesh restore currentPart from m_CharPartDefaultMaterials.
        m_UpdateMaterialType = 1;

        SkinnedMeshRenderer[] sms = currentPart.GetComponentsInChildren<SkinnedMeshRenderer>();
        Material mt = new Material(RENNETIXResource.Load("DynamicArtRes/" + material) as Material);
        MeshRenderer[] mss = currentPart.GetComponentsInChildren<MeshRenderer>();

        UpdateSkinnedMesh(m_CharPartDefaultMaterials, sms, mss, mt);
    }

    /// <summary>
    /// Runs only while m_IsFadeOut is false and then sets it. A second replacement before the flag
    /// is cleared does nothing, so the snapshot is never overwritten with replacement materials.
    /// FadeOutSkinnedMesh clears the flag when a fade-in finishes.
    /// </summary>
    void UpdateSkinnedMesh(ArrayList defaultMaterialList, SkinnedMeshRenderer[] sms, MeshRenderer[] mss, Material mt)
    {
        if (!m_IsFadeOut)
        {
            m_IsFadeOut = true;

            defaultMaterialList.Clear();

            for (int i = 0; i < sms.Length; i++)
            {
                Material[] mts = sms[i].materials;

                CharDefaultMaterialData data = new CharDefaultMaterialData();

                data.mts = mts;
                data.MeshObjName = sms[i].gameObject.name;

                defaultMaterialList.Add(data);

                // One reference to mt per slot keeps the slot count unchanged. Example: 3 slots
                // become [mt, mt, mt], and every renderer shares the same mt instance.
                List<Material> materials = new List<Material>();
                for (int j = 0; j < sms[i].materials.Length; j++)
                {
                    materials.Add(mt);
                }

                sms[i].materials = materials.ToArray();
            }

            for (int i = 0; i < mss.Length; i++)
            {
                Material[] mts = mss[i].materials;

                CharDefaultMaterialData data = new CharDefaultMaterialData();

                data.mts = mts;
                data.MeshObjName = mss[i].gameObject.name;

                defaultMaterialList.Add(data);

                List<Material> materials = new List<Material>();
                for (int j = 0; j < mss[i].materials.Length; j++)
                {
                    materials.Add(mt);
                }

                mss[i].materials = materials.ToArray();
            }
        }
    }

    /// <summary>
    /// Fills every slot with mt like UpdateSkinnedMesh, but without taking a snapshot or checking a
    /// flag. The completed fade-out uses it.
    /// </summary>
    void ReplaceSkinnedMesh(SkinnedMeshRenderer[] sms, MeshRenderer[] mss, Material mt)
    {
        for (int i = 0; i < sms.Length; i++)
        {
            List<Material> materials = new List<Material>();
            for (int j = 0; j < sms[i].materials.Length; j++)
            {
                materials.Add(mt);
            }

            sms[i].materials = materials.ToArray();
        }

        for (int i = 0; i < mss.Length; i++)
        {
            List<Material> materials = new List<Material>();
            for (int j = 0; j < mss[i].materials.Length; j++)
            {
                materials.Add(mt);
            }

            mss[i].materials = materials.ToArray();
        }
    }

    /// <summary>
    /// type -1 fades out and +1 fades in. Each call moves the alpha of the "_node_9329" color by
    /// type × 0.25/255 on every material that has it. The snapshot is taken once per fade, guarded
    /// by m_IsFadeOut, and m_IsFadeOutEnd is cleared then.
    /// </summary>
    void FadeOutSkinnedMesh(int type, ArrayList defaultMaterialList, SkinnedMeshRenderer[] sms, MeshRenderer[] mss, Material mt)
    {
        if (!m_IsFadeOut)
        {
            m_IsFadeOut = true;
            m_IsFadeOutEnd = false;

            defaultMaterialList.Clear();

            for (int i = 0; i < sms.Length; i++)
            {
                Material[] mts = sms[i].materials;

                CharDefaultMaterialData data = new CharDefaultMaterialData();

                data.mts = mts;
                data.MeshObjName = sms[i].gameObject.name;

                defaultMaterialList.Add(data);
            }

            for (int i = 0; i < mss.Length; i++)
            {
                Material[] mts = mss[i].materials;

                CharDefaultMaterialData data = new CharDefaultMaterialData();

                data.mts = mts;
                data.MeshObjName = mss[i].gameObject.name;

                defaultMaterialList.Add(data);
            }
        }


        if (!m_IsFadeOutEnd)
        {
            // Example: a fade-out starting at 127/255 reaches 97/255 after about 120 calls (30 /
            // 0.25), and a fade-in from 97/255 back to 127/255 takes about as many.
            string colorName = "_node_9329";
            bool isFadeOutEnd = true;

            for (int i = 0; i < sms.Length; i++)
            {
                Material[] mts = sms[i].materials;

                for (int j = 0; j < mts.Length; j++)
                {
                    // Hitting the first material without the property stops the stepping for the
                    // rest of that renderer's slots, not just that slot.
                    if (!mts[j].HasProperty(colorName))
                    {
                        break;
                    }

                    Color c = mts[j].GetColor(colorName);

                    float alpha = c.a;
                    alpha += type * (0.25f / 255);
                    c.a = alpha;

                    mts[j].SetColor(colorName, c);

                    // A fade-out ends when every stepped alpha is at or below 97/255, and a
                    // fade-in when each is at or above 127/255. A renderer with no stepped
                    // materials does not hold up completion.
                    if (type < 0) //渐隐
                    {
                        if (c.a > (97f / 255))
                        {
                            isFadeOutEnd = false;
                        }
                    }
                    else // 渐现
                    {
                        if (c.a < (127f / 255))
                        {
                            isFadeOutEnd = false;
                        }
                    }
                }
            }

            for (int i = 0; i < mss.Length; i++)
            {
                Material[] msmts = mss[i].materials;
                for (int j = 0; j < msmts.Length; j++)
                {
                    if (!msmts[j].HasProperty(colorName))
                    {
                        break;
                    }

                    Color c = msmts[j].GetColor(colorName);

                    float alpha = c.a;
                    alpha += type * (0.25f / 255);
                    c.a = alpha;

                    msmts[j].SetColor(colorName, c);

                    if (type < 0)//渐隐
                    {
                        if (c.a > (97f / 255))
                        {
                            isFadeOutEnd = false;
                        }
                    }
                    else// 渐现
                    {
                        if (c.a < (127f / 255))
                        {
                            isFadeOutEnd = false;
                        }
                    }
                }
            }

            // Once set, later calls skip the stepping entirely.
            if (isFadeOutEnd)
            {
                m_IsFadeOutEnd = true;
            }
        }

        // After a completed fade-out, every later call fills the slots with mt again. A completed
        // fade-in restores the originals and clears the flags, so a new fade or replacement can
        // start.
        if (m_IsFadeOutEnd)
        {
            //把现在的材质换成新设定的材质
            if (type < 0)
            {
                ReplaceSkinnedMesh(sms, mss, mt);
            }
            else//把材质变回去
            {
                RecoverSkinnedMesh();
                m_IsRecoverFadeOut = false;

                m_IsFadeOut = false;
                m_bHideStatue = false;
            }
        }
    }

    /// <summary>
    /// 恢复材质渐隐状态
    /// </summary>
    /// <param name="name"></param>
    void RecoverFadeOutSkinnerMesh(string name)
    {
        // Only NPCs with "Hide" are faded back. On the first call the originals are restored,
        // which sets the alpha to 127/255, and the alpha is then lowered to 97/255, so the fade-in
        // starts where the fade-out stopped. Every call then steps the fade-in once.
        if (gameObject.tag == "NPC" && name == "Hide")
        {
            string colorName = "_node_9329";
            Material mt = new Material(RENNETIXResource.Load("DynamicArtRes/" + name) as Material);

            if (!m_IsRecoverFadeOut)
            {
                m_IsFadeOutEnd = false;
                m_IsRecoverFadeOut = true;

                RecoverSkinnedMesh();

                MeshRenderer[] mss = GetComponentsInChildren<MeshRenderer>();
                SkinnedMeshRenderer[] sms = GetComponentsInChildren<SkinnedMeshRenderer>();

                for (int i = 0; i < sms.Length; i++)
                {
                    Material[] mts = sms[i].materials;

                    for (int j = 0; j < mts.Length; j++)
                    {
                        if (mts[j].HasProperty(colorName))
                        {
                            Color c = mts[j].GetColor(colorName);
                            c.a = 97f / 255;

                            mts[j].SetColor(colorName, c);
                        }
                    }
                }

                for (int i = 0; i < mss.Length; i++)
                {
                    Material[] msmts = mss[i].materials;

                    for (int j = 0; j < msmts.Length; j++)
                    {
                        if (msmts[j].HasProperty(colorName))
                        {
                            Color c = msmts[j].GetColor(colorName);
                            c.a = 97f / 255;

                            msmts[j].SetColor(colorName, c);
                        }
                    }
                }
            }

            // The renderer lists are fetched again here so that they reflect the materials just
            // restored.
            MeshRenderer[] mss2 = GetComponentsInChildren<MeshRenderer>();
            SkinnedMeshRenderer[] sms2 = GetComponentsInChildren<SkinnedMeshRenderer>();
            FadeOutSkinnedMesh(1, m_CharDefaultMaterials, sms2, mss2, mt);
        }
    }

    /// <summary>
    /// m_MaterialChangeTime is reset to 0 before any check, even on the early return. Type 1
    /// restores currentPart from the part snapshot, and -2 or -1 restores the whole character. Any
    /// other type leaves the arrays empty, so nothing is restored.
    /// </summary>
    public void RecoverSkinnedMesh()
    {
        m_MaterialChangeTime = 0;
        MeshRenderer[] mss = new MeshRenderer[0];
        SkinnedMeshRenderer[] sms = new SkinnedMeshRenderer[0];
        ArrayList defaultMaterialList = new ArrayList();

        if (m_UpdateMaterialType == 1)
        {
            if (currentPart == null) return;

            defaultMaterialList = m_CharPartDefaultMaterials;
            sms = currentPart.GetComponentsInChildren<SkinnedMeshRenderer>();
            mss = currentPart.GetComponentsInChildren<MeshRenderer>();
        }
        else if (m_UpdateMaterialType == -2 || m_UpdateMaterialType == -1)
        {
            defaultMaterialList = m_CharDefaultMaterials;
            sms = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
            mss = gameObject.GetComponentsInChildren<MeshRenderer>();
        }

        string colorName = "_node_9329";

        // Renderers are restored by name from the chosen snapshot; the snapshot lists themselves
        // are kept.
        for (int i = 0; i < sms.Length; i++)
        {
            for (int j = 0; j < defaultMaterialList.Count; j++)
            {
                CharDefaultMaterialData data = defaultMaterialList[j] as CharDefaultMaterialData;
                if (data.MeshObjName == sms[i].gameObject.name)
                {
                    sms[i].materials = data.mts;

                    // On NPCs, restored materials that have "_node_9329" get alpha 127/255, the
                    // value the fade-in aims for.
                    if (gameObject.tag == "NPC")
                    {
                        Material[] mts = sms[i].materials;

                        for (int n = 0; n < mts.Length; n++)
                        {
                            if (mts[n].HasProperty(colorName))
                            {
                                Color c = mts[n].GetColor(colorName);
                                c.a = 127f / 255;

                                mts[n].SetColor(colorName, c);
                            }
                        }
                    }
                }
            }
        }

        for (int i = 0; i < mss.Length; i++)
        {
            for (int j = 0; j < defaultMaterialList.Count; j++)
            {
                CharDefaultMaterialData data = defaultMaterialList[j] as CharDefaultMaterialData;
                if (data.MeshObjName == mss[i].gameObject.name)
                {
                    mss[i].materials = data.mts;

                    if (gameObject.tag == "NPC")
                    {
                        Material[] msmts = mss[i].materials;

                        for (int n = 0; n < msmts.Length; n++)
                        {
                            if (msmts[n].HasProperty(colorName))
                            {
                                Color c = msmts[n].GetColor(colorName);
                                c.a = 127f / 255;

                                msmts[n].SetColor(colorName, c);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Disables every enabled renderer in the hierarchy and records its kind and object, so
    /// VisiableSkinnedMesh can re-enable exactly those. Renderers that were already disabled are
    /// not recorded and stay off afterwards.
    /// </summary>
    public void InvisiableSkinnedMesh()
    {
        m_IsInvisiableShader = true;
        SkinnedMeshRenderer[] sms = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        for (int i = 0; i < sms.Length; i++)
        {
            if (sms[i].enabled)
            {
                sms[i].enabled = false;

                CharMaterialType type_tmp = new CharMaterialType();
                type_tmp.type = "SkinnedMeshRenderer";
                type_tmp.obj = sms[i].gameObject;

                if (!m_InvisiableMaterials.Contains(type_tmp))
                {
                    m_InvisiableMaterials.Add(type_tmp);
                }
            }
        }


        MeshRenderer[] mss = gameObject.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < mss.Length; i++)
        {
            if (mss[i].enabled)
            {
                mss[i].enabled = false;

                CharMaterialType type_tmp = new CharMaterialType();
                type_tmp.type = "MeshRenderer";
                type_tmp.obj = mss[i].gameObject;

                if (!m_InvisiableMaterials.Contains(type_tmp))
                {
                    m_InvisiableMaterials.Add(type_tmp);
                }
            }
        }
    }

    public void VisiableSkinnedMesh()
    {
        if (m_IsInvisiableShader)
        {
            m_IsInvisiableShader = false;
        }

        // Entries whose object has been destroyed are dropped first, because Unity's null check is
        // true for destroyed objects and they would fail below.
        m_InvisiableMaterials.RemoveAll(c => c.obj == null);

        for (int i = 0; i < m_InvisiableMaterials.Count; i++)
        {
            CharMaterialType type_tmp = m_InvisiableMaterials[i];
            if (type_tmp.type == "SkinnedMeshRenderer")
            {
                // GetComponent re-enables the first renderer of the recorded kind on that object.
                SkinnedMeshRenderer sms = type_tmp.obj.GetComponent<SkinnedMeshRenderer>();
                sms.enabled = true;
            }
            else if (type_tmp.type == "MeshRenderer")
            {
                MeshRenderer mss = type_tmp.obj.GetComponent<MeshRenderer>();
                mss.enabled = true;
            }
        }

        // The list is cleared, so calling this again without a new hide does nothing.
        m_InvisiableMaterials.Clear();
    }

    /// <summary>
    /// Unlike the instance overload, this one ignores the hide list and MeshRenderers. It enables
    /// every disabled SkinnedMeshRenderer under target.
    /// </summary>
    public static void VisiableSkinnedMesh(GameObject target)
    {
        SkinnedMeshRenderer[] sms = target.GetComponentsInChildren<SkinnedMeshRenderer>();

        for (int i = 0; i < sms.Length; i++)
        {
            if (sms[i].enabled == false)
            {
                sms[i].enabled = true;
            }
        }
    }
    #endregion

    #region 动力参数

    /// <summary>
    /// 恢复角色的初始动力参数
    /// </summary>
    public void RecoverInitMovePower()
    {
        // Copies the role's base movement power, standard run velocity and minimum step velocity,
        // looked up by m_RoleName.
        ERoleBaseAttributeList rbal = LObjectIndex.GetRoleBaseAttributeByRoleName(m_RoleName);
        m_MovePower = rbal.m_MovePower;
        m_StandardRunVelocity = rbal.m_StandardRunVelocity;
        m_MinStepVelocity = rbal.m_MinStepVelocity;
    }

    #endregion

    #region 强制移动
    /// <summary>
    /// Returns true only when it has set a velocity from MoveState. When it returns false, the
    /// Rigidbody is left as it was.
    /// </summary>
    private bool ForceMove()
    {
        AnimatorStateInfo cur_info = this.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // With m_IsTouchWallCancelMove set, a forced move is cancelled unless the base layer is in
        // one of the two named states; during those states it goes ahead despite the wall.
        if (cur_info.IsName("CS_Lachesis_30031") == false &&
                cur_info.IsName("CS_Lachesis_30041") == false &&
                m_IsTouchWallCancelMove == true)
        {
            return false;
        }

        Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();

        float x_velocity, y_velocity, T;
        // Each axis keeps its current velocity unless a move state for that axis replaces it.
        x_velocity = rb.velocity.x;
        y_velocity = rb.velocity.y;
        if (m_CharStatesParams.MoveState.HaveMoveXState())
        {
            T = m_CharStatesParams.MoveState.MoveXTime;

            // A zero acceleration gives a constant speed of distance / raw time, for example 3 /
            // 0.5 = 6. Otherwise the speed is -MoveXA × MoveXTime, for example -(-10) × 0.3 = 3.
            if (m_CharStatesParams.MoveState.MoveXA == 0)
            {
                x_velocity = m_CharStatesParams.MoveState.MoveXDistance / m_CharStatesParams.MoveState.MoveXRawTime;
            }
            else
            {
                x_velocity = -m_CharStatesParams.MoveState.MoveXA * T;
            }

            // The magnitude is kept and the sign comes from facing and distance: forward with a
            // positive distance gives +, forward with a distance ≤ 0 gives −, backward with a
            // positive distance gives −, and backward with a distance ≤ 0 gives +.
            if (m_CharStatesParams.IsCharForword == true && m_CharStatesParams.MoveState.MoveXDistance > 0)
            {
                x_velocity = Mathf.Abs(x_velocity);
            }
            else if (m_CharStatesParams.IsCharForword == true && m_CharStatesParams.MoveState.MoveXDistance <= 0)
            {
                x_velocity = -Mathf.Abs(x_velocity);
            }
            else if (m_CharStatesParams.IsCharForword == false && m_CharStatesParams.MoveState.MoveXDistance > 0)
            {
                x_velocity = -Mathf.Abs(x_velocity);
            }
            else
            {
                x_velocity = Mathf.Abs(x_velocity);
            }
            if (m_CharStatesParams.MoveState.AddG == true)
            {
                // T is floored at 0.5. Example: with gravity.y = -9.81 and T = 0.2, y is -9.81 ×
                // 0.5 = -4.905. Values above MaxDropSpeed / GetTimeScale() are capped to it.
                // Without AddG, the vertical velocity is 0 during an X move.
                y_velocity = Physics.gravity.y * (T < 0.5f ? 0.5f : T);

                if (y_velocity > MaxDropSpeed / GetTimeScale())
                {
                    y_velocity = MaxDropSpeed / GetTimeScale();
                }
            }
            else
            {
                y_velocity = 0;
            }
        }
        // A Y move state overrides any vertical velocity set by the X block. A distance ≥ 0 moves
        // up, a negative one moves down, and the speed rule is the same as for X.
        if (m_CharStatesParams.MoveState.HaveMoveYState())
        {
            T = m_CharStatesParams.MoveState.MoveYTime;

            if (m_CharStatesParams.MoveState.MoveYA == 0)
            {
                y_velocity = m_CharStatesParams.MoveState.MoveYDistance / m_CharStatesParams.MoveState.MoveYRawTime;
            }
            else
            {
                y_velocity = -m_CharStatesParams.MoveState.MoveYA * T;
            }

            if (m_CharStatesParams.MoveState.MoveYDistance >= 0)
            {
                y_velocity = Mathf.Abs(y_velocity);
            }
            else
            {
                y_velocity = -Mathf.Abs(y_velocity);
            }
        }
        if (m_CharStatesParams.MoveState.HaveMoveState())
        {
            // Gravity is switched off, z is zeroed and both axes are divided by the time scale.
            // Example: a time scale of 0.5 turns x = 6 into 12.
            SetUseGravity(false);
            rb.velocity = new Vector3(x_velocity / GetTimeScale(), y_velocity / GetTimeScale(), 0);
            return true;
        }
        return false;
    }
    #endregion
}
