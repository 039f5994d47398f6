/*
 * Spawns one enemy picked by weighted random from m_MaybeEnemyList and keeps the spawned objects
 * in npc. Once canCreate is set, by a trigger or by entering range with AutoBorn, Update waits
 * BornTime seconds and then calls CreatNpcRandom. That method places the character at this
 * object's local pose under the same parent and sets up its AIContorller from this component's
 * fields. CheckRange shows or hides spawned objects around the player and, when the player leaves
 * a 50-unit radius, destroys them if none is active. With sureDestory set, the spawner destroys
 * itself once it has spawned and its list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;

public class NPCBorn : MonoBehaviour {
    /// <summary>
    /// Each entry is name:level:weight, e.g. "Spore:lv1:100"; leading 'l' and 'v' characters are
    /// trimmed from the level part after lowercasing it.
    /// </summary>
    public string[] m_MaybeEnemyList = new string[] { "Spore:lv1:100" };
    /// <summary>
    /// Untyped list of spawned GameObjects; entries are cast back when read.
    /// </summary>
    public ArrayList npc = new ArrayList();
    public Vector3 WorkPosition = Vector3.zero;
    public List<Vector3> WalkGuardPointList = new List<Vector3>();
    public List<EGateGameEvent> DeathEvents = new List<EGateGameEvent>();
    public bool ShowBossBloodVolume = true;

    /// <summary>
    /// Holds the parts from the last Comma call; CreatNpcRandom reads them right after each call.
    /// </summary>
    private string[] m_number;
    private int count;
    private float time;
    /// <summary>
    /// Whether the player was last inside the 50-unit range, so EnterRange and ExitRange act only
    /// when this changes.
    /// </summary>
    private bool EnterOrExitRange;
    public bool sureDestory;//是否确定销毁
    public bool Backword;//反向
    [HideInInspector]
    public bool canCreate;
    public float BornTime;
    public bool AutoBorn;//自动生成怪物

    public float WarnDistance;  //警戒范围
    public float ChaseDistanceLimit;   //脱战范围，大于此距离脱战

    /// <summary>
    /// Set at the start of the first spawn attempt, before any character is created.
    /// </summary>
    private bool CreatedNPC;//是否生成过NPC了
    /// <summary>
    /// 行为模型
    /// </summary>
    public string ActionModel;

    /// <summary>
    /// 是否仅使用自定义的掉落物
    /// </summary>
    public bool IsOnlyUseSelfDrop;
    /// <summary>
    /// 自定义掉落物的值
    /// </summary>
    public string SelfDropName;



	void Start ()
    {

	}

	void Update ()
    {
        if (LGame.IsStop)
        {
            return;
        }
        if (LGame.IsPaused)
        {
            return;
        }
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }
        // Self-destruction waits for a spawn attempt, so a spawner that has never spawned survives
        // with an empty list.
        if (CreatedNPC)
        {
            if (sureDestory)
            {
                if (npc.Count == 0)
                {
                    Destroy(gameObject);
                }
            }
        }
        if (!canCreate)
            return;
        // canCreate is cleared before spawning, so each request leads to one spawn attempt.
        time += Time.deltaTime;
        if (time >= BornTime)
        {
            canCreate = false;
            CreatNpcRandom();
        }

    }

    public void CreatNpcRandom()
	{
        CreatedNPC = true;

        int i;//第一次循环 计算出怪物概率并在第二段循环记录怪物概率区间
        count = 0;
        for (i = 0; i < m_MaybeEnemyList.Length; i++)
        {
            Comma(m_MaybeEnemyList[i]);
            // count becomes the total weight, e.g. weights 100 and 50 give 150.
            count = count + int.Parse(m_number[2]);
        }

        //生成随机数判断是否产生怪物    产生了的话第二段会循环到怪物名称时暂停循环  产生随机等级怪物
        int roll = UnityEngine.Random.Range(1, count + 1); 
        // roll falls in 1..count, and subtracting weights in order picks the entry whose
        // cumulative range holds it: with weights 100 and 50, a roll of 120 gives 20 after the
        // first entry and -30 after the second, so the second entry is chosen.
        for (int j = 0; j < m_MaybeEnemyList.Length; j++)
        {
            Comma(m_MaybeEnemyList[j]);
            roll = roll - int.Parse(m_number[2]);
            if (roll <= 0)
            {
                string rolename = m_number[0];
                int level = int.Parse(m_number[1].ToLower().TrimStart('l','v'));
                // The difficulty level is added to the listed level, and the result is clamped to
                // the role's LevelModelList range, e.g. lv1 plus difficulty 3 gives 4, which drops
                // to 3 if the highest model level is 3.
                level = level + StatusManager.Instance.GStatus.DifficultyLevel;
                ERole monster = LObjectIndex.GetRoleByRoleName(rolename);
                // LevelModelList must not be empty, because Min and Max throw on an empty
                // sequence.
                int minLevel = monster.LevelModelList.Min(c => c.Level);
                int maxLevel = monster.LevelModelList.Max(c => c.Level);
                if (level > maxLevel)
                {
                    level = maxLevel;
                }
                if (level < minLevel)
                {
                    level = minLevel;
                }
                // Reset before creation, so the next canCreate request waits a full BornTime
                // again.
                time = 0;
                GameObject prefab = LMapStatus.CreateChar(LMapStatus.GetCurrentGateController(), rolename, null, level);

                if (prefab != null)
                {
                    // Copying local position and rotation under the same parent puts the character
                    // exactly where the spawner sits.
                    prefab.transform.parent = gameObject.transform.parent;
                    prefab.transform.localPosition = gameObject.transform.localPosition;
                    prefab.transform.localRotation = gameObject.transform.localRotation;
                    prefab.tag = "NPC";
                    prefab.SetActive(true);
                    prefab.GetComponent<CharCtr>().InitCharForword();
                    //如果敌人脚本上没有添加AI脚本，那么为其添加，如果添加了 就启动此脚本
                    npc.Add(prefab);
                    // A PlayerController on the prefab is removed, and an existing AIContorller is
                    // reused or a new one is added, then enabled.
                    if (prefab.GetComponent<PlayerController>() != null)
                    {
                        Destroy(prefab.GetComponent<PlayerController>());
                    }
                    AIContorller ai = prefab.GetComponent<AIContorller>();
                    if (ai == null)
                    {
                        ai = prefab.AddComponent<AIContorller>();
                    }
                    ai.enabled = true;
                    ai.WarnDistance = WarnDistance;
                    ai.ChaseDistanceLimit = ChaseDistanceLimit;
                    // DeathEvents and WalkGuardPointList are assigned by reference, so every
                    // character from this spawner shares those lists.
                    ai.DeathEvents = this.DeathEvents;
                    ai.IsOnlyUseSelfDrop = IsOnlyUseSelfDrop;
                    ai.SelfDropName = SelfDropName;
                    ai.IsNpcBorn = true;
                    ai.ShowBossBloodVolume = ShowBossBloodVolume;
                    // Work position, patrol points and action model apply only when the list has a
                    // single entry; with several, they are skipped, and a log line notes it if any
                    // of them was set.
                    if (m_MaybeEnemyList.Length == 1)
                    {
                        ai.WorkPosition = WorkPosition;
                        ai.WalkGuardPointList = WalkGuardPointList;
                        ai.AppointModel = this.ActionModel.Trim();
                    }
                    else
                    {
                        if (WorkPosition != Vector3.zero || WalkGuardPointList.Count != 0 || !string.IsNullOrEmpty(ActionModel))
                        {
                            Debug.Log(gameObject.name + " 刷怪列表是多个，工作地点、巡逻位置、行为模型不会被应用！");
                        }
                    }
                    // With AutoBorn off, Born is called right away; with AutoBorn on, it is not
                    // called here.
                    if (!AutoBorn)
                    {
                        ai.Born();
                    }
                }

                else
                {

                    Debug.Log("Can not Instantiate enemy" + rolename);

                }
                // Stops at the first entry whose range holds the roll, whether or not creation
                // worked.
                break;

            }
        }
    }

    public string[] Comma(string c)
    {
        // A string without ':' gives one part, so later reads of m_number[1] or m_number[2] throw.
        m_number = c.Split(':');//字符串分割
        return m_number;
    }


    #region 距离控制
    /// <summary>
    /// Spawned objects are shown or hidden first, then the straight-line distance is compared with
    /// 50: at 49.9 EnterRange runs, at 50 ExitRange runs.
    /// </summary>
    public void CheckRange()
	{
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }
        DisableCreatedNPC();

        float distance = (LPlayerStatus.GetCurrentPlayer().transform.position - gameObject.transform.position).magnitude;
        if (distance < 50)
        {
            EnterRange();
        }
        else
        {
            ExitRange();
        }
    }

    private void EnterRange()
    {
        if (EnterOrExitRange)
            return;
        
        EnterOrExitRange = true;

        if (AutoBorn)
        {
            // Entering range asks for a spawn and resets the timer only with AutoBorn set and an
            // empty list.
            if (npc.Count == 0)
            {
                canCreate = true;
                time = 0;
            }
        }
    }

    private void ExitRange()
    {
        if(!EnterOrExitRange)
            return;
        
        EnterOrExitRange = false;
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }

        // If any spawned character is still active, nothing is removed; EnterOrExitRange is
        // already false, so later ExitRange calls return early until the player enters range
        // again.
        for (int i = 0; i < npc.Count; i++)
        {
            GameObject obj = (GameObject)npc[i];
            if (obj && obj.GetComponent<CharCtr>() != null && obj.activeInHierarchy)
            {
                return;
            }
        }

        for (int i = 0; i < npc.Count; i++)
        {
            GameObject obj = (GameObject)npc[i];
            if (obj && obj.GetComponent<CharCtr>() != null)
            {
                obj.GetComponent<CharCtr>().DestoryChar();
            }
        }
        // Clearing the list lets a later EnterRange with AutoBorn spawn again.
        npc.Clear();
    }
    #endregion

    private void ClearNPC()
    {
        if (npc.Count == 0)
        {
            return;
        }
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }
        // Entries are gathered first and removed afterwards, so npc is not changed while it is
        // being looped over.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < npc.Count; i++)
        {
            GameObject obj = npc[i] as GameObject;
            // obj == null catches both an entry that is not a GameObject and a destroyed object;
            // !obj uses Unity's destroyed-object check.
            if (obj == null || !obj)
            {
                list.Add(obj);
                continue;
            }
            if (obj.GetComponent<CharCtr>() == null || obj.GetComponent<CharCtr>().roleEntity == null)
            {
                list.Add(obj);
                continue;
            }
            float range = obj.GetComponent<CharCtr>().roleEntity.DisableDistance;
            // A character is destroyed when it is active and farther from the player than its
            // role's DisableDistance.
            if (obj.activeInHierarchy && Vector3.Distance(LPlayerStatus.GetCurrentPlayer().transform.position, obj.transform.position) > range)
            {
                obj.GetComponent<CharCtr>().DestoryChar();
                list.Add(obj);
            }
        }

        if (list.Count == 0)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            npc.Remove(list[i]);
        }
    }

    /// <summary>
    /// 根据玩家的位置控制已经生成的怪物是否激活
    /// </summary>
    private void DisableCreatedNPC()
    {
        Vector3 playerPosition = LPlayerStatus.GetCurrentPlayer().transform.position;
        // Objects more than 25 units from the player along x, or more than 8 along y, are hidden
        // and the rest are shown, e.g. an object 30 units away along x is hidden even at the same
        // height.
        float maxDistanceX = 25f;
        float maxDistanceY = 8f;
        for (int i = 0; i < npc.Count; i++)
        {
            GameObject obj = npc[i] as GameObject;
            if (obj == null || !obj)
            {
                continue;
            }

            Vector3 tarpos = obj.transform.position;

            if (Mathf.Abs(tarpos.x - playerPosition.x) > maxDistanceX || Mathf.Abs(obj.transform.position.y - playerPosition.y) > maxDistanceY)
            {
                obj.SetActive(false);
                continue;
            }
            else
            {
                obj.SetActive(true);
            }
        }
    }
}
