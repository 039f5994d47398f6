using UnityEngine;

/// <summary>
/// 用于存储进入游戏初始化时 默认的材质性息 以便退出游戏还原
/// </summary>
public class CharDefaultMaterialData
{
    #region

    /// <summary>
    /// 模型名称
    /// </summary>
    public string MeshObjName = string.Empty;

    /// <summary>
    /// 模型的材质列表
    /// </summary>
    public Material[] mts = new Material[0];

    #endregion
}
