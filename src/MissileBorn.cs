/*
 * Spawns one missile, picked by weight from ObjectList, when the gate camera comes within 30
 * units, optionally after a delay. Update polls the camera distance; EnterRange starts the delay
 * timer and ExitRange cancels it. When the timer reaches BornLazyTime, CreateObject instantiates
 * the missile and records it. ClearObject drops missiles that were destroyed or that drifted over
 * 30 units from the player. Once none remain, a SureDestory spawner removes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;



public class MissileBorn : MonoBehaviour
{
    public bool AutoBorn;
    public float BornLazyTime;
    public bool SureDestory;
    /// <summary>
    /// Each entry holds an EGameObject id and an integer weight separated by a colon; both parts
    /// are parsed with int.Parse.
    /// </summary>
    public List<string> ObjectList = new List<string>();

    //内部变量
    private bool IsBornStart;
    private float CurrentTime;
    private bool EnterOrExitRange;
    private bool IsCreated;
    private List<GameObject> CreatedObjectList = new List<GameObject>();

    void Start()
    {
        
    }
    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

        ClearObject();
        if (IsCreated && SureDestory && CreatedObjectList.Count == 0)
        {
            Destroy(gameObject);
        }
        // The camera distance is checked only on every 30th frame, so entering or leaving range
        // can be noticed up to 29 frames late.
        if (Time.frameCount % 30 == 0)
        {
            float distance = (LWeather.GetGateCamera().transform.position - gameObject.transform.position).magnitude;
            if (distance < 30f)
            {
                if (EnterOrExitRange == false)
                {
                    EnterOrExitRange = true;
                    EnterRange();

                }
            }
            else
            {
                if (EnterOrExitRange == true)
                {
                    EnterOrExitRange = false;
                    ExitRange();
                }
            }
        }
        if (IsBornStart)
        {
            CurrentTime += Time.deltaTime;
            if (CurrentTime >= BornLazyTime)
            {
                IsBornStart = false;
                CreateObject();
            }
        }
    }
    public void CreateObject()
    {
        IsCreated = true;
        int sumWeight = 0;
        for(int i=0;i<ObjectList.Count;i++)
        {
            string[] splits = ObjectList[i].Split(':');
            sumWeight += int.Parse(splits[1]);
        }
        // Draws a value from 1 to sumWeight inclusive; for example, entries "5:1" and "7:3" give 1
        // to 4, where a 1 selects id 5 and 2 to 4 select id 7.
        int randomWeight = Random.Range(1,sumWeight + 1);
        GameObject go = null;
        // Without its own CharCtr, the spawner credits its missiles to one shared static
        // character, found by name or built from the role record with id 8.
        if (GetComponent<CharCtr>()==null)
        {
            go = GameObject.Find("LaunchMissileShareChar");
            if (go == null)
            {
                go = new GameObject();
                go.layer = (int)ModelLayer.Character;
                go.name = "LaunchMissileShareChar";
                ERole startRole = LBase.Get<ERole>(8);
                CharCtr ctr = go.AddComponent<CharCtr>();
                ctr.m_RoleName = startRole.RoleName;
                ctr.IsStatic = true;
                LPlayerStatus.InitRoleData(go, 1);
            }
        }
        else
        {
            go =this.gameObject;
        }
        for (int i = 0; i < ObjectList.Count; i++)
        {
            string[] splits = ObjectList[i].Split(':');
            int index = int.Parse(splits[0]);
            randomWeight = randomWeight - int.Parse(splits[1]);
            if (randomWeight <= 0)
            {
                EGameObject eGameObject = LBase.Get<EGameObject>(index);
                Object obj = RENNETIXResource.Load("Prefabs/Missiles/MissileObjs/" + eGameObject.ObjectName);
                if (obj == null)
                {
                    Debug.Log("not find missileobj " + eGameObject.ObjectName);
                }
                else
                {
                    GameObject missile = Instantiate(obj) as GameObject;
                    missile.transform.position = gameObject.transform.position;
                    GameObjectBase missileBase = missile.GetComponent<GameObjectBase>();
                    if (missileBase == null)
                    {
                        missileBase = missile.AddComponent<GameObjectBase>();
                    }
                    // The caster and missile id are set on GameObjectBase, which is added when the
                    // prefab lacks it.
                    missileBase.SkillCaster = go;
                    missileBase.MissileID = index;
                    CreatedObjectList.Add(missile);
                }
                // Only the first entry whose cumulative weight reaches the draw is used, even if
                // its prefab fails to load.
                break;
            }
        }
    }
    void EnterRange()
    {
        // The delay starts only for auto-born spawners with no live missile and no countdown
        // already running.
        if (AutoBorn && IsBornStart ==false && CreatedObjectList.Count == 0)
        {
            IsBornStart = true;
            CurrentTime = 0f;
        }
    }
    void ExitRange()
    {
        IsBornStart = false;
        CurrentTime = 0f;
    }
    void ClearObject()
    {
        // With no current player nothing is pruned, so a SureDestory spawner cannot remove itself
        // then either.
        if (LPlayerStatus.GetCurrentPlayer() == null)
        {
            return;
        }
        List<GameObject> removeList = new List<GameObject>();
        foreach (GameObject createdObject in CreatedObjectList)
        {
            // Missiles already destroyed elsewhere are only dropped from the list.
            if (createdObject.ToString() == "null" || createdObject == null)
            {
                removeList.Add(createdObject);
            }
            else
            {
                // Missiles more than 30 units from the player are destroyed as well as dropped.
                if (Vector3.Distance(LPlayerStatus.GetCurrentPlayer().transform.position, createdObject.transform.position) > 30f)
                {
                    removeList.Add(createdObject);
                    DestroyObject(createdObject);
                }
            }
        }
        // Removal is done in a second pass because the list cannot be changed while it is being
        // enumerated.
        foreach (GameObject createdObject in removeList)
        {
            CreatedObjectList.Remove(createdObject);
        }
        
    }
}
