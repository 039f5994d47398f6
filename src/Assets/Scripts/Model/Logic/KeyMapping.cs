/*
 * Describes input bindings. A KeyMapping ties one InputCode to a list of InputItem entries, and
 * each InputItem records an input type, a code, a name, an inversion flag, whether it can be set,
 * a press type and a frame count. IsHandle is true only for exact, case-sensitive matches of
 * fifteen names: AxisX, AxisY, Axis3 to Axis7 and JoystickButton0 to JoystickButton7.
 */
using Lemon;
using System;
using System.Collections.Generic;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.InstanceModel;
using UnityEngine;


namespace Assets.Scripts.Model.Logic
{
    [Serializable]
    public class KeyMapping
    {
        public KeyMapping()
        {
        }

        public KeyMapping(InputCode code, List<InputItem> inputList)
        {
            Code = code;
            InputList = inputList;
        }

        public InputCode Code { get; set; }

        public List<InputItem> InputList { get; set; }
    }

    /// <summary>
    /// 单按键输入内容
    /// </summary>
    [Serializable]
    public class InputItem
    {
        public InputItem()
        {
        }

        /// <summary>
        /// Sets the press type to None. canSet and invert default to false when omitted.
        /// </summary>
        public InputItem(InputType type, InputCode code, string name, bool canSet = false, bool invert = false)
        {
            PressType = KeyPressType.None;
            
            Type = type;
            Code = code;
            CanSet = canSet;
            Name = name;
            Invert = invert;
        }

        public InputType Type { get; set; }

        public InputCode Code { get; set; }

        public string Name { get; set; }

        public bool Invert { get; set; }

        /// <summary>
        /// 摇杆方向类型
        /// </summary>
        public KeyPressType PressType { get; set; }

        /// <summary>
        /// Neither constructor sets it, so it starts at 0.
        /// </summary>
        public int FrameCount { get; set; }

        public bool CanSet { get; set; }

        /// <summary>
        /// 游戏手柄是否可替代键盘输入
        /// </summary>
        public bool IsHandle { get { if (Name == "AxisY" || Name == "AxisX" || Name == "Axis3" || Name == "Axis4" || Name == "Axis5"
             || Name == "Axis6" || Name == "Axis7" || Name == "JoystickButton0" || Name == "JoystickButton1" || Name == "JoystickButton2"
             || Name == "JoystickButton3" || Name == "JoystickButton4" || Name == "JoystickButton5" || Name == "JoystickButton6" || Name == "JoystickButton7") { return true; } return false; } }
    }
}
