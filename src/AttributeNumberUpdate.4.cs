using Assets.Scripts.Model.Entity;
using Assets.Scripts.Runtime;
using UnityEngine.UI;
using UnityEngine;
using Lemon.Attribute;
using Lemon.Tools;
using DG.Tweening;

 /// <summary>
 /// 属性界面属性的变化
 /// </summary>
public class AttributeNumberUpdate : MonoBehaviour {

}
