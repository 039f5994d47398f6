/*
 * Once this object has been visible for more than 0.7 seconds, each frame it finds its first
 * active child group and updates the items in it. Star sprites are resized to pixel size, and each
 * item's move effect is shown only while that item's toggle is on. Time spent hidden resets the
 * timer and turns the effect off.
 */
using UnityEngine;

public class DNAEffectCtr : MonoBehaviour {

    public GameObject Father;

    public bool useeffect;
    public float time;
    public bool movetoggle = true;

    public bool moveback;

    float xnow;
    float xlast;
    GameObject lastobj;

    void Start()
    {
        time = 0;
        useeffect = false;
        movetoggle = true;
    }

	void Update () {
        //显示的时候开始计时
        if (gameObject.activeInHierarchy)
        {
            time += RealTime.deltaTime;
        }
        else
        {
            time = 0.0f;
            useeffect = false;
        }

        if (time > 0.7f) 
        {
            // Once set, the flag stays on until the object is hidden.
            useeffect = true;
        }

        if (useeffect)
        {
            //在可见的节点上弄 特效
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                // If no child is active, Father ends up as the last child checked.
                Father = gameObject.transform.GetChild(i).gameObject;
                if (Father.activeInHierarchy) 
                {
                    break;
                }
            }

            for (int i = 0; i < Father.transform.childCount; i++)
            {
                // Parts are found by fixed index: child 2 holds the star and child 5 the move
                // effect, so every item needs at least six children.
                GameObject nowobj = Father.transform.GetChild(i).gameObject;

                //Star大小的变化
                if (nowobj.transform.GetChild(2).transform.childCount != 0 && nowobj.GetComponent<UISprite>().alpha == 1.0f)
                {
                    nowobj.transform.GetChild(2).GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                }

                //移动的特效
                if (nowobj.GetComponent<UIToggle>().value)
                {
                    nowobj.transform.GetChild(5).gameObject.SetActive(true);
                }
                else
                {
                    nowobj.transform.GetChild(5).gameObject.SetActive(false);
                }
            }
        }

    }
}
