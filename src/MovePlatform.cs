/*
 * Component with no fields whose Start callback runs no code.
 */
using UnityEngine;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;

/// <summary>
/// 移动平台物体 必须是在RootObject下的第一级节点
/// </summary>
public class MovePlatform : MonoBehaviour
{
    #region method

    void Start()
    {

    }

    #endregion
}
