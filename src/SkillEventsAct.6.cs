using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using DG.Tweening;
using Assets.Scripts.CharacterModel.Char.Base_Action;

public partial class SkillEventsAct
{
}
