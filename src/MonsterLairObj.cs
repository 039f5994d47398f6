/*
 * Runs a monster spawner that starts once a Player-tagged collider enters its trigger box. After
 * that, Update turns the elapsed seconds into standard frame indexes. It spawns each wave whose
 * BornFrame is reached, unless the living-monster cap is hit. CreateMonster shows a birth effect
 * for 1.5 seconds and then swaps each effect for a monster with its AI model stored. Those
 * monsters are kept in BornMonsters, which feeds the cap count. The lair destroys itself 60 frames
 * after its latest wave.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
using UnityEngine;
using System.Linq;

public class MonsterLairObj : MonoBehaviour
{
    /// <summary>
    /// Wave list; several entries may share a BornFrame and are then spawned together.
    /// </summary>
    public List<MonsterObj> MonsterObjs = new List<MonsterObj>();

    public int MaxCount = 50;

    /// <summary>
    /// Monsters created by this lair; entries are never removed, and destroyed or inactive ones
    /// simply stop counting in BornMonstersNum.
    /// </summary>
    private List<GameObject> BornMonsters = new List<GameObject>();

    /// <summary>
    /// Highest frame index already handed to ExcuteEvent, so each frame is processed at most once.
    /// </summary>
    private int LastFrameExcuted = 0;

    /// <summary>
    /// Seconds since triggering; it only grows while the lair is at or under the cap, so time is
    /// frozen while it is over the cap.
    /// </summary>
    private float CurrentLifeTime = 0f;

    private bool m_IsTriggered = false;

    private bool IsEventExcuted = false;

    /// <summary>
    /// Number of non-empty waves still inside CreateMonster's 1.5 second delay.
    /// </summary>
    private int PendingBornCount = 0;

    /// <summary>
    /// Forces a trigger collider on the ObstacleTrigger layer so OnTriggerEnter fires without
    /// physical blocking.
    /// </summary>
    private void Start()
    {
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            boxCollider = gameObject.AddComponent<BoxCollider>();
        }
        boxCollider.isTrigger = true;
        gameObject.layer = (int)GameLevel.ObstacleTrigger;
    }
    private void Update()
    {
        if (LGame.IsStop) return;
        if (m_IsTriggered == false)
        {
            return;
        }

        //产生怪物数量超出了就不创建了.....
        if (BornMonstersNum() > MaxCount)
        {
            return;
        }

        CurrentLifeTime += Time.deltaTime;

        // Once a wave has spawned, no wave is still in its birth delay and no AIContorller is left under the parent, the clock jumps
        // forward to the next wave's time instead of waiting, e.g. at 2s with the next wave at 5s
        // it skips to 5s.
        if (IsEventExcuted == true && PendingBornCount == 0 && this.gameObject.transform.parent.GetComponentsInChildren<AIContorller>(true).Length == 0)
        {
            MonsterObj nextWave = MonsterObjs.Where(c => c.BornFrame * Utility.GetStandardFrameTime() >= CurrentLifeTime).OrderBy(c => c.BornFrame).FirstOrDefault();
            if (nextWave != null)
            {
                float time = nextWave.BornFrame * Utility.GetStandardFrameTime();
                if (time > CurrentLifeTime)
                {
                    CurrentLifeTime = time;
                }
            }
        }
        int lastFrame = LastFrameExcuted;
        int currentFrame = (int)Mathf.Floor(CurrentLifeTime / Utility.GetStandardFrameTime());
        // Walks every frame passed since the last Update, so a long frame still reaches each
        // BornFrame; e.g. last 10 and current 13 runs 11, 12 and 13.
        for (int i = lastFrame + 1; i <= currentFrame; i++)
        {
            LastFrameExcuted = i;
            if (MonsterObjs.Count(c => c.BornFrame == LastFrameExcuted) > 0)
            {
                if (BornMonstersNum() >= MaxCount)
                {
                    // At the cap, a wave frame is stepped back so the next Update retries it; e.g.
                    // a wave at 12 with the cap reached leaves LastFrameExcuted at 11.
                    LastFrameExcuted--;
                    break;
                }
            }
            // Frames without waves also pass through here; they start a coroutine with an empty
            // list that only waits.
            ExcuteEvent(i);
        }

        // Destroying the GameObject also stops any CreateMonster coroutines still waiting on it.
        if (LastFrameExcuted >= MonsterObjs.Max(c => c.BornFrame) + 60)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (LGame.IsStop) return;
        // The flag is never cleared, so the lair keeps running after the player leaves.
        if (collider.gameObject.tag == "Player")
        {
            m_IsTriggered = true;
        }
    }

    private void ExcuteEvent(int frameID)
    {
        List<MonsterObj> monsters = MonsterObjs.Where(c => c.BornFrame == frameID).ToList();
        StartCoroutine(CreateMonster(monsters));
        if (monsters.Count > 0)
        {
            IsEventExcuted = true;
        }
    }

    private int BornMonstersNum()
    {
        // Counts only entries that still exist, are active and carry an AIContorller.
        return BornMonsters.Count(c => c != null && c.ToString() != "null" && c.activeSelf && c.GetComponent<AIContorller>() != null);
    }

    private IEnumerator CreateMonster(List<MonsterObj> monsters)
    {
        // The counter covers the wait below, so Update does not skip ahead while a wave is still
        // being born.
        if (monsters.Count > 0) PendingBornCount++;
        List<GameObject> newMonsters = new List<GameObject>();
        List<MonsterObj> newMonsterObjs = new List<MonsterObj>();
        for (int i = 0; i < monsters.Count; i++)
        {
            MonsterObj monster = monsters[i];
            for (int j = 0; j < monster.Count; j++)
            {

                // The cap is checked against already born monsters only; pending birth effects
                // lack an AIContorller and do not count.
                if (BornMonstersNum() >= MaxCount)
                {
                    break;
                }
                Hashtable ht = new Hashtable();
                ht.Add("effectCharName", "MonsterBorn");
                ht.Add("position", monster.BornPosition);
                ht.Add("time", 0.5f);
                ht.Add("dir", Vector3.zero);
                ht.Add("dirtype", "0");
                ht.Add("param1", 0);
                ht.Add("param2", 0);
                ht.Add("param3", 0);
                GameObject go = LMap.CreateEffectChar(ht);
                // Effects and monsters are parented to the lair's parent, which is where Update
                // looks for AIContorller children.
                go.transform.SetParent(gameObject.transform.parent);
                newMonsters.Add(go);
                newMonsterObjs.Add(monster);
            }
        }
        yield return new WaitForSeconds(1.5f);
        if (monsters.Count > 0) PendingBornCount--;
        for (int i = 0; i < newMonsters.Count; i++)
        {
            GameObject go = newMonsters[i];
            // The monster takes the effect's position before the effect is destroyed.
            Vector3 pos = go.transform.position;
            Destroy(go);
            MonsterObj monster = newMonsterObjs[i];


            GameObject newgo = GameUtils.CreateGameObjectByCharName(monster.CharName).gameObject;
            newgo.transform.SetParent(gameObject.transform.parent);
            newgo.transform.position = pos;
            AIContorller AI = newgo.GetComponent<AIContorller>();
            if (AI == null)
            {
                AI = newgo.AddComponent<AIContorller>();
            }
            IMBase OutModel = null;
            // The wave's ActionModel JSON becomes the AI model, keyed by the new object's instance
            // ID and pointing back to this lair.
            OutModel = JsonConvert.DeserializeObject<IMBase>(monster.ActionModel);
            OutModel.InstanceID = newgo.gameObject.GetInstanceID();
            OutModel.WarningDistance = monster.WarningDistance;
            OutModel.MonsterLairObj = gameObject;
            LAIModel.Store(OutModel);

            GameObject ani = (GameObject)Instantiate(Resources.Load("character/wf_mon_linglong/Prefab/State/MonsterEffect"));
            ani.transform.SetParent(newgo.transform);
            ani.transform.position = newgo.transform.position;


            BornMonsters.Add(newgo);
        }
    }
}

/// <summary>
/// One wave entry: BornFrame is multiplied by Utility.GetStandardFrameTime() to get its spawn time
/// in seconds, and Count is the number of copies placed at BornPosition.
/// </summary>
public class MonsterObj
{
    /// <summary>
    /// 出床固定的帧数
    /// </summary>
    public int BornFrame { get; set; }

    /// <summary>
    /// 产生位置
    /// </summary>
    public Vector3 BornPosition { get; set; }

    /// <summary>
    /// 怪物名称
    /// </summary>
    public string CharName { get; set; }
    /// <summary>
    /// 产生数量
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// AI序列码
    /// </summary>
    public string ActionModel { get; set; }

    /// <summary>
    /// 警戒距离
    /// </summary>
    public int WarningDistance { get; set; }
}
