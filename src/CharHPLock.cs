/*
 * Each frame resets CurHP and CurMP of the CharInstanceModel on the same GameObject to fixed
 * values, so the character stays at those amounts.
 */
using UnityEngine;
using Assets.Scripts.Model;

public class CharHPLock : MonoBehaviour
{
    private CharInstanceModel m_CharData;

    // Use this for initialization
    void Start()
    {
        try
        {
            m_CharData = transform.gameObject.GetComponent<CharInstanceModel>();
        }
        catch
        {
            Debug.Log("Can not lock HP when this gameobject has no CharInstanceModel");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens when the GameObject has no CharInstanceModel.
        if (m_CharData == null)
            return;

        m_CharData.RoleStatus.CurHP = 10000;
        m_CharData.RoleStatus.CurMP = 1000.0;
    }
}
