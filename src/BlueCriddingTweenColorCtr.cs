/*
 * Darkens a sprite and shows three black overlay objects while CombatSkillsEffect is active, and
 * reverses both when it goes inactive. Update reacts only to changes in that state. The useone
 * flag is true in the light state and false in the dark one, so each tween restarts once per
 * transition rather than every frame.
 */
using UnityEngine;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using System.Linq;

public class BlueCriddingTweenColorCtr : MonoBehaviour
{
    public GameObject BlackWanggeSprite;

    public GameObject CombatSkillsEffect;

    public GameObject tx1;

    public GameObject tx2;

    public GameObject tx3;

    public GameObject tx4;

    public GameObject tx5;

    public GameObject tx6;

    public GameObject tx7;

    public GameObject tx8;

    public GameObject tx9;

    public GameObject black;

    public GameObject upblack;
    public GameObject downblack;

    private bool useone = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (CombatSkillsEffect.activeInHierarchy)
        {
            if (useone == true)
            {
                var UITween = BlackWanggeSprite.GetComponent<TweenColor>();
                // The TweenColor is added on first use and reused afterwards. Both branches set
                // the same values: white to black over 2 seconds, restarted from the beginning.
                if (UITween == null)
                {
                    UITween = BlackWanggeSprite.AddComponent<TweenColor>();
                    UITween.from = new Color(1, 1, 1);
                    UITween.to = new Color(0, 0, 0);
                    UITween.duration = 2;
                    UITween.ResetToBeginning();
                    UITween.enabled = true;
                }
                else
                {
                    UITween.from = new Color(1, 1, 1);
                    UITween.to = new Color(0, 0, 0);
                    UITween.duration = 2;
                    UITween.ResetToBeginning();
                    UITween.enabled = true;
                }
                useone = false;
                black.SetActive(true);
                upblack.SetActive(true);
                downblack.SetActive(true);
            }
        }
        else
        {
            if (useone == false)
            {
                // The component is read without adding it. This branch runs only after useone was
                // cleared above, which happens only after the TweenColor was found or added.
                var UITween = BlackWanggeSprite.GetComponent<TweenColor>();
                UITween.from = new Color(0, 0, 0);
                UITween.to = new Color(1, 1, 1);
                // The return fade to white takes 0.5 seconds, against 2 seconds for darkening.
                UITween.duration = 0.5f;
                UITween.ResetToBeginning();
                UITween.enabled = true;
                useone = true;
                black.SetActive(false);
                upblack.SetActive(false);
                downblack.SetActive(false);
            }
        }
    }
}
