using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// Sits on a character's climb trigger children ("ClimbTrigger1" at the top, "ClimbTrigger2"
/// lower down) and fills the parent CharCtr's m_ClimbTriggerState[0] and [1] from ladder
/// contacts (layer 15), which CharCtr turns into climbing and climbing off the top. The top
/// trigger also records the object it touches, which edge holding snaps to.
/// </summary>
public class ClimbTriggerCtr : MonoBehaviour
{
    private const int LadderLayer = 15;

    private int m_LastLadderFrame = -1;

    void Update()
    {
        if (LGame.IsStop)
        {
            return;
        }
        CharCtr charCtr = GetCharCtr();
        if (charCtr == null)
        {
            return;
        }
        // No ladder contact for more than 2 frames clears this trigger's flag.
        if (Time.frameCount - m_LastLadderFrame > 2)
        {
            charCtr.GetCharStateParams().m_ClimbTriggerState[GetIndex()] = false;
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // Ladders may be triggers; other trigger volumes are not something to hold on to.
        if (LGame.IsStop || (collider.isTrigger && collider.gameObject.layer != LadderLayer))
        {
            return;
        }
        CharCtr charCtr = GetCharCtr();
        // The character's own body and its other trigger children are skipped.
        if (charCtr == null || collider.gameObject == charCtr.gameObject || collider.transform.parent == charCtr.transform)
        {
            return;
        }
        int index = GetIndex();
        if (index == 0)
        {
            charCtr.GetCharStateParams().m_ClimbTrigger1TouchObj = collider.gameObject;
        }
        if (collider.gameObject.layer == LadderLayer)
        {
            m_LastLadderFrame = Time.frameCount;
            charCtr.GetCharStateParams().m_ClimbTriggerState[index] = true;
            charCtr.CurrentLadder = collider.gameObject;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        CharCtr charCtr = GetCharCtr();
        if (charCtr == null)
        {
            return;
        }
        if (GetIndex() == 0 && charCtr.GetCharStateParams().m_ClimbTrigger1TouchObj == collider.gameObject)
        {
            charCtr.GetCharStateParams().m_ClimbTrigger1TouchObj = null;
        }
        if (collider.gameObject.layer == LadderLayer)
        {
            charCtr.GetCharStateParams().m_ClimbTriggerState[GetIndex()] = false;
            if (charCtr.CurrentLadder == collider.gameObject)
            {
                charCtr.CurrentLadder = null;
            }
        }
    }

    /// <summary>
    /// 0 for "ClimbTrigger1", 1 for any other climb trigger.
    /// </summary>
    private int GetIndex()
    {
        return gameObject.name == "ClimbTrigger1" ? 0 : 1;
    }

    private CharCtr GetCharCtr()
    {
        if (transform.parent == null)
        {
            return null;
        }
        return transform.parent.GetComponent<CharCtr>();
    }
}
