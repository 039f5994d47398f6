/*
 * Shows a stack of pop-up item labels, one queued '#'-separated string at a time. LateUpdate waits
 * on a countdown and then passes the oldest queued string to InitChildObj, which builds one label
 * from a prefab under this object. When an ItemsLable_1 label is added, every label already in
 * NonPropList is tweened upward to make room. Each frame, any child whose TweenAlpha and
 * TweenPosition are both disabled is destroyed and dropped from NonPropList.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using System.Collections;
using System.Collections.Generic;

public class ItemsLableCtr : MonoBehaviour {

    /// <summary>
    /// Queue of strings for InitChildObj; only index 0 is consumed, so entries are shown oldest
    /// first.
    /// </summary>
    public ArrayList InitList = new ArrayList();

    /// <summary>
    /// Countdown in seconds before the next queued entry is shown: 2 before the first, then 0.5
    /// between later ones.
    /// </summary>
    public float InitWaitTime = 2.0f;

    UISoundCtr UISoundCtr;

    int count = 0;

    ArrayList removeList = new ArrayList();

    /// <summary>
    /// ItemsLable_1 labels still alive, in creation order; each new one pushes all of these upward.
    /// </summary>
    List<GameObject> NonPropList = new List<GameObject>() ;

	// Use this for initialization
	void Start () {
        UISoundCtr = gameObject.GetComponent<UISoundCtr>();
        if (UISoundCtr == null)
        {
            UISoundCtr= gameObject.AddComponent<UISoundCtr>();
        }
	}

    void LateUpdate ()
    {
        // Subtracts the fixed physics step each frame rather than the frame's own duration, and
        // the clamp to -1 keeps the value from running far below zero while the queue is empty.
        InitWaitTime -= Time.fixedDeltaTime;
        InitWaitTime = Mathf.Max(-1, InitWaitTime);
        if (InitWaitTime < 0 && InitList.Count > 0)
        {
            InitChildObj(InitList[0] as string);
            InitList.RemoveAt(0);
            InitWaitTime = 0.5f;
        }
        
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            // Every child must carry both a TweenAlpha and a TweenPosition; a child counts as
            // finished once both tweens have disabled themselves.
            if (gameObject.transform.GetChild(i).GetComponent<TweenAlpha>().enabled == false &&
                gameObject.transform.GetChild(i).GetComponent<TweenPosition>().enabled == false )
            {
                removeList.Add(gameObject.transform.GetChild(i).gameObject);
            }
        }

        // Finished children are removed from NonPropList before they are destroyed, so that later
        // shifts never touch them.
        for (int i = 0; i < removeList.Count; i++)
        {
            NonPropList.Remove(removeList[i] as GameObject);
            Destroy(removeList[i] as GameObject);
        }
        removeList.Clear();
    }


    //------------------------------------------------------------------
    /// <summary>
    /// 物品掉落与获取后弹出背景框整合
    /// </summary>
    /// <param name="PropString"></param>
    void InitChildObj(string PropString)
    {
       
        // Empty fields are kept, so each field stays at a fixed index: 0 is the text, 1 the
        // sprite, 2 the type or colour flag.
        string[] props = PropString.Split(new string[] { "#" }, System.StringSplitOptions.None);
        int prependPrefab = 0;
        GameObject itemsShow =null;
        GameObject go = null;
        // Only a string with exactly three fields whose third field is "1" gets the ItemsOtherShow
        // prefab; every other string, including those with four or more fields, gets ItemsLable_1.
        if (props.Length == 3)
        {
            if(props[2] == "1")
            {
                itemsShow = GameResource.Load("Prefabs/UI/ItemsOtherShow") as GameObject;
                go = GameObject.Instantiate(itemsShow);
                go.name = "ItemsOtherShow";
                go.transform.parent = gameObject.transform;
                go.transform.localScale = Vector3.one;

                count = gameObject.transform.childCount;
                

                // The child count includes the new label, so with 3 children y = 260 - 3*70 = 50.
                go.transform.localPosition = new Vector3(4110, 260 - count * 70, 0);
                prependPrefab = 1;
            }
            else
            {
                itemsShow = GameResource.Load("Prefabs/UI/ItemsLable_1") as GameObject;
                go = GameObject.Instantiate(itemsShow);
                go.transform.parent = gameObject.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(-580, -246, 0);
                // Each existing label slides from its current spot to x -580 and 53 units higher,
                // so a label at -246 ends at -193.
                for (int i = 0; i < NonPropList.Count; i++)
                {
                    GameObject obj = NonPropList[i].gameObject;
                    float CurrenPositionX = obj.transform.localPosition.x;
                    float CurrenPositionY = obj.transform.localPosition.y;
                    obj.GetComponent<TweenPosition>().from = new Vector3(CurrenPositionX, CurrenPositionY, 0);
                    obj.GetComponent<TweenPosition>().to = new Vector3(-580, CurrenPositionY + 53, 0);
                    obj.GetComponent<TweenPosition>().enabled = true;
                    obj.GetComponent<TweenPosition>().ResetToBeginning();
                }
                    go.name = "ItemsLable_1";
                NonPropList.Add(go);

            }
        }
        else
        {
            itemsShow = GameResource.Load("Prefabs/UI/ItemsLable_1") as GameObject;
            go = GameObject.Instantiate(itemsShow);
            go.transform.parent = gameObject.transform;
            go.transform.localScale = Vector3.one;
           
            go.transform.localPosition = new Vector3(-580, -246, 0);
            for (int i = 0; i < NonPropList.Count; i++)
            {
                GameObject obj = NonPropList[i].gameObject;
                float CurrenPositionX = obj.transform.localPosition.x;
                float CurrenPositionY = obj.transform.localPosition.y;
                obj.GetComponent<TweenPosition>().from = new Vector3(CurrenPositionX, CurrenPositionY , 0);
                obj.GetComponent<TweenPosition>().to = new Vector3(-580, CurrenPositionY + 53, 0);
                obj.GetComponent<TweenPosition>().enabled = true;
                obj.GetComponent<TweenPosition>().ResetToBeginning();
            }
            go.name = "ItemsLable_1";
            NonPropList.Add(go);
        }
        
        
        if (itemsShow == null)
        {
            Debug.Log("Don't find UI Prefab :ItemsLable_1");
            return;
        }

        
       
        string itemsText =props[0];
        string SpriteName = string.Empty;
        // With a single field the sprite name stays empty.
        if (props.Length > 1 && prependPrefab == 0)
        {
            SpriteName = props[1];
        }
        if (prependPrefab == 1)
        {
            // ItemsOtherShow only uses two sprites: "Prop_Book" when field 1 matches exactly,
            // "Prop_Other" otherwise.
            if (props[1] == "Prop_Book")
            {
                SpriteName = "Prop_Book";
            }
            else
            {
                SpriteName = "Prop_Other";
            }
            
        }

        // The prefab is expected to hold its UISprite on child 0 and its UILabel on child 2.
        go.transform.GetChild(2).GetComponent<UILabel>().fontSize = 18;
        go.transform.GetChild(2).GetComponent<UILabel>().width = 350;
        go.transform.GetChild(2).GetComponent<UILabel>().text = itemsText;
        go.transform.GetChild(0).GetComponent<UISprite>().spriteName = SpriteName;
         
        // Colour is set only when there are more than three fields: "0" gives white, "1" blue, "2"
        // orange; any other value keeps the prefab's colour.
        if (props.Length > 3)
        {
            string isColortext = props[2];

            if (isColortext == "0")
            {
                go.transform.GetChild(2).GetComponent<UILabel>().fontSize = 18;
                go.transform.GetChild(2).GetComponent<UILabel>().color = new Color(1.0f, 1.0f, 1.0f);
            }
            else if (isColortext == "1")
            {
                go.transform.GetChild(2).GetComponent<UILabel>().fontSize = 18;
                go.transform.GetChild(2).GetComponent<UILabel>().color = new Color(0.204f, 0.51f, 1.0f);
                
            }
            else if( isColortext == "2")
            {
                go.transform.GetChild(2).GetComponent<UILabel>().fontSize = 18;
                go.transform.GetChild(2).GetComponent<UILabel>().color = new Color(1.0f, 0.627f, 0.251f);
          
            }
        }  
    }
}
