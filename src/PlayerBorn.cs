using Assets.Scripts.Model.Entity;
using UnityEngine;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Logic;


public class PlayerBorn : MonoBehaviour
{
    /// <summary>
    /// Inspector value overrides this default.
    /// </summary>
    public string m_PlayerPrefab = "Default";

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {

        if (LGame.IsStop)
        {
            return;
        }

    }
}
