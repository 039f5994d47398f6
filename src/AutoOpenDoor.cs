/*
 * Plain data holder linking a switch object and its name to a switch step and a door step.
 */
using UnityEngine;

public class AutoOpenDoor
{
    public GameObject SwitchObj
    {
        get;
        set;
    }
    public string SwitchName
    {
        get;
        set;
    }
    public int SwitchStep
    {
        get;
        set;
    }
    public int DoorStep
    {
        get;
        set;
    }
}
