/*
 * Each frame, shows at most one of two tips, SkillLableTipsClose or SkillLableTipsOpen, according
 * to the toggle selected in the active tab. Update picks the first active child among children 0,
 * 1 and 2. It scans that tab's children for the first UIToggle that is on. It sets MoveNum from
 * that toggle's index and from the sprite name of child 2 or child 8 of the same tab. The display
 * step then switches the two tip objects to match MoveNum and enables the TweenAlpha on the one
 * that is shown. MoveNum is the only state carried between frames.
 */
using UnityEngine;

public class SkillLableTipsCtr : MonoBehaviour {
    /// <summary>
    /// 0 不移动  1 close  2 open
    /// </summary>
    private int MoveNum;
    /// <summary>
    /// Shown, with its TweenAlpha enabled, only while MoveNum is 1; hidden for 0 and 2.
    /// </summary>
    public GameObject SkillLableTipsClose;
    /// <summary>
    /// Shown, with its TweenAlpha enabled, only while MoveNum is 2; hidden for 0 and 1.
    /// </summary>
    public GameObject SkillLableTipsOpen;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    // Both the tab scan and the display step sit inside this check.
	    if (gameObject.activeInHierarchy==true)
        { 
            //表示技能图标界面显示
            if (gameObject.transform.GetChild(0).gameObject.activeInHierarchy)
            {
                // Tabs are tested in order 0, 1, 2, so only the first active one is read. The loop
                // stops at the first toggle that is on. If none is on, MoveNum is not assigned and
                // keeps its value from an earlier frame, starting at 0.
                for (int j = 0; j < gameObject.transform.GetChild(0).childCount; j++)
                {
                    GameObject toggleObj = gameObject.transform.GetChild(0).GetChild(j).gameObject;
                    // For example, toggle 7 on and child 8's sprite named GeneCommon gives MoveNum
                    // 2, while toggle 3 on and child 2's sprite with any other name gives 1.
                    if (toggleObj.GetComponent<UIToggle>().value == true)
                    {
                        // Toggles 0 to 5 are decided by child 2 of their tab, and toggles 6 to 11
                        // by child 8 of their tab. Any index from 12 up gives 0.
                        if (j >= 0 && j <= 5)
                        {
                            if(gameObject.transform.GetChild(0).GetChild(2).GetComponent<UISprite>().spriteName == "GeneCommon")
                            {
                                MoveNum = 2;
                                break;
                            }
                            // Reached for any other sprite name, including a null one.
                            MoveNum = 1;
                            break;
                        }
                        else if (j >= 6 && j <= 11)
                        {
                            if (gameObject.transform.GetChild(0).GetChild(8).GetComponent<UISprite>().spriteName == "GeneCommon")
                            {
                                MoveNum = 2;
                                break;
                            }
                            MoveNum = 1;
                            break;
                        }
                        else
                        {
                            // Index 12 or higher: neither tip is shown.
                            MoveNum = 0;
                            break;
                        }
                    }
                }
            }
            else if (gameObject.transform.GetChild(1).gameObject.activeInHierarchy)
            {
                // Same scan as the first tab, with sprites read from this tab.
                for (int j = 0; j < gameObject.transform.GetChild(1).childCount; j++)
                {
                    GameObject toggleObj = gameObject.transform.GetChild(1).GetChild(j).gameObject;
                    if (toggleObj.GetComponent<UIToggle>().value == true)
                    {
                        if (j >= 0 && j <= 5)
                        {
                            if (gameObject.transform.GetChild(1).GetChild(2).GetComponent<UISprite>().spriteName == "GeneCommon")
                            {
                                MoveNum = 2;
                                break;
                            }
                            MoveNum = 1;
                            break;
                        }
                        else if (j >= 6 && j <= 11)
                        {
                            if (gameObject.transform.GetChild(1).GetChild(8).GetComponent<UISprite>().spriteName == "GeneCommon")
                            {
                                MoveNum = 2;
                                break;
                            }
                            MoveNum = 1;
                            break;
                        }
                        else
                        {
                            MoveNum = 0;
                            break;
                        }
                    }
                }
            }
            else if (gameObject.transform.GetChild(2).gameObject.activeInHierarchy)
            {
                // Same scan again for the third tab, with sprites read from this tab.
                for (int j = 0; j < gameObject.transform.GetChild(2).childCount; j++)
                {
                    GameObject toggleObj = gameObject.transform.GetChild(2).GetChild(j).gameObject;
                    if (toggleObj.GetComponent<UIToggle>().value == true)
                    {
                        if (j >= 0 && j <= 5)
                        {
                            if (gameObject.transform.GetChild(2).GetChild(2).GetComponent<UISprite>().spriteName == "GeneCommon")
                            {
                                MoveNum = 2;
                                break;
                            }
                            MoveNum = 1;
                            break;
                        }
                        else if (j >= 6 && j <= 11)
                        {
                            if (gameObject.transform.GetChild(2).GetChild(8).GetComponent<UISprite>().spriteName == "GeneCommon")
                            {
                                MoveNum = 2;
                                break;
                            }
                            MoveNum = 1;
                            break;
                        }
                        else
                        {
                            MoveNum = 0;
                            break;
                        }
                    }
                }
            }
            else {
                // No tab is active, so both tips are hidden.
                MoveNum = 0;
            }

      if (MoveNum == 0)
      {
          SkillLableTipsOpen.SetActive(false);
          SkillLableTipsClose.SetActive(false);
      }
      else if (MoveNum == 1)
      {
          SkillLableTipsOpen.SetActive(false);
          SkillLableTipsClose.SetActive(true);
          // The tween is enabled each frame the state is 1 and is not disabled anywhere in this
          // class.
          SkillLableTipsClose.GetComponent<TweenAlpha>().enabled = true;
                   
      }
      else if (MoveNum == 2)
      {
          // Close is hidden before Open is shown, so after this step only Open is active.
          SkillLableTipsClose.SetActive(false);
          SkillLableTipsOpen.SetActive(true);
          SkillLableTipsOpen.GetComponent<TweenAlpha>().enabled = true;
      }
        }
	}
}
