/*
 * Pairs a gate ID with a position; the constructor builds the Vector3 from three separate floats.
 */
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using UnityEngine;
using Lemon;

public class ReturnData
{
    public int GateID;
    public Vector3 Position;

    public ReturnData(int id, float x, float y, float z)
    {
        GateID = id;
        Position = new Vector3(x, y, z);
    }
}
