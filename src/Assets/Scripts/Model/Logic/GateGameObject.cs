/*
 * Mutable pair of an integer type code and a Unity GameObject, both taken from the constructor.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    public class GateGameObject
    {
        // Methods
        public GateGameObject(int type, GameObject obj)
        {
            Type = type;
            Obj = obj;
        }

        // Properties
        public int Type { get; set; }
        public GameObject Obj { get; set; }
    }
}
