/*
 * Keeps 2D skill widgets lined up over points of a 3D model. Each frame only the first active
 * group among SkillDNAOne to SkillDNAFour, checked in that order, is handled. Each active child of
 * that group is moved to where SkillYuan's matching child appears. That point is projected through
 * DNACamera to the screen and then back through nguiCamera into world space.
 */
using UnityEngine;

public class DNAPoint : MonoBehaviour
{
    public GameObject DNAobj;
    public GameObject SkillDNAOne;
    public GameObject SkillDNATwo;
    public GameObject SkillDNAThree;
    public GameObject SkillDNAFour;
    public GameObject SkillYuan;
    public GameObject DNACamera;
    public GameObject nguiCamera;
    /// <summary>
    /// Holds only the child being placed in the current loop pass; nothing carries over between
    /// frames.
    /// </summary>
    private GameObject skillchild;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //制作界面的矩形radius
        if (SkillDNAOne.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNAOne.transform.childCount; i++)
            {
                skillchild = SkillDNAOne.transform.GetChild(i).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    // Children are matched with an offset of one: group child 0 follows SkillYuan
                    // child 1, and child 2 follows child 3. SkillYuan therefore needs at least one
                    // more child than the group, or GetChild throws.
                    GameObject YuanPoint = SkillYuan.transform.GetChild(i + 1).gameObject;
                    Vector3 Point = DNACamera.GetComponent<Camera>().WorldToScreenPoint(YuanPoint.transform.position);
                    // Zeroing the depth discards the point's distance from DNACamera, so the
                    // result lies on nguiCamera's own plane at the same screen x and y.
                    Point.z = 0;
                    skillchild.transform.position = nguiCamera.GetComponent<Camera>().ScreenToWorldPoint(Point);
                }
            }
        }
        else if (SkillDNATwo.activeInHierarchy)
        {
            // Same placement as for SkillDNAOne. This group is reached only when SkillDNAOne is
            // inactive, and the later groups only when all earlier ones are inactive.
            for (int i = 0; i < SkillDNATwo.transform.childCount; i++)
            {
                skillchild = SkillDNATwo.transform.GetChild(i).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    GameObject YuanPoint = SkillYuan.transform.GetChild(i + 1).gameObject;
                    Vector3 Point = DNACamera.GetComponent<Camera>().WorldToScreenPoint(YuanPoint.transform.position);
                    Point.z = 0;
                    skillchild.transform.position = nguiCamera.GetComponent<Camera>().ScreenToWorldPoint(Point);
                }
            }
        }
        else if (SkillDNAThree.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNAThree.transform.childCount; i++)
            {
                skillchild = SkillDNAThree.transform.GetChild(i).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    GameObject YuanPoint = SkillYuan.transform.GetChild(i + 1).gameObject;
                    Vector3 Point = DNACamera.GetComponent<Camera>().WorldToScreenPoint(YuanPoint.transform.position);
                    Point.z = 0;
                    skillchild.transform.position = nguiCamera.GetComponent<Camera>().ScreenToWorldPoint(Point);
                }
            }
        }
        else if (SkillDNAFour.activeInHierarchy)
        {
            for (int i = 0; i < SkillDNAFour.transform.childCount; i++)
            {
                skillchild = SkillDNAFour.transform.GetChild(i).gameObject;
                if (skillchild.activeInHierarchy)
                {
                    GameObject YuanPoint = SkillYuan.transform.GetChild(i + 1).gameObject;
                    Vector3 Point = DNACamera.GetComponent<Camera>().WorldToScreenPoint(YuanPoint.transform.position);
                    Point.z = 0;
                    skillchild.transform.position = nguiCamera.GetComponent<Camera>().ScreenToWorldPoint(Point);
                }
            }
        }
    }
}
