using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;

//角色属性数值显示
public partial class AttributeNumberUpdate : MonoBehaviour
{
}
