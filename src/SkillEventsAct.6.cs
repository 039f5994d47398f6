using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using DG.Tweening;

public partial class SkillEventsAct
{
}
