using UnityEngine;

/// <summary>
/// 确保cursor可以锁定的组件
/// </summary>
public class MouseLock : MonoBehaviour
{
    #region 私有函数
    /// <summary>
    /// 焦点发生变化的时候调用
    /// </summary>
    /// <param name="status">焦点状态</param>
    private void OnApplicationFocus(bool status)
    {
        // Only regaining focus locks and hides the pointer again; losing focus leaves it
        // unchanged.
        if (status) //如果获得焦点 
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }
    #endregion
}
