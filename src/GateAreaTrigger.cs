/*
 * When a Player-tagged collider enters this trigger, switches the current gate to the one named by
 * this object's parent; nothing happens while the game is stopped.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;

/// <summary>
/// 玩家进入时触发关卡切换的区域
/// </summary>
public class GateAreaTrigger : MonoBehaviour
{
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

    private void OnTriggerEnter(Collider other)
    {
        if (LGame.IsStop)
        {
            return;
        }
        if (other.gameObject.tag == "Player")
        {
            // The trigger must sit under a parent whose name identifies the gate.
            LMapStatus.ChangeGate(gameObject.transform.parent.name);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (LGame.IsStop)
        {
            return;
        }
    }
}
