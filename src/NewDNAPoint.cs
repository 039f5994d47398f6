/*
 * Each frame, keeps the skill icons of one active DNA container pinned to marker objects under
 * SkillYuan. Icon child n follows SkillYuan child n+1, so SkillYuan's child 0 is never used as a
 * marker. An icon that has exactly nine children, with the ninth named "NewSkillKuang", also has
 * that frame moved onto the marker's first child. Start caches two particle systems from the
 * effect object's first two children.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Model.Logic;

public class NewDNAPoint : MonoBehaviour
{
    public GameObject DNAobj;
    public GameObject SkillDNAOne;
    public GameObject SkillDNATwo;
    public GameObject SkillDNAThree;
    public GameObject SkillDNAFour;

    public GameObject DNABlue;
    public GameObject DNAYellow;
    public GameObject DNAGreen;
    public GameObject DNARed;

    public GameObject DNACamera;
    public GameObject nguiCamera;
    /// <summary>
    /// Scratch field reused for each icon during the loop.
    /// </summary>
    GameObject skillchild;
    GameObject dingweipoint;
    GameObject xian;
    GameObject neidian;
    public GameObject SkillYuan;
    public GameObject beijinEffectObj;
    ParticleSystem yuan;
    ParticleSystem yuanquan;
    // Use this for initialization
    void Start()
    {
        // Requires beijinEffectObj to have at least two children, or GetChild throws.
        yuan = beijinEffectObj.transform.GetChild(0).GetComponent<ParticleSystem>();
        yuanquan = beijinEffectObj.transform.GetChild(1).GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only the first active container in the order One, Two, Three is handled per frame; the
        // later ones are ignored while an earlier one is active.
        if (SkillDNAOne.activeInHierarchy)
        {
            for (int n = 0; n < SkillDNAOne.transform.childCount; n++)
            {
                skillchild = SkillDNAOne.transform.GetChild(n).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    // SkillYuan needs at least one more child than this container has, or GetChild
                    // throws for the last index.
                    GameObject tiao = SkillYuan.transform.GetChild(n + 1).gameObject;

                    skillchild.transform.position = tiao.transform.position;
                    // Both conditions must hold, so an icon with a different child count keeps its
                    // frame where it is.
                    if (skillchild.transform.childCount == 9 && skillchild.transform.GetChild(8).gameObject.name == "NewSkillKuang")
                    {
                        skillchild.transform.GetChild(8).gameObject.transform.position = tiao.transform.GetChild(0).gameObject.transform.position;
                    }
                }
            }
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            for (int n = 0; n < SkillDNATwo.transform.childCount; n++)
            {
                skillchild = SkillDNATwo.transform.GetChild(n).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    GameObject tiao = SkillYuan.transform.GetChild(n + 1).gameObject;
                    skillchild.transform.position = tiao.transform.position;
                    if (skillchild.transform.childCount == 9 && skillchild.transform.GetChild(8).gameObject.name == "NewSkillKuang")
                    {
                        skillchild.transform.GetChild(8).gameObject.transform.position = tiao.transform.GetChild(0).gameObject.transform.position;
                    }
                }
            }
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            for (int n = 0; n < SkillDNAThree.transform.childCount; n++)
            {
                skillchild = SkillDNAThree.transform.GetChild(n).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    GameObject tiao = SkillYuan.transform.GetChild(n + 1).gameObject;

                    skillchild.transform.position = tiao.transform.position;
                    if (skillchild.transform.childCount == 9 && skillchild.transform.GetChild(8).gameObject.name == "NewSkillKuang")
                    {
                        skillchild.transform.GetChild(8).gameObject.transform.position = tiao.transform.GetChild(0).gameObject.transform.position;
                    }
                }
            }
        }
    }
}
