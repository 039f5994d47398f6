using UnityEngine;

/// <summary>
/// Per-target data used when choosing a combat target.
/// </summary>
public class TargetInfo
{
    /// <summary>
    /// 目标对象
    /// </summary>
    public GameObject TargetObj;
    /// <summary>
    /// 距离
    /// </summary>
    public float TargetDistance;
    /// <summary>
    /// 仇恨值
    /// </summary>
    public int HateRate;
    /// <summary>
    /// 目标对象名
    /// </summary>
    public string TargetName = string.Empty;
}
