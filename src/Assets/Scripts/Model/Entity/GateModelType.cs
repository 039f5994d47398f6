namespace Assets.Scripts.Model.Entity
{
    /// <summary>
    /// Owner type of gate conditions and events (LObjectIndex.List...ByTypeAndOwnerID).
    /// </summary>
    public enum GateModelType
    {
        CharEnterFight,
        CharExitFight,
        DoorBeforOpen,
        DoorOpened,
        Drama,
        DramaItem,
        GateObj,
        GateObjDeath,
        GateObjExit,
        GateObjHpStep,
        Story,
        Task,
        TaskFailure,
        Tips
    }
}
