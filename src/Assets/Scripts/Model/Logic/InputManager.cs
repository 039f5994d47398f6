/*
 * Answers whether a logical game action is active this frame by checking each keyboard key, Unity
 * input button or analog axis bound to it. A static constructor runs once: it builds a lowercase
 * name-to-KeyCode table and copies the bindings from OtherStatusManager, so that data must be
 * loaded before the type is first used. HaveInput walks an action's bindings, tracks per-frame
 * edge state for axes and applies a modifier rule around Axis3. IsPress and IsAxis supply the raw
 * held state, and IsAxis resolves stick direction by dead zone and dominant axis.
 */
using System;
using System.Collections.Generic;
using Lemon;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Model.Logic;

namespace Assets.Scripts.Model.Logic
{
    public class InputManager
    {
        public static bool InTipsRange = false;
        public static int OutTipsRangeFrame = 0;
        /// <summary>
        /// Maps each logical action to its bindings, in the order HaveInput tries them. The lists
        /// are the same instances held by the loaded status data, so axis edge state written to
        /// items persists there.
        /// </summary>
        static Dictionary<InputCode, List<InputItem>> keyCodeList = new Dictionary<InputCode, List<InputItem>>();

        /// <summary>
        /// Lowercased KeyCode names to values, so key bindings match regardless of case.
        /// </summary>
        static Dictionary<string, KeyCode> keyCodeEnum = new Dictionary<string, KeyCode>();

        static InputManager()
        {
            Array keyCodes = Enum.GetValues(typeof(KeyCode));
            for (int i = 0; i < keyCodes.LongLength; i++)
            {
                object keyCode = keyCodes.GetValue(i);
                string name = keyCode.ToString().ToLower();
                // Some enum names occur more than once. This check keeps the first and stops Add
                // from throwing.
                if (!keyCodeEnum.ContainsKey(name))
                {
                    keyCodeEnum.Add(name, (KeyCode)((int)keyCode));
                }
            }

            IMOtherStatus imOtherStatus = OtherStatusManager.Instance.OtherStatus;
            foreach (var keyMapping in imOtherStatus.KeyCodeList)
            {
                // Add throws on a repeated InputCode, which fails the type initializer and every
                // later InputManager call.
                keyCodeList.Add(keyMapping.Code, keyMapping.InputList);
            }
        }

