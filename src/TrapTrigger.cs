using UnityEngine;
using DG.Tweening;

public class TrapTrigger : MonoBehaviour {
    /// <summary>
    /// 该陷阱控制的对象。名称后添加索引准确定位单位
    /// 格式：[string+数值(索引)]
    /// </summary>
    public string[] m_TrapObjNames = new string[0];

    /// <summary>
    /// Inspector data only; nothing in this class reads it.
    /// </summary>
    public TrapEndCondition Condition;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Assets.Scripts.Model.Logic.LGame.IsStop)
        {
            return;
        }
	}
}
