/*
 * Plays a timed boss-introduction overlay. Update counts StartTime down with unscaled RealTime,
 * then reveals the first child once. After Chang fills in the boss name, Update grows the height
 * of the underline texture's uvRect each frame until the line is hidden. Separately, DestoryTimePZ
 * counts down and then enables the parent's TweenAlpha. EscChange shows the HUD pieces again and
 * destroys the parent.
 */
using UnityEngine;

public class ShowBossUI : MonoBehaviour {

    public float StartTime;


    public GameObject BossNameObj;
    private bool StartChange = false;
    private float uvHeight = 0;
    public string BossNameLable;
    private bool useone = false;

    public float DestoryTimePZ = 0.2f;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


        if(StartTime >= 0)
        {
            StartTime -= RealTime.deltaTime;
        }
        else
        {
            // The reveal waits until StartTime drops below zero, and useone limits the SetActive
            // call to a single frame.
            if(!useone)
            {
                useone = true;
                transform.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
        if(StartChange == true)
        {
            // Height grows 0.21 per frame, then 1.21 per frame once it passes 25. From zero that
            // is about 120 frames to reach 25 and roughly 145 more to reach 200, where the line is
            // hidden and growth stops.
            uvHeight += 0.21f;

            BossNameObj.transform.GetChild(0).gameObject.GetComponent<UITexture>().uvRect = new Rect(1, 1, 1, uvHeight);
            if(uvHeight >= 25)
            {
                uvHeight += 1;
            }
            if(uvHeight >= 200)
            {
                BossNameObj.transform.GetChild(0).gameObject.SetActive(false);
                StartChange = false;
            }
        }

        DestoryTimePZ -= RealTime.deltaTime;

        // With the default 0.2 this first fires after about 0.4 s of real time, and the TweenAlpha
        // is enabled again on every frame after that.
        if(DestoryTimePZ <= -0.2f)
        {
            transform.gameObject.transform.parent.GetComponent<TweenAlpha>().enabled = true;
        }

	}

    public void Chang()
    {
        BossNameObj.GetComponent<UILabel>().fontSize = 50;
        BossNameObj.GetComponent<UILabel>().text = BossNameLable;
        GameObject line = BossNameObj.transform.GetChild(0).gameObject;
        int Width = BossNameObj.GetComponent<UILabel>().width;
        line.GetComponent<UITexture>().width = Width;
        StartChange = true;
    }

    public void EscChange()
    {

        GameObject UiRoot = GameObject.Find("UI Root");
        if (UiRoot != null)
        {
            UiRoot.transform.GetChild(0).gameObject.SetActive(true);
            UiRoot.GetComponent<UIGlobCtr>().HideBoolRoot = false;

        }

        GameObject map = GameObject.Find("MiniMapWindow_Mini");
        if (map != null)
        {
            map.transform.GetChild(0).gameObject.SetActive(true);
            map.GetComponent<MiniMapCtr>().HideBoolMap = false;

        }
        
            GameObject palyerhp = GameObject.Find("BoosHPUI");
            if (palyerhp != null)
            {
                palyerhp.transform.GetChild(0).gameObject.SetActive(true);
            }

        // Destroying the parent also removes this object and its component along with it.
        Destroy(transform.gameObject.transform.parent.gameObject);

    }
}
