using Assets.Scripts.Model.Entity;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

 /// <summary>
 /// 属性界面属性的变化
 /// </summary>
public class AttributeNumberUpdate : MonoBehaviour {

}
