/*
 * Declares a player class whose constructor and status-adding method have empty bodies.
 */
using UnityEngine;
using System;
using Assets.Scripts.Model.Logic;

public class PlayerCtr
{
    public PlayerCtr()
    {
    }

    public static void AddStatusToChar(GameObject Launcher, GameObject Receiver, int StatusID, CharStatusType Type)
    {
    }
}
