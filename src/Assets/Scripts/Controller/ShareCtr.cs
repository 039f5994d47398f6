/*
 * Starts the serial-number check coroutine on the given MonoBehaviour, so the check runs under
 * that behaviour and writes its result into viewMode.
 */
using UnityEngine;
using Lemon.Security;
using Assets.Scripts.InstanceModel;
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
namespace Assets.Scripts.Controller
{
    public class ShareCtr
    {
        public static void BeginCheckCode(MonoBehaviour behaviour, SerialNumberInstanceModel viewMode, string code)
        {

            behaviour.StartCoroutine(LSerialNumber.BeginCheckCode(viewMode, code));

        }
    }
}
