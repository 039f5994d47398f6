using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// The char UI ctr.
/// </summary>
public class CharUICtr : MonoBehaviour
{
    /// <summary>
    /// The player object.
    /// </summary>
    public GameObject PlayerObject;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
