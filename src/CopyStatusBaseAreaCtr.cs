/*
 * Copies a set of statuses onto objects inside an area, remembering across calls which objects
 * were already handled and the highest multiplier seen for each status ID. Each CopyStatusToObj
 * call first keeps only the objects not handled yet, then merges the incoming IDs and multipliers
 * into the stored ones. Finally, for every new object, it adds each status, raises its multiplier,
 * or re-applies it.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CopyStatusBaseAreaCtr : MonoBehaviour
{
    private List<GameObject> CopyedObj = new List<GameObject>();            //已复制buff的对象，只有这个list中都已经包含，说明刷新buff要复制，否则都是在用原来buff赋值+停留时间
    private Dictionary<int, int> CopyedStatusID = new Dictionary<int, int>();  //已复制的BuffID
    private List<int> sIDs = new List<int>();                               //已经复制过的statusID列表
    private void Start()
    {

    }
    /// <summary>
    /// newStatusID must have a key for every ID in statusIDs; otherwise the lookup during the merge
    /// throws KeyNotFoundException.
    /// </summary>
    public void CopyStatusToObj(List<GameObject> areaObj, Dictionary<int, int> newStatusID, List<int> statusIDs, GameObject Launcher, int skillID)             //第二个参数为字典，第二个值为倍率
    {
        List<GameObject> CopyAreaObjList = new List<GameObject>();
        if (CopyedObj.Count == 0)
            CopyAreaObjList = areaObj;
        else
        {
            for (int i = 0; i < areaObj.Count; i++)
            {
                if (!CopyedObj.Contains(areaObj[i]))
                    CopyAreaObjList.Add(areaObj[i]);                //找到还没有复制过的物体，进行复制
            }
        }
        if (CopyedStatusID.Count == 0)
        {
            CopyedStatusID = newStatusID;
            sIDs = statusIDs;
        }
        else
        {
            for (int i = 0; i < statusIDs.Count; i++)
            {
                int ID = statusIDs[i];
                if (!CopyedStatusID.ContainsKey(ID))
                {
                    sIDs.Add(ID);
                    CopyedStatusID.Add(ID, newStatusID[ID]);
                }
                else
                {
                    // Keeps the larger multiplier: stored 2 with incoming 3 becomes 3, while
                    // stored 3 with incoming 2 stays 3.
                    if(CopyedStatusID[ID]<newStatusID[ID])
                        CopyedStatusID[ID] = newStatusID[ID];           //通常发生于变身的时候
                }
            }
        }
        for (int i = 0; i < CopyAreaObjList.Count; i++)
        {
            if (sIDs.Count > 0)
            {
                for (int j = 0; j < sIDs.Count; j++)
                {
                    CharStatusRes hasStatus = Status.GetStatus(CopyAreaObjList[i], sIDs[j]);
                    if (hasStatus == null)                      //还没有这个BUFF
                    {
                        Status.AddStatusToChar(Launcher, CopyAreaObjList[i], sIDs[j], skillID, 0);
                        hasStatus = Status.GetStatus(CopyAreaObjList[i], sIDs[j]);
                        // A freshly added status gets the stored multiplier written into
                        // m_AddBufferCount right away.
                        hasStatus.m_AddBufferCount = CopyedStatusID[sIDs[j]];       //更新倍率
                    }
                    else
                    {
                        // Example: an existing count of 1 with a stored 3 resets the remaining
                        // time to the model's LastTime and sets the count to 3. An equal or higher
                        // count is re-applied through AddStatusToChar instead.
                        if (hasStatus.m_AddBufferCount < CopyedStatusID[sIDs[j]])    //原来有BUFF，并且倍率低于要添加的
                        {
                            hasStatus.m_CurLastTime = hasStatus.GetModel().LastTime; //刷新时间
                            hasStatus.m_AddBufferCount = CopyedStatusID[sIDs[j]];
                        }
                        else
                        {
                            Status.AddStatusToChar(Launcher, CopyAreaObjList[i], sIDs[j], skillID, 0);   //倍率大于等于，则重新判定buff
                        }
                    }
                }
                // Objects are marked as handled only when there was at least one status ID, so
                // objects met while the list is empty are processed again on a later call.
                CopyedObj.Add(CopyAreaObjList[i]);
            }
        }
    }
}
