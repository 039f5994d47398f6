using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// Sits on a character's landing trigger child ("LandingTrigger1"/"LandingTrigger2") and keeps
/// the parent CharCtr's landing state up to date from trigger contacts, like TouchWallTriggerCtr
/// does for walls. While disabled (for example while the character holds an edge) it reports
/// nothing.
/// </summary>
public class LandingTriggerCtr : MonoBehaviour
{
    private int m_LastLandingFrame = -1;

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
        // No ground contact for more than 2 frames means the character is in the air.
        if (Time.frameCount - m_LastLandingFrame > 2)
        {
            charCtr.GetCharStateParams().m_LandingTriggerState = false;
            charCtr.GetCharStateParams().m_LandingCharPart = false;
        }
    }

    void OnTriggerStay(Collider collider)
    {
        // Unity sends trigger messages to disabled scripts too, so the flag is checked here.
        if (!enabled || LGame.IsStop || collider.isTrigger)
        {
            return;
        }
        CharCtr charCtr = GetCharCtr();
        // The character's own body and its other trigger children are skipped.
        if (charCtr == null || collider.gameObject == charCtr.gameObject || collider.transform.parent == charCtr.transform)
        {
            return;
        }
        // Standing on another character's part counts as landing, unless the part is marked
        // IsNotTriggerLanding.
        bool isCharPart = false;
        CharPartCtr part = collider.GetComponent<CharPartCtr>();
        if (part != null)
        {
            if (part.CharPartEntity != null && part.CharPartEntity.IsNotTriggerLanding)
            {
                return;
            }
            isCharPart = true;
        }
        m_LastLandingFrame = Time.frameCount;
        charCtr.GetCharStateParams().m_LandingTriggerState = true;
        charCtr.GetCharStateParams().m_LandingCharPart = isCharPart;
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
