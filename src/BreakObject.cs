/*
 * A one-shot breakable prop. The first ExplodeBreak call plays the "Broken" animation if there is
 * an Animator, plays the break sound, spawns drops worked out from DropModelName, and credits the
 * BreakKing achievement. Later calls return at once. Start puts the object on layer 13.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using System.Collections.Generic;

public class BreakObject : MonoBehaviour 
{
    public string BreakSound = string.Empty;
    public string DropModelName = string.Empty;

    bool HasBeenBreak = false;
    private string BreakAnimationName = "Broken";
    // Use this for initialization
    void Start () 
    {

        gameObject.layer = 13;
	}

    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

    }

    public void ExplodeBreak()
    {
        if (HasBeenBreak)
        {
            return;
        }

        if (!string.IsNullOrEmpty(BreakAnimationName) && GetComponent<Animator>() != null)
            GetComponent<Animator>().Play(BreakAnimationName, 0);
        if (!string.IsNullOrEmpty(BreakSound))
            Sound.PlaySoundEffect(BreakSound, transform.position,true,"SoundClips/Scene/",1.0f,0.0f,-1.0f);

        if (!string.IsNullOrEmpty(DropModelName))
        {
            Dictionary<int, int> dropProps = LPlayerStatus.OneModelDropProps(DropModelName);
            LPlayerStatus.CreatDropProps(gameObject, dropProps, true);
        }

        // Set after every effect above, and the guard at the top then makes further calls return
        // at once.
        HasBeenBreak = true;
        LAchievement.DoAchievement(AchievementType.BreakKing, 1);
    }
}
