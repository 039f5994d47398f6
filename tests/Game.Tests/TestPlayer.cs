using Assets.Scripts;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.Logic;
using Lemon;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The player as a gate scene makes it: the gate's ResourcePool holds the "Lachesis" model and a PlayerBorn names
    /// it; then the game's own steps of loading the gate run: GateController.ReadData, the current gate's name as
    /// LoadDebugOrTeachData sets it, and LMapStatus.InitGate's CharPoolManager.LoadGateCharToPool and
    /// LMapStatus.LoadPlayer. The result is "Lachesis_Player" with its CharInstanceModel and IMRole.
    /// </summary>
    public static class TestPlayer
    {
        public static GateController Gate;

        public static GameObject Create()
        {
            SingletonBase<StatusManager>.Instance.ClearMemoryAllStatus();
            CharPoolManager.GateID = 0;
            LMapStatus.IsGameFirstOpened = true;
            CharPoolManager.PoolManagerObject = null;

            GameObject root = new GameObject("DepulateRoot");
            GameObject pool = new GameObject("ResourcePool");
            pool.transform.SetParent(root.transform);
            GameObject model = new GameObject("Lachesis");
            model.transform.SetParent(pool.transform);
            model.layer = (int)ModelLayer.Character;
            model.AddComponent<Animator>();
            model.AddComponent<Rigidbody>();
            model.AddComponent<CapsuleCollider>();
            GameObject landing = new GameObject("LandingTrigger1");
            landing.transform.SetParent(model.transform);
            landing.AddComponent<LandingTriggerCtr>();

            GameObject active = new GameObject("Depulate");
            active.transform.SetParent(root.transform);
            Gate = active.AddComponent<GateController>();
            Gate.enabled = false;
            TestScene.Call(Gate, "ReadData");
            LMapStatus.CurrentGateName = Gate.name;
            new GameObject("PlayerBorn").AddComponent<PlayerBorn>().m_PlayerPrefab = "Lachesis";

            CharPoolManager.LoadGateCharToPool(Gate);
            LMapStatus.LoadPlayer(Gate);
            return LPlayerStatus.GetCurrentPlayer();
        }
    }
}
