/*
 * Holds map display state for the current stage, and on start records the current gate name from
 * LMapStatus.
 */
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;
using UnityEngine;

public class MapBlackCtr : MonoBehaviour
{
    public GameObject Mapobj;//玩家的位置指示器
    IMStage stageIM;//关卡存储
    bool IsCreated;//地图是否被生成
    GameObject usesizbool;//获得地图画布、后用来计算格子长宽
    List<IMMapGrid> mapGridList;//获得所需显示数目的的格子
    Dictionary<int, GameObject> blackList = new Dictionary<int, GameObject>();
    string MapNameChick;//控制跳转
    float Scale = 10;
    bool UpdateOne = true;//判断MapUpdate

    // Use this for initialization
    void Start()
    {
        // Overwrites any marker assigned in the inspector with this component's own object.
        Mapobj = this.gameObject;
        MapNameChick = LMapStatus.CurrentGateName;
    }
    private void Update()
    {
    }
}
