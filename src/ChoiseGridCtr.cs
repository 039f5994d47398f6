using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
//抽一抽里的技能list
public class ChoiseGridCtr : MonoBehaviour
{
    /// <summary>
    /// Neither method does anything here, so this list is only what is assigned in the inspector.
    /// </summary>
    public List<EMainInterface> EMainInterface;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
