/*
 * Places a pooled damage text over a world point and plays its tweens, then hands the object back
 * to the pool. Start projects m_Startpos through the gate camera to the screen, then into the
 * fight UI camera's space, adding m_Offset. It sets the position tween to rise 50 units over 0.3 s
 * after a 0.2 s delay. The end of the alpha tween calls OnTPFinished.
 */
using UnityEngine;

public class DamageTextCtr : MonoBehaviour
{
    public Transform m_FollowTarget;
    public bool m_IsFollow;
    public bool m_IgloreTimeScale;
    public Vector3 m_Startpos = Vector3.zero;
    public Vector3 m_Offset = Vector3.zero;
    private Vector3 staticpointpos = Vector3.zero;
    // Use this for initialization
    void Start()
	{
        Camera fightCamera = null;
        Camera gateCamera = null;
        // Any exception while finding either camera takes the catch path, which resets the tweens
        // and despawns just as OnTPFinished does.
        try
        {
            fightCamera = GameObject.Find("UI Root/Camera/CameraFight").GetComponent<Camera>();
            gateCamera = Assets.Scripts.Model.Logic.LWeather.GetGateCamera().GetComponent<Camera>();
		}
        catch
        {
            Debug.Log("Find Game Camera or UI Camera faild!");
            gameObject.GetComponent<TweenScale>().ResetToBeginning();
            gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            gameObject.GetComponent<TweenPosition>().ResetToBeginning();
            // Destroy(this) removes only this component, so the GameObject itself stays intact to
            // go back to the pool.
            GameObject.Destroy(this);
            ObjectPoolManager.Instance.DespawnObject(gameObject);
            return;
        }
        Vector3 screenVec = gateCamera.WorldToScreenPoint(m_Startpos);
        screenVec.z = 0;
        transform.position = fightCamera.ScreenToWorldPoint(screenVec) + m_Offset;
        TweenScale scale = gameObject.GetComponent<TweenScale>();
        TweenPosition pos = gameObject.GetComponent<TweenPosition>();
        TweenAlpha alpha = gameObject.GetComponent<TweenAlpha>();
        if (scale != null)
        {
            scale.PlayForward();
        }
        if (pos != null)
        {
            // Start sets transform.position first, so these local values begin at the projected
            // spot and climb in parent space.
            pos.from = gameObject.transform.localPosition;
            pos.to = gameObject.transform.localPosition + new Vector3(0, 50, 0);
            pos.duration = 0.3f;
            pos.ignoreTimeScale = true;
            pos.enabled = true;
            pos.delay = 0.2f;
            pos.PlayForward();
        }
        if (alpha != null)
        {
            alpha.PlayForward();
            // Cleanup hangs only on the alpha tween; without a TweenAlpha this component never
            // despawns the object.
            EventDelegate.Add(alpha.onFinished, OnTPFinished);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Resets all three tweens so the pooled object can replay them, then removes this component
    /// before despawning.
    /// </summary>
    public void OnTPFinished()
    {
        gameObject.GetComponent<TweenScale>().ResetToBeginning();
        gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        gameObject.GetComponent<TweenPosition>().ResetToBeginning();
        GameObject.Destroy(this);
        ObjectPoolManager.Instance.DespawnObject(gameObject);
    }
}