        /// <summary>
        /// Returns true at the first binding that counts for the requested press type. A binding
        /// vetoed by the Axis3 rule returns false at once, without trying the bindings after it.
        /// </summary>
        public static bool HaveInput(InputCode inputCode, KeyPressType pressType = KeyPressType.Press)
        {
            //传送阵
            if(LMapStatus.InGateChange)
            {
                return false;
            }
           
            if (!keyCodeList.ContainsKey(inputCode))
            {
                return false;
            }
            List<InputItem> codeList = keyCodeList[inputCode];
            for (int i= 0;i< codeList.Count;i++)
            {
                var item = codeList[i];
                bool isPress = false;
                if (item.Type == InputType.Key)
                {
                    // A name that is not a KeyCode name throws KeyNotFoundException from the
                    // lookup.
                    string keyName = item.Name.ToLower();
                    if (pressType == KeyPressType.Down)
                    {
                        isPress = Input.GetKeyDown(keyCodeEnum[keyName]);
                    }
                    else if (pressType == KeyPressType.Up)
                    {
                        isPress = Input.GetKeyUp(keyCodeEnum[keyName]);
                    }
                    else
                    {
                        isPress = Input.GetKey(keyCodeEnum[keyName]);
                    }
                }
                else if (item.Type == InputType.Button)
                {
                    if (pressType == KeyPressType.Down)
                    {
                        isPress = Input.GetButtonDown(item.Name);
                    }
                    else if (pressType == KeyPressType.Up)
                    {
                        isPress = Input.GetButtonUp(item.Name);
                    }
                    else
                    {
                        isPress = Input.GetButton(item.Name);
                    }
                }
                else if (item.Type == InputType.Axis)
                {
                    isPress = IsPress(item);
                    // Axes have no built-in down or up events, so state is stepped here. The frame
                    // guard keeps several queries in one frame from stepping it twice. Holding for
                    // three frames and then releasing gives Down, Press, Press, Up, then None.
                    if (Time.frameCount != item.FrameCount)
                    {
                        item.FrameCount = Time.frameCount;
                        if (isPress)
                        {
                            if (item.PressType == KeyPressType.None)
                            {
                                item.PressType = KeyPressType.Down;
                            }
                            else
                            {
                                item.PressType = KeyPressType.Press;
                            }
                        }
                        else if (item.PressType == KeyPressType.Press)
                        {
                            item.PressType = KeyPressType.Up;
                        }
                        else
                        {
                            item.PressType = KeyPressType.None;
                        }
                    }

                    // For KeyPressType.Press, the raw held value from IsPress is kept.
                    if (pressType == KeyPressType.Down)
                    {
                        isPress = item.PressType == KeyPressType.Down;
                    }
                    else if (pressType == KeyPressType.Up)
                    {
                        isPress = item.PressType == KeyPressType.Up;
                    }

                }
                if (isPress)
                {
                    // These four skill bindings count only while Axis3 reads active. A temporary
                    // item tests this through IsAxis's generic branch, and without Axis3 the query
                    // gives false.
                    if ((item.Code == InputCode.Skill1 && item.Name == "JoystickButton2") || (item.Code == InputCode.Skill2 && item.Name == "JoystickButton3") || (item.Code == InputCode.Skill3 && item.Name == "JoystickButton0") || (item.Code == InputCode.Skill4 && item.Name == "JoystickButton1"))
                    {
                        InputItem itemNew = new InputItem(InputType.Axis, InputCode.Skill1, "Axis3");
                        if (!IsAxis(itemNew))
                        {
                            return false;
                        }
                    }
                    // The reverse rule: Attack1 and Attack2 bound to anything but Axis3, and any
                    // Dodge or Jump binding, give false while Axis3 is active.
                    if ((item.Code == InputCode.Attack1 && item.Name != "Axis3") || (item.Code == InputCode.Attack2 && item.Name != "Axis3") || (item.Code == InputCode.Dodge) || (item.Code == InputCode.Jump))
                    {
                        InputItem itemNew = new InputItem(InputType.Axis, InputCode.Skill1, "Axis3");
                        if (IsAxis(itemNew))
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }
       
        /// <summary>
        /// Raw held state of one binding, with no edge tracking; HaveInput uses it for axes.
        /// </summary>
        static bool IsPress(InputItem item)
        {
            bool isPress = false;
            if (item.Type == InputType.Key)
            {
                isPress = Input.GetKey(keyCodeEnum[item.Name]);
            }
            else if (item.Type == InputType.Button)
            {
                isPress = Input.GetButton(item.Name);
            }
            else if (item.Type == InputType.Axis)
            {
                isPress = IsAxis(item);
            }
            return isPress;
        }

        /// <summary>
        /// AxisX/AxisY and Axis4/Axis5 are read as pairs. Nothing counts inside the dead zone, and
        /// only the axis with the larger magnitude counts, so a diagonal yields one direction.
        /// Invert selects the negative side.
        /// </summary>
        static bool IsAxis(InputItem item)
        {
            bool isPress = false;
            if (item.Name == "AxisY")
            {
                float axisX = Input.GetAxis("AxisX");
                float axisY = Input.GetAxis("AxisY");
                // Example: AxisX 0.5 and AxisY -0.6 lie outside the 0.2 dead zone and Y dominates,
                // so an inverted AxisY binding is true and any AxisX binding is false. Equal
                // magnitudes pass for both axes.
                if (Mathf.Abs(axisX) < 0.2f && Mathf.Abs(axisY) < 0.2f)
                {
                    isPress = false;
                }
                else if (Mathf.Abs(axisY) - Mathf.Abs(axisX) < 0)
                {
                    isPress = false;
                }
                else if (!item.Invert)
                {
                    isPress = axisY > 0;
                }
                else
                {
                    isPress = axisY < 0;
                }
            }
            else if (item.Name == "AxisX")
            {
                float axisX = Input.GetAxis("AxisX");
                float axisY = Input.GetAxis("AxisY");
                if (Mathf.Abs(axisX) < 0.2f && Mathf.Abs(axisY) < 0.2f)
                {
                    isPress = false;
                }
                else if (Mathf.Abs(axisX) - Mathf.Abs(axisY) < 0)
                {
                    isPress = false;
                }
                else if (!item.Invert)
                {
                    isPress = axisX > 0;
                }
                else
                {
                    isPress = axisX < 0;
                }
            }
            else if (item.Name == "Axis5")
            {
                float axis4 = Input.GetAxis("Axis4");
                float axis5 = Input.GetAxis("Axis5");
                // This pair uses a 0.5 dead zone, while the Axis4 branch uses 0.2. So Axis4 at 0.3
                // with Axis5 near zero passes for an Axis4 binding.
                if (Mathf.Abs(axis4) < 0.5f && Mathf.Abs(axis5) < 0.5f)
                {
                    isPress = false;
                }
                else if (Mathf.Abs(axis5) - Mathf.Abs(axis4) < 0)
                {
                    isPress = false;
                }
                else if (!item.Invert)
                {
                    isPress = axis5 > 0;
                }
                else
                {
                    isPress = axis5 < 0;
                }
            }
            else if (item.Name == "Axis4")
            {
                float axis4 = Input.GetAxis("Axis4");
                float axis5 = Input.GetAxis("Axis5");
                if (Mathf.Abs(axis4) < 0.2f && Mathf.Abs(axis5) < 0.2f)
                {
                    isPress = false;
                }
                else if (Mathf.Abs(axis4) - Mathf.Abs(axis5) < 0)
                {
                    isPress = false;
                }
                else if (!item.Invert)
                {
                    isPress = axis4 > 0;
                }
                else
                {
                    isPress = axis4 < 0;
                }
            }
            else
            {
                // Any other axis is read alone, with no dead zone: any positive reading counts, or
                // any negative one when inverted.
                if (!item.Invert)
                {
                    isPress = Input.GetAxis(item.Name) > 0;
                }
                else
                {
                    isPress = Input.GetAxis(item.Name) < 0;
                }
            }
            return isPress;
        }

    }
}
