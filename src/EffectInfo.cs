using UnityEngine;

/// <summary>
/// An effect a character carries (see CharCtr.AddEffect): the skill that made it, its delay, the
/// effect object and its effect type.
/// </summary>
public class EffectInfo
{
    public int skillID;

    public float delayTime;

    public GameObject effObj;

    public int effType;
}
