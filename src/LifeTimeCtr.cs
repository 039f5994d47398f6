/*
 * Counts m_LifeTime down each frame, except while LGame.IsStop is set, and removes the object once
 * it reaches zero. Objects whose name contains "_Caster" wait until -1, one extra second, before
 * removal.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Model.Logic;

public class LifeTimeCtr : MonoBehaviour {

    public float m_LifeTime;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (LGame.IsStop)
        {
            return;
        }

        m_LifeTime -= Time.deltaTime;
	    if(m_LifeTime <= 0)
        {
            if (this.name.Contains("_Caster"))
            {
                if (m_LifeTime <= -1)
                {
                    // An object with CharCtr is restored instead of destroyed: its children are
                    // reactivated, its collider enabled, "_Caster" removed from its name and its
                    // ReplisomeObj removed. It is then handed to CharPoolManager.DestroyChar.
                    if (this.gameObject.GetComponent<CharCtr>() != null)//本方替身
                    {
                        for (int i = 0; i < this.transform.childCount; i++)
                        {
                            this.transform.GetChild(i).gameObject.SetActive(true);
                        }
                        this.GetComponent<Collider>().enabled = true;
                        this.name = this.name.Replace("_Caster", string.Empty);
                        if (this.gameObject.GetComponent<ReplisomeObj>() != null)
                        {
                            Destroy(this.gameObject.GetComponent<ReplisomeObj>());
                        }
                        CharPoolManager.DestroyChar(this.gameObject);
                    }
                    else//敌方
                    {
                        Destroy(this.gameObject);
                    }
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
	}
}
