using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// A damageable part of a character (a boss's arm, a core), on a child collider. A hit on the
/// part takes the part's own life, and the owner takes the hit scaled by CurrentScale; a dead part
/// passes nothing on and fires its CharPartDeath events.
/// </summary>
public class CharPartCtr : MonoBehaviour
{
    private GameObject m_CharObj;

    private float m_Life;

    /// <summary>
    /// The character the part belongs to: the nearest parent with a CharCtr.
    /// </summary>
    public GameObject CharObj
    {
        get
        {
            if (m_CharObj == null)
            {
                Transform parent = transform.parent;
                while (parent != null && parent.GetComponent<CharCtr>() == null)
                {
                    parent = parent.parent;
                }
                if (parent != null)
                {
                    m_CharObj = parent.gameObject;
                }
            }
            return m_CharObj;
        }
    }

    /// <summary>
    /// The part's row: CharID is the owner's RoleID and PartBox this object's name. Null until
    /// Init finds it.
    /// </summary>
    public ECharPart CharPartEntity { get; private set; }

    /// <summary>
    /// Share of the part's damage passed on to the owner. Zero before Init and once the part is
    /// dead, so hit checks skip such parts.
    /// </summary>
    public float CurrentScale { get; private set; }

    public bool IsDead { get; private set; }

    /// <summary>
    /// Finds the part's row and restores full life and the table's damage scale; called after
    /// the owner's role data is set up, and again when a pooled character is spawned.
    /// </summary>
    public void Init()
    {
        StopAllCoroutines();
        IsDead = false;
        CurrentScale = 0f;
        m_Life = 0f;
        CharPartEntity = null;

        GameObject owner = CharObj;
        if (owner == null)
        {
            return;
        }
        CharInstanceModel model = owner.GetComponent<CharInstanceModel>();
        if (model == null || model.RoleStatus == null)
        {
            return;
        }
        int roleID = model.RoleStatus.RoleID;
        CharPartEntity = LBase.Query<ECharPart>(c => c.CharID == roleID && c.PartBox == gameObject.name).FirstOrDefault();
        if (CharPartEntity == null)
        {
            return;
        }
        m_Life = CharPartEntity.MaxLife;
        CurrentScale = CharPartEntity.DamageScale;
    }

    /// <summary>
    /// Adds change to the part's life (negative for damage), capped at MaxLife. A part whose
    /// MaxLife is zero or less has no life of its own and never dies.
    /// </summary>
    public void ChangeLife(int change)
    {
        if (IsDead || CharPartEntity == null || CharPartEntity.MaxLife <= 0)
        {
            return;
        }
        m_Life = Mathf.Min(m_Life + change, CharPartEntity.MaxLife);
        if (m_Life <= 0)
        {
            PartDead();
        }
    }

    /// <summary>
    /// Sets CurrentScale to scale once delay seconds have passed (at once when delay is zero or
    /// less). A dead part keeps zero.
    /// </summary>
    public void ChangePartDamageScale(float scale, float delay)
    {
        if (delay <= 0)
        {
            SetDamageScale(scale);
            return;
        }
        StartCoroutine(ChangeDamageScaleLater(scale, delay));
    }

    private IEnumerator ChangeDamageScaleLater(float scale, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetDamageScale(scale);
    }

    private void SetDamageScale(float scale)
    {
        if (IsDead)
        {
            return;
        }
        CurrentScale = scale;
    }

    /// <summary>
    /// Runs the CharPartDeath events owned by the part's ID when their conditions agree.
    /// </summary>
    private void PartDead()
    {
        m_Life = 0;
        IsDead = true;
        CurrentScale = 0f;

        List<EGameCondition> conditions = LObjectIndex.ListGameConditionByTypeAndOwnerID(ModelType.CharPartDeath, CharPartEntity.ID);
        if (!ConditionsManager.AllConditionsAgreedEx(conditions))
        {
            return;
        }
        List<EGameEvent> events = LObjectIndex.ListGameEventByTypeAndOwnerID(ModelType.CharPartDeath, CharPartEntity.ID);
        if (events.Count > 0)
        {
            EventManager.ExcuteAllEvent(events, CharObj);
        }
    }
}
