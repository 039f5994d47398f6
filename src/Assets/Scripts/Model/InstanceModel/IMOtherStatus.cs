/*
 * Holds player-level state as plain data: custom input bindings as a list of KeyMapping entries,
 * whether the game and which DLCs have been passed, the role chosen at the gate, and the selected
 * control plan. InitInput rebuilds KeyCodeList with keyboard defaults, one KeyMapping per
 * InputCode. SetHandlePlan then edits those same mappings in place. It strips inputs flagged
 * IsHandle and appends the controller inputs of the chosen plan through Handle2 or Handle3. The
 * plan methods only add to mappings that already exist, so KeyCodeList must be filled before
 * SetHandlePlan runs. Any InputCode missing from the list gets no controller input, and an empty
 * list ends up holding only the JAndK mapping.
 */
using Assets.Scripts.Model.Logic;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Model.InstanceModel
{
    /// <summary>
    /// Serializable with public fields and settable properties, so every value below is plain data
    /// with no behaviour attached apart from the binding methods.
    /// </summary>
    [Serializable]
    public class IMOtherStatus
    {



        /// <summary>
        /// Starts both lists empty rather than null, so a newly constructed instance can be
        /// iterated or added to at once. KeyCodeList stays empty until InitInput or SetHandlePlan
        /// adds to it.
        /// </summary>
        public IMOtherStatus()
        {
            KeyCodeList = new List<KeyMapping>();
            PassDlcList = new List<string>();
        }
        /// <summary>
        /// 自定义按键
        /// </summary>
        public List<KeyMapping> KeyCodeList { get; set; } 


        /// <summary>
        /// 只要是否通关过游戏
        /// </summary>
        public bool IsPassGame;

        /// <summary>
        /// 通过门所选择的role
        /// </summary>
        public IMRole PassGateIMRole { get; set; }

 

        /// <summary>
        /// 操作方案
        /// </summary>
        public int HandlePlan;

        /// <summary>
        /// 当前已通关的Dlc
        /// </summary>
        public List<string> PassDlcList;

        /// <summary>
        /// 是否已经检查过首次设置按钮
        /// </summary>
        public bool isFirstSetting;


        /// <summary>
        /// 系统默认键
        /// </summary>
        public void InitInput()
        {
            // Replaces the whole list, discarding any custom bindings and any entries a previous
            // SetHandlePlan added. The plan's controller entries and the JAndK mapping exist again
            // only after SetHandlePlan is called once more.
            KeyCodeList=new List<KeyMapping>();
            List<InputItem> upItems = new List<InputItem>();
            // Each direction gets two keyboard keys: the letter key with the fourth argument true
            // and the arrow key with false. Keys are stored as KeyCode.ToString() names, e.g. "W"
            // and "UpArrow", not as KeyCode values.
            upItems.Add(new InputItem(InputType.Key, InputCode.Up, KeyCode.W.ToString(), true, false));
            upItems.Add(new InputItem(InputType.Key, InputCode.Up, KeyCode.UpArrow.ToString(),false,false));
            // Mappings are appended in a fixed order, which is also the order in which
            // SetHandlePlan later visits and extends them.
            KeyCodeList.Add(new KeyMapping(InputCode.Up,upItems));

            List<InputItem> downItems = new List<InputItem>();
            downItems.Add(new InputItem(InputType.Key, InputCode.Down, KeyCode.S.ToString(), true, false));
            downItems.Add(new InputItem(InputType.Key, InputCode.Down, KeyCode.DownArrow.ToString(), false, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Down, downItems));

            List<InputItem> leftItems = new List<InputItem>();
            leftItems.Add(new InputItem(InputType.Key, InputCode.Left, KeyCode.A.ToString(), true, false));
            leftItems.Add(new InputItem(InputType.Key, InputCode.Left, KeyCode.LeftArrow.ToString(), false, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Left, leftItems));

            List<InputItem> rightItems = new List<InputItem>();
            rightItems.Add(new InputItem(InputType.Key, InputCode.Right, KeyCode.D.ToString(), true, false));
            rightItems.Add(new InputItem(InputType.Key, InputCode.Right, KeyCode.RightArrow.ToString(), false, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Right, rightItems));

            // From here each dodge, attack, jump and skill code gets a single key, always with the
            // fourth argument true and the fifth false.
            List<InputItem> leftDodgeItems = new List<InputItem>();
            leftDodgeItems.Add(new InputItem(InputType.Key, InputCode.LeftDodge, KeyCode.Q.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.LeftDodge, leftDodgeItems));

            List<InputItem> rightDodgeItems = new List<InputItem>();
            rightDodgeItems.Add(new InputItem(InputType.Key, InputCode.RightDodge, KeyCode.E.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.RightDodge, rightDodgeItems));


            List<InputItem> attack1Items = new List<InputItem>();
            attack1Items.Add(new InputItem(InputType.Key, InputCode.Attack1, KeyCode.J.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Attack1,attack1Items));

            List<InputItem> attack2Items = new List<InputItem>();
            attack2Items.Add(new InputItem(InputType.Key, InputCode.Attack2, KeyCode.K.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Attack2,attack2Items));

            List<InputItem> shortcutUsedItems = new List<InputItem>();
            shortcutUsedItems.Add(new InputItem(InputType.Key, InputCode.ShortcutUsed,KeyCode.H.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.ShortcutUsed, shortcutUsedItems));

            List<InputItem> jumpItems = new List<InputItem>();
            jumpItems.Add(new InputItem(InputType.Key, InputCode.Jump, KeyCode.Space.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Jump, jumpItems));
     
            List<InputItem> skill1Items = new List<InputItem>();
            skill1Items.Add(new InputItem(InputType.Key, InputCode.Skill1, KeyCode.L.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Skill1, skill1Items));
    
            List<InputItem> skill2Items = new List<InputItem>();
            skill2Items.Add(new InputItem(InputType.Key, InputCode.Skill2, KeyCode.U.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Skill2, skill2Items));
          
            List<InputItem> skill3Items = new List<InputItem>();
            skill3Items.Add(new InputItem(InputType.Key, InputCode.Skill3, KeyCode.I.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Skill3, skill3Items));
      

            List<InputItem> skill4Items = new List<InputItem>();
            skill4Items.Add(new InputItem(InputType.Key, InputCode.Skill4, KeyCode.O.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.Skill4, skill4Items));
      

            // Escape is bound to both UIOpen and UICancel. The KeypadEnter and Return pair below
            // is used for both UIEnter and GameInteraction, so one key press can match two codes.
            List<InputItem> uiOpenItems = new List<InputItem>();
            uiOpenItems.Add(new InputItem(InputType.Key, InputCode.UIOpen, KeyCode.Escape.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.UIOpen, uiOpenItems));

            List<InputItem> uiEnterItems = new List<InputItem>();
            uiEnterItems.Add(new InputItem(InputType.Key, InputCode.UIEnter, KeyCode.KeypadEnter.ToString(), true, false));
            uiEnterItems.Add(new InputItem(InputType.Key, InputCode.UIEnter, KeyCode.Return.ToString(), false, false));
            KeyCodeList.Add(new KeyMapping(InputCode.UIEnter, uiEnterItems));

            List<InputItem> uiCancelItems = new List<InputItem>();
            uiCancelItems.Add(new InputItem(InputType.Key, InputCode.UICancel, KeyCode.Escape.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.UICancel, uiCancelItems));


            List<InputItem> gameInteractionItems = new List<InputItem>();
            gameInteractionItems.Add(new InputItem(InputType.Key, InputCode.GameInteraction, KeyCode.KeypadEnter.ToString(), true, false));
            gameInteractionItems.Add(new InputItem(InputType.Key, InputCode.GameInteraction, KeyCode.Return.ToString(),false,false));
            KeyCodeList.Add(new KeyMapping(InputCode.GameInteraction, gameInteractionItems));

            List<InputItem> miniMapItems = new List<InputItem>();
            miniMapItems.Add(new InputItem(InputType.Key, InputCode.MiniMap, KeyCode.Tab.ToString(), true, false));
            KeyCodeList.Add(new KeyMapping(InputCode.MiniMap, miniMapItems));


            // Dodge is the only default mapping that starts with a joystick button instead of a
            // keyboard key, and both of its flags are false. No JAndK mapping is created here;
            // SetHandlePlan appends that one.
            List<InputItem> dodgeItems = new List<InputItem>();
            dodgeItems.Add(new InputItem(InputType.Key, InputCode.Dodge, KeyCode.JoystickButton1.ToString(),false,false));
            KeyCodeList.Add(new KeyMapping(InputCode.Dodge, dodgeItems));
        }

        /// <summary>
        /// 设置不同操作方案
        /// </summary>
        public void SetHandlePlan(int handle)
        {
            // Stored before any list work, so HandlePlan records the requested number even for
            // values that add no controller inputs.
            HandlePlan = handle;
            // Each mapping is first stripped of its IsHandle inputs and then extended by the
            // selected plan. Inputs with IsHandle false, whatever their source, are kept.
            for (var i = 0; i < KeyCodeList.Count; i++)
            {
                var item = KeyCodeList[i];
                // ToList snapshots the matches before anything is removed. Removing from InputList
                // while the lazy Where query is still enumerating it would throw
                // InvalidOperationException.
                var removeList = item.InputList.Where(c => c.IsHandle).ToList();
                for (var j = 0; j < removeList.Count; j++)
                {
                    item.InputList.Remove(removeList[j]);
                }
        
                
                // Plan 1 uses Handle2 and plan 2 uses Handle3. Any other value, such as 0, leaves
                // each mapping with only its non-IsHandle inputs. Example: SetHandlePlan(2) on the
                // InitInput defaults gives LeftDodge an extra Axis4 entry, while SetHandlePlan(1)
                // adds nothing to LeftDodge because Handle2 has no case for it.
                if (handle==1)
                {
                    Handle2(item);
               
                }
                else if (handle == 2)
                {
                    Handle3(item);
                    
                }
            }


            // JAndK is handled after the loop, so no plan method ever sees it. The first JAndK
            // mapping found is dropped whole, and a fresh one is appended. Each call therefore
            // leaves it as the last entry of KeyCodeList, and each call adds exactly one, so
            // repeated calls do not accumulate copies.
            var keyMap=KeyCodeList.FirstOrDefault(c=>c.Code==InputCode.JAndK);
            if (keyMap != null)
            {
                KeyCodeList.Remove(keyMap);
            }
            List<InputItem> jAndKItems = new List<InputItem>();
            // The JAndK mapping holds just JoystickButton9 with both flags false, whichever plan
            // number was passed, 0 included.
            jAndKItems.Add(new InputItem(InputType.Key, InputCode.JAndK,KeyCode.JoystickButton9.ToString(),false,false));
            KeyCodeList.Add(new KeyMapping(InputCode.JAndK, jAndKItems));
        }
        /// <summary>
        /// Adds a controller layout to one mapping, chosen by its Code. Codes without a case
        /// (LeftDodge, RightDodge, JAndK) are left unchanged. Compared with Handle2, it puts
        /// Attack1 on JoystickButton5 and Attack2 on Axis3. The four skills go on buttons 2, 3, 0
        /// and 1, and ShortcutUsed and GameInteraction on buttons 2 and 3.
        /// </summary>
        private void Handle1(KeyMapping keyMapping)
        {
            switch (keyMapping.Code)
            {
                case InputCode.Up:
                    // Directions come in pairs that share one axis name and differ only in the
                    // last argument. AxisY is true for Up and false for Down, while Axis7 is the
                    // reverse. AxisX and Axis6 are both true for Left and false for Right. Handle2
                    // and Handle3 repeat these four cases exactly.
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Up, "AxisY", false, true));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Up, "Axis7", false,false));

                    break;
                case InputCode.Down:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Down, "AxisY", false,false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Down, "Axis7", false, true));

                    break;
                case InputCode.Left:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Left, "AxisX", false, true));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Left, "Axis6", false, true));

                    break;
                case InputCode.Right:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Right, "AxisX", false,false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Right, "Axis6", false, false));

                    break;
                case InputCode.Dodge:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Dodge, KeyCode.JoystickButton1.ToString(),false,false));

                    break;
                case InputCode.Attack1:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Attack1, KeyCode.JoystickButton5.ToString(),false,false));

                    break;
                case InputCode.Attack2:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Attack2, "Axis3", false, true));

                    break;
                case InputCode.Jump:
                    // Several codes share a button in this layout: JoystickButton0 serves Jump,
                    // Skill3 and UIEnter, and JoystickButton1 serves Dodge, Skill4 and UICancel.
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Jump, KeyCode.JoystickButton0.ToString(),false,false));

                    break;
                case InputCode.Skill1:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill1, KeyCode.JoystickButton2.ToString(),false,false));

                    break;
                case InputCode.Skill2:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill2, KeyCode.JoystickButton3.ToString(),false,false));

                    break;
                case InputCode.Skill3:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill3, KeyCode.JoystickButton0.ToString(),false,false));

                    break;
                case InputCode.Skill4:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill4, KeyCode.JoystickButton1.ToString(),false,false));

                    break;
                case InputCode.UIOpen:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UIOpen, KeyCode.JoystickButton7.ToString(),false,false));

                    break;
                case InputCode.UIEnter:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UIEnter, KeyCode.JoystickButton0.ToString(),false,false));

                    break;
                case InputCode.UICancel:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UICancel, KeyCode.JoystickButton1.ToString(),false,false));
                    break;
                case InputCode.ShortcutUsed:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.ShortcutUsed, KeyCode.JoystickButton2.ToString(),false,false));

                    break;
                case InputCode.GameInteraction:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.GameInteraction, KeyCode.JoystickButton3.ToString(),false,false));

                    break;
                case InputCode.MiniMap:
                    // MiniMap is the only controller entry in this method created with the fourth
                    // argument true. Its button and flags are identical in all three layouts.
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.MiniMap, KeyCode.JoystickButton6.ToString(), true, false));
                    break;
            }
        }
        /// <summary>
        /// Controller layout for plan 1. It keeps Handle1's direction axes, Dodge, Jump and UI
        /// buttons. The attacks move to JoystickButton2 and 3, and Skill2 and Skill4 use buttons 5
        /// and 4. Skill1 and Skill3 now share Axis3, and ShortcutUsed and GameInteraction share
        /// Axis5. LeftDodge, RightDodge and JAndK get nothing.
        /// </summary>
        private void Handle2(KeyMapping keyMapping)
        {
            switch (keyMapping.Code)
            {
                case InputCode.Up:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Up, "AxisY", false, true));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Up, "Axis7", false, false));

                    break;
                case InputCode.Down:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Down, "AxisY", false, false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Down, "Axis7", false, true));

                    break;
                case InputCode.Left:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Left, "AxisX", false, true));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Left, "Axis6", false, true));

                    break;
                case InputCode.Right:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Right, "AxisX", false, false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Right, "Axis6", false, false));

                    break;
                case InputCode.Dodge:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Dodge, KeyCode.JoystickButton1.ToString(), false, false));

                    break;
                case InputCode.Attack1:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Attack1, KeyCode.JoystickButton2.ToString(), false, false));
                    break;
                case InputCode.Attack2:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Attack2, KeyCode.JoystickButton3.ToString(), false, false));

                    break;
                case InputCode.Jump:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Jump, KeyCode.JoystickButton0.ToString(), false, false));

                    break;
                case InputCode.Skill1:
                    // Skill1 takes Axis3 with the last argument true and Skill3 the same axis with
                    // false. The pattern matches the direction pairs, and ShortcutUsed (false) and
                    // GameInteraction (true) split Axis5 the same way below.
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Skill1, "Axis3", false, true));

                    break;
                case InputCode.Skill2:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill2, KeyCode.JoystickButton5.ToString(), false, false));

                    break;
                case InputCode.Skill3:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Skill3, "Axis3", false,false));

                    break;
                case InputCode.Skill4:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill4, KeyCode.JoystickButton4.ToString(), false, false));

                    break;
                case InputCode.UIOpen:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UIOpen, KeyCode.JoystickButton7.ToString(), false, false));

                    break;
                case InputCode.UIEnter:
                    // UIEnter shares JoystickButton0 with Jump, and UICancel shares
                    // JoystickButton1 with Dodge, as in Handle1.
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UIEnter, KeyCode.JoystickButton0.ToString(), false, false));

                    break;
                case InputCode.UICancel:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UICancel, KeyCode.JoystickButton1.ToString(), false, false));
                    break;
                case InputCode.ShortcutUsed:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.ShortcutUsed, "Axis5", false, false));

                    break;
                case InputCode.GameInteraction:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.GameInteraction, "Axis5", false, true));

                    break;
                case InputCode.MiniMap:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.MiniMap, KeyCode.JoystickButton6.ToString(), true, false));
                    break;
            }
        }
        /// <summary>
        /// Controller layout for plan 2. It matches Handle2 for directions, attacks, jump, skills
        /// and UI buttons, but it has no Dodge case. It puts LeftDodge and RightDodge on the two
        /// settings of Axis4, gives ShortcutUsed both Axis5 entries, and moves GameInteraction to
        /// JoystickButton1.
        /// </summary>
        private void Handle3(KeyMapping keyMapping)
        {
            switch (keyMapping.Code)
            {
                case InputCode.Up:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Up, "AxisY", false, true));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Up, "Axis7", false, false));

                    break;
                case InputCode.Down:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Down, "AxisY", false, false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Down, "Axis7", false, true));

                    break;
                case InputCode.Left:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Left, "AxisX", false, true));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Left, "Axis6", false, true));

                    break;
                case InputCode.Right:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Right, "AxisX", false, false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Right, "Axis6", false, false));

                    break;
                case InputCode.RightDodge:
                    // RightDodge takes Axis4 with the last argument false and LeftDodge the same
                    // axis with true. These are the only controller entries any layout gives to
                    // the two dodge codes.
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.RightDodge, "Axis4", false, false));

                    break;
                case InputCode.LeftDodge:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.LeftDodge, "Axis4", false, true));

                    break;
                case InputCode.Attack1:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Attack1, KeyCode.JoystickButton2.ToString(), false, false));

                    break;
                case InputCode.Attack2:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Attack2, KeyCode.JoystickButton3.ToString(), false, false));

                    break;
                case InputCode.Jump:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Jump, KeyCode.JoystickButton0.ToString(), false, false));

                    break;
                case InputCode.Skill1:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Skill1, "Axis3", false, true));
                   
                    break;
                case InputCode.Skill2:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill2, KeyCode.JoystickButton5.ToString(), false, false));

                    break;
                case InputCode.Skill3:
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.Skill3, "Axis3", false, false));

                    break;
                case InputCode.Skill4:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.Skill4, KeyCode.JoystickButton4.ToString(), false, false));

                    break;
                case InputCode.UIOpen:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UIOpen, KeyCode.JoystickButton7.ToString(), false, false));

                    break;
                case InputCode.UIEnter:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UIEnter, KeyCode.JoystickButton0.ToString(), false, false));

                    break;
                case InputCode.UICancel:
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.UICancel, KeyCode.JoystickButton1.ToString(), false, false));
                    break;
                case InputCode.ShortcutUsed:
                    // ShortcutUsed receives Axis5 with both last-argument values. In this plan
                    // both Axis5 entries belong to one code, whereas Handle2 split them between
                    // ShortcutUsed and GameInteraction.
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.ShortcutUsed, "Axis5", false,false));
                    keyMapping.InputList.Add(new InputItem(InputType.Axis, InputCode.ShortcutUsed, "Axis5", false, true));

                    break;
                case InputCode.GameInteraction:
                    // GameInteraction shares JoystickButton1 with UICancel in this plan, so a
                    // single button press can match both codes.
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.GameInteraction, KeyCode.JoystickButton1.ToString(), false, false));

                    break;
                case InputCode.MiniMap:
                    // Same MiniMap entry as in the other two layouts, the only one here with the
                    // fourth argument true.
                    keyMapping.InputList.Add(new InputItem(InputType.Key, InputCode.MiniMap, KeyCode.JoystickButton6.ToString(), true, false));
                    break;

            }
        }
    }

}
