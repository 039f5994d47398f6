using UnityEngine;

/// <summary>
/// A sound effect a character carries (see CharCtr.AddSoundEffect): the skill that made it, its
/// delay and the sound object.
/// </summary>
public class SoundInfo
{
    public int skillID;

    public float delayTime;

    public GameObject soundObj;
}
