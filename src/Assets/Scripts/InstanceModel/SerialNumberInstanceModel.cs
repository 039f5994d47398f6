/*
 * Carries a serial-number check's state, starting at Loading, plus a message string, shared
 * between the check coroutine and its caller.
 */
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
using UnityEngine;
using Lemon;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;


namespace Assets.Scripts.InstanceModel
{
    public class SerialNumberInstanceModel
    {
        public string Message { get; set; }

        public SerialNumberCheckState CheckState = SerialNumberCheckState.Loading;
    }
}
