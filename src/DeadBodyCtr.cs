/*
 * Keeps a dead body for a set time and then removes it. The timer pauses while LGame.IsStop is
 * set. Bodies that have skinned meshes are not destroyed: they get a shorter time, and CutoffCtr
 * takes over once it runs out.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;
public class DeadBodyCtr : MonoBehaviour
{
    private float m_LastLiftTime;
    public float m_LifeTime = 10f;
    public bool isCutoff;
    void Start()
    {
        SkinnedMeshRenderer[] skinnedMeshes = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        // If any child has a SkinnedMeshRenderer, the lifetime is forced to 5 seconds and the
        // cutoff path is chosen. Inactive children are not searched.
        if (skinnedMeshes.Length > 0)
        {
            m_LifeTime = 5;
            isCutoff = true;
        }
        m_LastLiftTime = m_LifeTime;
    }

    void Update()
    {
        if (LGame.IsStop)
            return;
        m_LastLiftTime -= Time.deltaTime;
        m_LastLiftTime = Mathf.Max(m_LastLiftTime, -1f);
        if (m_LastLiftTime <= 0)
        {
            if (isCutoff)
            {
                // Only this component is destroyed, so the body object stays in the scene and the
                // added CutoffCtr takes over from here.
                Destroy(this);
                gameObject.AddComponent<CutoffCtr>();
            }
            else
                Destroy(gameObject);
        }
    }
}
