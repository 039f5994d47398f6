/*
 * Controls a breakable scene item whose remaining hits are stored in LMapStatus under the
 * GameObject's name. Start restores that count and removes items that were already broken. Each
 * ExplodeBreak call spends one hit and saves the new count. It then either shakes the item and
 * plays a random hit sound, or, on the last hit, explodes its FracturedObject. Once the item is
 * broken, Update counts time and LateUpdate destroys the GameObject after 0.1 s; both do nothing
 * while LGame.IsStop is set.
 */
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using System;



#region Break Item Controller
public class BreakItemCtr : MonoBehaviour 
{
    // Save Attribute
    public int HP = 0;
    /// <summary>
    /// Passed to LMapStatus both when looking up and when saving the hit count.
    /// </summary>
    public bool SaveStatus = true;
    public string EffectName;

    // Break Attribute
    public float BreakPow = 20000;
    public float BreakRadius = 1.0f;
    public string HitSound = string.Empty;
    public string BreakSound = string.Empty;
    public float ShakeTime; // Total Time For Sake
    public float ShakeRange;// Sake range along right and left
    public float ShakeLostParam; // Along with time pass, decrease this value
    public bool IsShowInMiniMap = false;
    public bool IsIgnoreCharCollider = false;
    private bool m_HasBeenBreak = false;//Has Been Break
    /// <summary>
    /// Grows only after m_HasBeenBreak is set, and drives the destroy check in LateUpdate.
    /// </summary>
    private float TimeAfterBreak = 0.0f;


    // Sake Attribute
    private float CurShakeTime = 0.0f; //Cur count down time when shaking
    /// <summary>
    /// Multiplied by ShakeLostParam on every frame that applies an offset.
    /// </summary>
    private float CurShakeRange = 0.0f;// Cur shake range 
    private Vector3 ShakeDeltaPos = new Vector3();
    /// <summary>
    /// Rest position captured by SetShake. It is restored between offsets and when the shake ends.
    /// </summary>
    private Vector3 ShakePrePos = new Vector3();


    // Use this for initialization
    void Start () 
    {
        IMObjectBase IMObject;

        // A saved status overrides the HP set in the inspector. A saved value of 0 or less means
        // the item broke earlier, so it is removed at once.
        if(LMapStatus.IsHaveObjectStatus(gameObject.name, SaveStatus))
        {
            IMObject = LMapStatus.FindObjectStatus<IMObjectBase>(gameObject.name);
            HP = IMObject.Tag;
            if(IMObject.Tag <= 0)
            {
                DestroyObject(gameObject);
            }
        }
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        if (IsIgnoreCharCollider)
        {
            foreach (Collider c in colliders)
            {
                // The root's own collider keeps its layer; only colliders on child objects are
                // moved.
                if (c.gameObject == gameObject)
                    continue;
                c.gameObject.layer = 23;
            }
        }
        AutoCheck();
	}

    // Update is called once per frame
    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }

        if (m_HasBeenBreak)
        {
            TimeAfterBreak += Time.deltaTime;
        }

        // Bash Shake
        Shake();
    }

    void LateUpdate()
    {
        if (LGame.IsStop)
        {
            return;
        }

        // Destroy Old Buildings
        if (TimeAfterBreak > 0.1f)
        {
            // Runs once TimeAfterBreak passes 0.1 s after the final hit, with paused frames not
            // counted.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Alternates frames. One frame adds a random offset within ±CurShakeRange and shrinks the
    /// range; the next snaps back to ShakePrePos. With ShakeRange 0.2 and ShakeLostParam 0.5, the
    /// offsets are bounded by 0.2, then 0.1, then 0.05.
    /// </summary>
    void Shake()
    {
        CurShakeTime -= Time.deltaTime;

        if(CurShakeTime <= 0)
        {
            // When time runs out, the item returns to its rest position. This is skipped while
            // ShakePrePos is still zero, as it is before any SetShake.
            if (ShakePrePos != Vector3.zero)
                transform.position = ShakePrePos;
            return;
        }

        if(ShakeDeltaPos == Vector3.zero)
        {
            float x = UnityEngine.Random.Range(-CurShakeRange, CurShakeRange);
            float y = UnityEngine.Random.Range(-CurShakeRange, CurShakeRange);
            float z = UnityEngine.Random.Range(-CurShakeRange, CurShakeRange);

            ShakeDeltaPos = new Vector3(x, y, z);
            transform.position += ShakeDeltaPos;

            CurShakeRange *= ShakeLostParam;
            
        }
        else
        {
            transform.position = ShakePrePos;
            ShakeDeltaPos = Vector3.zero;
        }
    }

    public void SetShake()
    {
        // A call during an active shake is ignored, so repeated hits neither restart the timer nor
        // overwrite the rest position with a shifted one.
        if (CurShakeTime > 0.0f)
            return;

        CurShakeTime = ShakeTime;
        CurShakeRange = ShakeRange;
        ShakePrePos = transform.position;
        if (!string.IsNullOrEmpty(EffectName))
        {
            Effect.PlayEffectByBindObj(EffectName, gameObject);
        }
    }


    /// <summary>
    /// Explode Buildings Model's pieces around by unity engine.
    /// </summary>
    public void ExplodeBreak(Vector3 ExplodePosition)
    {
        // Check item has Attribute "FracturedObject"
        FracturedObject fracturedObject = gameObject.GetComponent<FracturedObject>();
        if (fracturedObject == null)
        {
            Debug.Log("Break Item Faild!");
            return;
        }

        // Save new Atribute
        HP--;
        // The new HP is saved before the break check, so a broken item is stored with 0 or less
        // and Start removes it on reload.
        IMObjectBase IMObject = new IMObjectBase();
        IMObject.Name = gameObject.name;
        IMObject.Tag = HP;
        LMapStatus.ChangeObjectStatus(IMObject, SaveStatus);

        // Judgment is break or not. 
        if (HP > 0)
        {
            SetShake();

            // HitSound is a '|'-separated list with any trailing '|' trimmed. "a|b|" gives a and
            // b, and one is picked at random because the int Range excludes its upper bound. An
            // empty entry plays nothing.
            string[] hitSounds = HitSound.TrimEnd('|').Split('|');
            int index = UnityEngine.Random.Range(0, hitSounds.Length);

            if(!string.IsNullOrEmpty(hitSounds[index]))
                Sound.PlaySoundEffect(hitSounds[index], transform.position, true, "SoundClips/Scene/", 1.0f, 0.0f, -1.0f);

        }
        else
        {
            LAchievement.DoAchievement(AchievementType.BreakKing, 1);

            // BreakExplode by unity engine
            fracturedObject.Explode(ExplodePosition, BreakPow, BreakRadius, true, true, true, true);
            if (!string.IsNullOrEmpty(BreakSound))
                Sound.PlaySoundEffect(BreakSound, transform.position, true, "SoundClips/Scene/", 1.0f, 0.0f, -1.0f);
            
            // Starts the timer in Update that ends in destruction in LateUpdate.
            m_HasBeenBreak = true;
        }
    }

    public void AutoCheck()
    {
    }
}
#endregion
