using System;
using UnityEngine;

/// <summary>
/// Plays a one-shot animation object: once the animator's current state has run for its length,
/// calls OnCompleated and destroys the object.
/// </summary>
public class AutoAnimatorCtr : MonoBehaviour
{
    public Action OnCompleated;

    private float m_PlayTime = 0f;

    private bool m_IsCompleated = false;

    void Update()
    {
        if (m_IsCompleated)
        {
            return;
        }
        m_PlayTime += Time.deltaTime;
        Animator animator = GetComponentInChildren<Animator>();
        // An object without an animator has nothing to wait for.
        if (animator != null && m_PlayTime < animator.GetCurrentAnimatorStateInfo(0).length)
        {
            return;
        }
        m_IsCompleated = true;
        if (OnCompleated != null)
        {
            OnCompleated();
        }
        Destroy(gameObject);
    }
}
