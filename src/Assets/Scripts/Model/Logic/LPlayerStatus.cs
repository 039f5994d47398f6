/*
 * Keeps each character's saved record in the StatusManager's RoleStatusList matched to its scene
 * object, and builds its fighting numbers from configuration tables, equipment, statuses and map
 * difficulty. LoadStatus and InitRoleData attach an IMRole to a character's CharInstanceModel.
 * RecalculateRoleAttribute is run again after levelling, equipping and loading to rebuild
 * FightAttribute. Equipment changes go through ChangeEquipment, which returns the old item to the
 * bag, adds the new record, switches passive skills and swaps visible child meshes. Drop helpers
 * roll world and per-model loot tables and either spawn pickup objects or grant items directly.
 * All members are static; the shared state is the cached player object and a five-second damage
 * log.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Scripts.Model.DAL;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Lemon;
using UnityEngine;

namespace Assets.Scripts.Model.Logic
{
    /// <summary>
    /// Holds only static members, so no instance is created. Many methods that take no character
    /// act on the object and record named CurrentPlayer.
    /// </summary>
    public class LPlayerStatus
    {
        /// <summary>
        /// Damage entries stamped with Time.time. Only S5HurtCheck appends to and prunes this list,
        /// and as a static field it lasts for the whole session.
        /// </summary>
        private static List<PlayerTimeHurt> TimeHurtPool = new List<PlayerTimeHurt>();

        /// <summary>
        /// Used both to find the player GameObject and as the key of the player's record in
        /// RoleStatusList. The player's IMRole Name must therefore equal this string, ignoring
        /// case.
        /// </summary>
        public static string CurrentPlayer = "Lachesis_Player";

        /// <summary>
        /// 取得当前玩家
        /// </summary>
        /// <returns></returns>
        public static GameObject player;
        /// <summary>
        /// Looks the player up by name once and caches it. Unity's overloaded equality reports a
        /// destroyed object as null, so after the player is destroyed the next call searches the
        /// scene again. Returns null when no object has that name.
        /// </summary>
        public static GameObject GetCurrentPlayer()
        {
            if (player == null)
            {
                player = GameObject.Find(CurrentPlayer);
            }
            return player;
        }

        /// <summary>
        /// 取得当前玩家的基础状态
        /// </summary>
        /// <returns>当前玩家的基础状态</returns>
        public static IMRole GetCurrentPlayerStatus()
        {
            // Null when no record named CurrentPlayer exists.
            return FindPlayerStatus(CurrentPlayer);
        }


        /// <summary>
        /// 查询指定玩家
        /// </summary>
        /// <param name="name">角色物体名称 可以直接在场景中拖放的对象名称</param>
        public static bool IsHavePlayerStatus(string name)
        {
            //如果游戏存模式为阉割模式，则会返回空
            if (SingletonBase<StatusManager>.Instance.Enable == false)
            {
                return false;
            }
            // The name comparison ignores case, so "Hero" and "hero" find the same record.
            return SingletonBase<StatusManager>.Instance.GStatus.RoleStatusList.Any(c => c.Name.ToLower() == name.ToLower());
        }

        /// <summary>
        /// Unlike IsHavePlayerStatus, this does not check StatusManager.Enable. It scans the list
        /// case-insensitively twice: once to test for a match and once to fetch the first one.
        /// Returns null when no record has the name.
        /// </summary>
        public static IMRole FindPlayerStatus(string name)
        {
            if(name == null)
            {
                Debug.Log("aaaa");
            }
            if (SingletonBase<StatusManager>.Instance.GStatus.RoleStatusList.Any(c => c.Name.ToLower() == name.ToLower()) == false)
            {
                return null;
            }
            return SingletonBase<StatusManager>.Instance.GStatus.RoleStatusList.FirstOrDefault(c => c.Name.ToLower() == name.ToLower());
        }

        /// <summary>
        /// 修改玩家的位置
        /// </summary>
        /// <param name="name">角色名称</param>
        /// <param name="position">当前位置</param>
        /// <param name="isForword">是否向前 true为向前</param>
        public static void ChangePlayerPosition(string name, Vector3 position, bool isForword)
        {
            if (SingletonBase<StatusManager>.Instance.Enable == false)
            {
                return;
            }
            // The position is stored as three components plus facing, and LoadStatus later reads
            // them back to place the object. The record must already exist, because
            // FindPlayerStatus returns null for an unknown name.
            IMRole playerStatus = FindPlayerStatus(name);
            playerStatus.PositionX = position.x;
            playerStatus.PositionY = position.y;
            playerStatus.PositionZ = position.z;
            playerStatus.IsForword = isForword;
        }


        /// <summary>
        /// 加载生成角色
        /// </summary>
        public static void LoadStatus(GameObject player)
        {
            // The record key is the GameObject's name (Component.name), while the configuration
            // row comes from the controller's m_RoleName. Two scene objects of the same role
            // therefore get separate records.
            var charCtr = player.GetComponent<CharCtr>();
            string name = charCtr.name;
            IMRole playerStatus = null;
            ERole roleInfo = GetBaseInfo(charCtr.m_RoleName);
            //如果物体场景中不存在现实的角色
            if (IsHavePlayerStatus(name) == false)
            {
                // First visit: build a fresh record from configuration and register it, so later
                // scene loads take the other branch.
                playerStatus = CreateRoleStatus(player, name, charCtr.m_RoleName);
                //添加新的玩家记录
                SingletonBase<StatusManager>.Instance.GStatus.RoleStatusList.Add(playerStatus);

                // The player inherits gear from a passed gate only when a PassGateIMRole was
                // stored and inheritance is switched on. RoleStatus is set on the component before
                // InheritGamePassGate runs. In every other case the role's InitEquipment list is
                // applied.
                if (player.tag == "Player" && SingletonBase<OtherStatusManager>.Instance.OtherStatus.PassGateIMRole != null && LGame.InheritEquipment) {
                    player.GetComponent<CharInstanceModel>().RoleStatus = playerStatus;
                    LGameSetting.InheritGamePassGate(playerStatus, player.GetComponent<CharInstanceModel>());
                }

                else
                {


                    // 配置角色自带装备（暂时不可考人物凸显次的合理性）
                    EquipmentSlot emSlot = EquipmentSlot.EmphasisType1;
                    // InitEquipment is a '|'-separated list of prop IDs; empty pieces, such as one
                    // after a trailing '|', are skipped. emSlot moves accessory pieces through
                    // EmphasisType1, 2 and 3 and then stays on 3. A list with four accessories
                    // therefore targets slots 1, 2, 3 and 3.
                    if (!string.IsNullOrEmpty(roleInfo.InitEquipment))
                    {
                        foreach (string propsIDStr in roleInfo.InitEquipment.Split('|'))
                        {
                            if (string.IsNullOrEmpty(propsIDStr))
                            {
                                continue;
                            }
                            EProps eProps = LBase.Get<EProps>(int.Parse(propsIDStr));
                            // Each ID is granted once into the bag before the type check, so
                            // non-equipment entries still end up in the inventory.
                            LPlayerPropsStatus.GetProps(int.Parse(propsIDStr), 1);
                            if (eProps.Type != PropsType.Equipment)
                            {
                                continue;
                            }

                            EquipmentSlot slot = EquipmentSlot.None;
                            // Maps the item's part to its slot. Any part not listed leaves the
                            // slot as None.
                            switch (eProps.EquippedPart)
                            {
                                case EquipmentType.Body:
                                    slot = EquipmentSlot.Body;
                                    break;
                                case EquipmentType.Boots:
                                    slot = EquipmentSlot.Boots;
                                    break;
                                case EquipmentType.Weapon:
                                    slot = EquipmentSlot.Weapon;
                                    break;
                                case EquipmentType.Fashion:
                                    slot = EquipmentSlot.Fashion;
                                    break;
                                case EquipmentType.EmphasisType1:
                                    if (emSlot == EquipmentSlot.EmphasisType1)
                                    {
                                        slot = EquipmentSlot.EmphasisType1;
                                        emSlot = EquipmentSlot.EmphasisType2;
                                    }
                                    else if (emSlot == EquipmentSlot.EmphasisType2)
                                    {
                                        slot = EquipmentSlot.EmphasisType2;
                                        emSlot = EquipmentSlot.EmphasisType3;
                                    }
                                    else if (emSlot == EquipmentSlot.EmphasisType3)
                                    {
                                        slot = EquipmentSlot.EmphasisType3;
                                        emSlot = EquipmentSlot.EmphasisType3;
                                    }
                                    break;
                            }

                            // Only an empty slot is filled. Both the check and the bag lookup use
                            // GetCurrentPlayerStatus (the record named CurrentPlayer), which is
                            // not necessarily playerStatus. The item equipped is the first bag
                            // entry with that PropID.
                            bool isHasEquipment
                                = GetCurrentPlayerStatus().EquipmentList.Any(c => c.Slot == slot);
                            if (isHasEquipment == false)
                            {
                                IMRoleProps component =
                                    GetCurrentPlayerStatus().PropsList.FirstOrDefault(c => c.PropID == int.Parse(propsIDStr));
                                // UseProps receives the bag entry's own ID, not its PropID, plus
                                // the slot chosen above.
                                LPlayerPropsStatus.UseProps(component.ID, slot, false);
                            }

                        }
                    }
                }

                // A new character starts at full health using the LifeLimit present at this point,
                // before RecalculateRoleAttribute runs further down.
                playerStatus.CurHP = playerStatus.FightAttribute.LifeLimit;
            }
            //如果场景中存在数据
            else
            {
                // Returning visit: the saved record is reused instead of building a new one.
                playerStatus = FindPlayerStatus(name);

                //如果角色已经死亡那么不创建角色
                if (playerStatus.IsDead)
                {
                    // A saved character that is dead is removed from the scene. Nothing after this
                    // point runs, so no component is attached.
                    GameObject.DestroyObject(player);
                    return;
                }

                //更改玩家位置
                if (LMapStatus.IsInDlcLevel == false)
                {
                    // Outside DLC levels, the saved coordinates override where the object was
                    // placed in the scene.
                    player.transform.position = new Vector3((float)playerStatus.PositionX,
                                                            (float)playerStatus.PositionY,
                                                            (float)playerStatus.PositionZ);
                }
                charCtr.InitCharForword();
                //激活被动技能
                Status.ClearCharAllStatusAboutPassiveSkill(player);
                // The statuses cleared just above are rebuilt from the saved passive skill list,
                // so the object's statuses match the record.
                foreach (var passiveSkillID in playerStatus.PassiveSkillsList)
                {
                    Status.AddStatusForPassiveSkill(player, passiveSkillID);
                }
            }
            // Extra jumps allowed: 0 without the double-jump flag, otherwise 1.
            charCtr.m_ExtraJumpingLimit = playerStatus.CanTwiceJump == false ? 0 : 1;

            //将数据装配到物体组件
            CharInstanceModel charInstanceModel = player.GetComponent<CharInstanceModel>();
            // RoleStatus must be set before RecalculateRoleAttribute is called. That method reads
            // and clamps CurHP and CurMP through charInstanceModel.RoleStatus, not through its
            // first argument.
            if (charInstanceModel == null)
            {
                charInstanceModel = player.AddComponent<CharInstanceModel>();
            }
            charInstanceModel.RoleStatus = playerStatus;
            // In DLC levels, every non-equipment item that has a configuration row is removed from
            // the record's bag; items with no row are kept. Entries are collected first and
            // removed in a second loop because a List cannot be changed while foreach enumerates
            // it.
            if (LMapStatus.IsInDlcLevel)
            {
                List<IMRoleProps> removedProps = new List<IMRoleProps>();
                foreach (IMRoleProps roleProps in charInstanceModel.RoleStatus.PropsList)
                {
                    EProps props = LBase.Get<EProps>(roleProps.PropID);
                    if (props != null && props.Type != PropsType.Equipment)
                    {
                        removedProps.Add(roleProps);
                    }
                }
                foreach (IMRoleProps roleProps in removedProps)
                {
                    charInstanceModel.RoleStatus.PropsList.Remove(roleProps);
                }
            }

            // Rebuilds the fighting numbers from level, gear and statuses now that the bag and
            // RoleStatus are final. The skill controller then takes the record's cast list.
            charInstanceModel.RoleStatus.FightAttribute = RecalculateRoleAttribute(charInstanceModel.RoleStatus, charInstanceModel);
            player.GetComponent<CharSkillCtr>().SkillCastList = playerStatus.SkillCastList;
        }

        /// <summary>
        /// 角色生成
        /// </summary>
        public static void InitRoleData(GameObject charObj, int level = 1)
        {
            // Builds a standalone record that is never added to RoleStatusList. Nothing happens
            // when the role name has no configuration row.
            CharCtr charCtr = charObj.GetComponent<CharCtr>();
            string roleName = charCtr.m_RoleName;

            ERole roleInfo = GetBaseInfo(roleName);
            if (roleInfo == null)
            {
                return;
            }

            //将数据装配到物体组件
            CharInstanceModel charInstanceModel = charObj.GetComponent<CharInstanceModel>();
            if (charInstanceModel == null)
            {
                charInstanceModel = charObj.AddComponent<CharInstanceModel>();
            }
            // level picks the level row. For example, level 5 uses the row with Level 5, or the
            // first row when the table has none. The record is attached before the rebuild, which
            // clamps HP through the component.
            charInstanceModel.RoleStatus = CreateRoleStatus(charObj, charObj.name, roleName, level);
            charInstanceModel.RoleStatus.FightAttribute = RecalculateRoleAttribute(charInstanceModel.RoleStatus, charInstanceModel);
            // The position is taken from where the object already stands. HP is filled after the
            // rebuild so that it matches the final LifeLimit.
            charInstanceModel.RoleStatus.PositionX = charObj.transform.position.x;
            charInstanceModel.RoleStatus.PositionY = charObj.transform.position.y;
            charInstanceModel.RoleStatus.PositionZ = charObj.transform.position.z;
            charInstanceModel.RoleStatus.CurHP = charInstanceModel.RoleStatus.FightAttribute.LifeLimit;

            if (charCtr != null)
            {
                CharSkillCtr charSkillCtr = charObj.GetComponent<CharSkillCtr>();
                if (charSkillCtr == null)
                {
                    charSkillCtr = charObj.AddComponent<CharSkillCtr>();
                }
                // The skill controller is created when missing and gets a fresh cast list built
                // from configuration.
                charSkillCtr.SkillCastList = GetInitSkillCast(roleName);
            }
        }


        /// <summary>
        /// 改变玩家经验
        /// </summary>
        /// <returns>玩家是否升级如果为true则是升级了</returns>
        public static bool ChangeExp(string name, int exp, CharInstanceModel charInstanceModel)
        {
            // With an ExpAdd status, the gain is scaled by the status value. For example, 100 exp
            // with a value of 0.2 adds FloatToInt(20f) more, giving 120 when that converts to 20.
            IMRole playerStatus = FindPlayerStatus(name);
            if (charInstanceModel.IsHaveCurrentStatus(StatusFuncType.ExpAdd))
            {
                exp += SkillEventsAct.FloatToInt(
                    exp * (float)Status.TriggerStatusByReturnValue(StatusFuncType.ExpAdd, charInstanceModel.gameObject)
                    );
            }
            // The gain is added to the running total, then one level-up attempt is made.
            playerStatus.Experience += exp;
            return PlayerUpgrade(playerStatus, charInstanceModel);
        }

        /// <summary>
        /// Checks only the row for Level + 1 and compares it with the total Experience, which is
        /// never reduced here. Each row's Exp therefore acts as a cumulative threshold, and one
        /// call raises at most one level. Example: Level 3, Experience 950 and a row-4 Exp of 900
        /// gives Level 4; row 5 is not tried until the next call. Returns false for a null record,
        /// a missing role row or a missing next level.
        /// </summary>
        public static bool PlayerUpgrade(IMRole roleStatus, CharInstanceModel charInstanceModel)
        {
            if (roleStatus == null)
            {
                return false;
            }
            ERole roleConfig = GetBaseInfo(roleStatus.RoleID);
            if (roleConfig == null)
            {
                Debug.Log("can not find data of role id:" + roleStatus.RoleID);
                return false;
            }
            ERoleLevel levelConfig =
                roleConfig.LevelModelList.FirstOrDefault(c => c.Level == roleStatus.Level + 1);
            if (levelConfig == null)
            {
                return false;
            }

            //查看当前经验是否达到可以升级的经验了
            if (roleStatus.Experience < levelConfig.Exp)
            {
                return false;
            }

            // After the level changes, attributes are rebuilt and HP is refilled to the new
            // LifeLimit. Then one mastery point is given, a guide message is raised, level-up
            // statuses fire and the level achievement is reported.
            roleStatus.Level = levelConfig.Level;
            roleStatus.FightAttribute = RecalculateRoleAttribute(roleStatus, charInstanceModel);
            roleStatus.ChangeCurHP(roleStatus.FightAttribute.LifeLimit);

            LPlayerStatus.ChangeMastery(1);
            LGuide.Guide("FirstGetSkill",LOtherLanguageInfo.GetValue("FirstUpgrade"),1);
            Status.RoleStatusTrigger(charInstanceModel.gameObject, StatusFuncType.LevelUpTrigger, true);

            LAchievement.DoAchievement(AchievementType.UpgradeLevel, roleStatus.Level, 0, null);
            return true;
        }

        /// <summary>
        /// 更换装备
        /// </summary>
        /// <param name="rolePropsID">需要装备的道具ID</param>
        /// <param name="slot">装备插槽</param>
        public static void ChangeEquipment(string rolePropsID, EquipmentSlot slot)
        {
            // Always acts on the object and record named CurrentPlayer. rolePropsID is the bag
            // entry's own ID, not the configuration PropID.
            GameObject obj = GameObject.Find(CurrentPlayer);
            CharInstanceModel charInstanceModel = obj.GetComponent<CharInstanceModel>();

            IMRole playerStatus = FindPlayerStatus(CurrentPlayer);
            IMRoleProps imProps =
                playerStatus.PropsList.FirstOrDefault(c => c.ID == rolePropsID);
            IMRoleEquipment equipment = null;
            EProps prop = null;

            prop = LBase.Get<EProps>(imProps.PropID);
            // When a specific slot is given, the item must fit it. An EmphasisType1 part fits any
            // of the three accessory slots, and every other listed part fits only its matching
            // slot. A mismatch returns before anything changes. With the default slot no check is
            // made.
            if (slot != default(EquipmentSlot))
            {
                if (prop.EquippedPart == EquipmentType.EmphasisType1 && (slot != EquipmentSlot.EmphasisType1 && slot != EquipmentSlot.EmphasisType2 && slot != EquipmentSlot.EmphasisType3))
                {
                    return;
                }
                if (prop.EquippedPart == EquipmentType.Body && slot != EquipmentSlot.Body)
                {
                    return;
                }
                else if (prop.EquippedPart == EquipmentType.Boots && slot != EquipmentSlot.Boots)
                {
                    return;
                }
                else if (prop.EquippedPart == EquipmentType.Weapon && slot != EquipmentSlot.Weapon)
                {
                    return;
                }
                else if (prop.EquippedPart == EquipmentType.Fashion && slot != EquipmentSlot.Fashion)
                {
                    return;
                }
            }

            // Whatever is in the target slot is taken off, has its passive skills removed, and is
            // put back at the front of the bag.
            equipment =
                playerStatus.EquipmentList.FirstOrDefault(c => c.Slot == slot);

            //将装备卸载
            DemountEquipment(playerStatus, equipment);

            // HP is saved before the status update so it can be restored after the swap. A saved
            // value of 0 is not restored.
            int curHp = playerStatus.CurHP;
            Status.UpdateStatusTime(obj, charInstanceModel, false);

            // A non-equipment item stops here, after the slot has already been emptied.
            if (prop.Type != PropsType.Equipment)
            {
                return;
            }

            //如果这一个位置没有装备那么更换
            playerStatus.EquipmentList.Add(new IMRoleEquipment()
            {
                PropsID = imProps.PropID,
                PropsPassiveSkillIDs = prop.SkillIDs,
                Attribute = imProps.Attribute,
                Slot = slot,
                Type = prop.EquippedPart,
                Quality = imProps.quality,
                Level = imProps.Level,
                IntensifyMaterialLog = imProps.IntensifyMaterialLog,
            });
            //激活技能
            if (!string.IsNullOrEmpty(prop.SkillIDs))
            {
                // SkillIDs is a '|'-separated list of passive skill IDs. Each is added with the
                // equipment flag, and DemountEquipment later removes the same IDs.
                string[] ids = prop.SkillIDs.Split('|');
                foreach (string sid in ids)
                {
                    LPlayerStatus.AddPassiveSkills(int.Parse(sid), true);
                }
            }
            //装备模型
            MountEquipmentPosition(obj, obj.GetComponent<CharCtr>().m_RoleName.ToLower(),
                                   prop.EquippedPart, prop.EquipmentName, prop.FashionHairName);
            // The same mesh swap is made on the UI preview character. MountEquipmentPosition
            // ignores a null object.
            MountEquipmentPosition(NewUICtr.UIPlaye(), obj.GetComponent<CharCtr>().m_RoleName.ToLower(),
                                   prop.EquippedPart, prop.EquipmentName, prop.FashionHairName);

            // The saved HP is restored before the rebuild, which then clamps it to the new
            // LifeLimit. For example, a saved 300 with a new LifeLimit of 250 ends at 250.
            if (curHp > 0)
            {
                playerStatus.CurHP = curHp;
            }
            playerStatus.FightAttribute = RecalculateRoleAttribute(playerStatus, charInstanceModel);
            Status.UpdateStatusTime(obj, charInstanceModel, false);
        }


        /// <summary>
        /// 刷新玩家装备
        /// </summary>
        public static void RefreshPlayerFigure(GameObject player)
        {
            // The role name always comes from the current player, while the meshes are switched on
            // the object passed in. A copy of the character can therefore be dressed in the
            // player's gear.
            string roleName = GetCurrentPlayer().GetComponent<CharCtr>().m_RoleName.ToLower();

            List<IMRoleEquipment> equipmentList = GetCurrentPlayerStatus().EquipmentList;
            for (int i = 0; i < equipmentList.Count; i++)
            {
                EProps prop = LBase.Get<EProps>(equipmentList[i].PropsID);
                MountEquipmentPosition(player, roleName, prop.EquippedPart, prop.EquipmentName, prop.FashionHairName);
            }


        }

        public static void ReadBook(int propsID)
        {
            // Opens a book view for an item: instantiates the BookUI prefab, fills title and body,
            // hides the main menu UI and resets its selection. An empty Model falls back to the
            // sprite named "1". The GetChild index paths depend on the prefab's child order, so
            // reordering the prefab's children changes what they reach.
            EProps prop = LBase.Get<EProps>(propsID);
            // 创建书本
            GameObject bookObj = GameObject.Instantiate(GameResource.Load("Prefabs/UI/BookUI")) as GameObject;
            string spriteName = string.Empty;
            if (string.IsNullOrEmpty(prop.Model))
            {
                spriteName = "1";
            }
            else
            {
                spriteName = prop.Model;
            }
            bookObj.transform.GetChild(1).GetChild(0).GetChild(3).gameObject.GetComponent<UISprite>().spriteName = spriteName;
            bookObj.transform.localPosition = new Vector3(500000f, 0f, 0f);

            // The first child of "UI Root" is hidden, and the UIGlobCtr's ui object is set to its
            // common tab and also hidden. Player control is switched back on and the mini map is
            // closed.
            GameObject uiRootChild = GameObject.Find("UI Root").transform.GetChild(0).gameObject;
            GameObject ui = uiRootChild.transform.parent.GetComponent<UIGlobCtr>().ui;
            player = GetCurrentPlayer();
            player.GetComponent<PlayerController>().enabled = true;
            MiniMapCtr.Close();
            uiRootChild.SetActive(false);

            NewUICtr newUICtr = ui.GetComponent<NewUICtr>();
            newUICtr.Operation = NewUICtr.EnumOperation.Common;
            newUICtr.Select = "UIEqment";
            newUICtr.SelectID = 7;
            newUICtr.FatherID = "2";
            newUICtr.PlayUISoundClip("OpenCloseBook", 0f, "SoundClips/UISoundClips/");
            newUICtr.PropDiscardUI.SetActive(false);
            newUICtr.AttributeIntroduces.GetComponent<TweenPosition>().ResetToBeginning();
            newUICtr.AttributeIntroduces.GetComponent<TweenAlpha>().ResetToBeginning();
            for (int i = 0; i < newUICtr.ChoiseOneGrid.transform.childCount; i++)
            {
                newUICtr.ChoiseOneGrid.transform.GetChild(i).GetComponent<UIToggle>().value = false;
            }
            newUICtr.ChoiseOneGrid.transform.GetChild(0).GetComponent<UIToggle>().value = true;
            ui.SetActive(false);

            bookObj.name = "Book";
            GameObject titleObj = bookObj.transform.GetChild(1).GetChild(0).GetChild(0).gameObject;
            GameObject contentObj = bookObj.transform.GetChild(1).GetChild(0).GetChild(1).GetChild(0).gameObject;
            titleObj.GetComponent<UILabel>().fontSize = 26;
            titleObj.GetComponent<UILabel>().text = prop.Name;

            //替换描述中的随机数字
            string description = prop.Description;
            // Placeholders look like {id;n}: keyRegex captures the text between braces, and
            // braceRegex matches the whole brace group. Each pass replaces only the first
            // remaining brace group, so placeholders are filled in order. Example: "Deals {12;2}
            // damage" with a lock for 12 whose Num2 is 35 becomes "Deals [ffae00]35[-] damage" in
            // NGUI colour markup.
            Regex keyRegex = new Regex("(?i)(?<={)[^{]*(?=})");
            Regex braceRegex = new Regex("\\{[^{]+\\}");
            string content = description;
            foreach (Match match in keyRegex.Matches(description))
            {
                // id picks an IMRandomLock by EntityID, and n (1 to 4) picks one of its numbers.
                // Without a lock, or with n outside 1–4, the value is empty. A placeholder without
                // ';' has no keyParts[1], and non-numeric parts make int.Parse throw.
                string[] keyParts = match.Value.Split(new string[] { ";" }, StringSplitOptions.None);
                int id = int.Parse(keyParts[0]);
                int numIndex = int.Parse(keyParts[1]);
                IMRandomLock randomLock = SingletonBase<StatusManager>.Instance.GStatus.RandomLockList.FirstOrDefault(c => c.EntityID == id);
                string value = string.Empty;
                if (randomLock != null)
                {
                    if (numIndex == 1)
                    {
                        value = randomLock.Num1.ToString();
                    }
                    else if (numIndex == 2)
                    {
                        value = randomLock.Num2.ToString();
                    }
                    else if (numIndex == 3)
                    {
                        value = randomLock.Num3.ToString();
                    }
                    else if (numIndex == 4)
                    {
                        value = randomLock.Num4.ToString();
                    }
                }
                content = braceRegex.Replace(content, match.Result("[ffae00]" + value + "[-]"), 1);
            }
            contentObj.GetComponent<UILabel>().fontSize = 24;
            // '@' in the description marks a line break.
            contentObj.GetComponent<UILabel>().text = content.Replace('@', '\n');
            bookObj.GetComponent<BookUICtr>().bookID = propsID;
        }

        /// <summary>
        /// 装备模型
        /// </summary>
        /// <param name="obj">要装备的模型GameObject</param>
        /// <param name="charname">角色名</param>
        /// <param name="equipmentPosition">装备的位置 头部/胸部/武器</param>
        /// <param name="name">装备的名称 如果装备胸部可不传入</param>
        private static void MountEquipmentPosition(
            GameObject obj, string charname,
            EquipmentType equipmentPosition,
            string name, string hair = null)
        {
            // Shows one variant among the object's child meshes. Names follow
            // "<charname>_<part>_<name>" in lower case. For role "hero", Weapon and "Sword", every
            // child whose lower-case name starts with "hero_weapon_" is hidden except
            // "hero_weapon_sword". Inactive children are included. Body parts return unchanged,
            // and a weapon with no name uses "GP01".
            if (obj == null)
            {
                return;
            }
            if (equipmentPosition == EquipmentType.Body)
            {
                return;
            }
            //如果是武器，但是没有传入名称那么就用当前的默认武器
            if (equipmentPosition == EquipmentType.Weapon && string.IsNullOrEmpty(name))
            {
                name = "GP01";
            }

            // The part text comes from the enum's ToString, so renaming an EquipmentType member
            // changes which children match.
            string meshName = charname + "_" + equipmentPosition.ToString().ToLower();
            string resName = meshName + "_" + name;
            resName = resName.ToLower();

            //便利组件包含的所有物体，然后进行装备
            foreach (Transform childTransform in obj.GetComponentsInChildren<Transform>(true))
            {
                GameObject childObj = childTransform.gameObject;
                if (childObj.name.ToLower().StartsWith(meshName + "_"))
                {
                    if (childObj.name.ToLower() == resName)
                    {
                        childObj.SetActive(true);
                    }
                    else
                    {
                        childObj.SetActive(false);
                    }
                }
            }
            //发型装载
            if (equipmentPosition == EquipmentType.Fashion && !string.IsNullOrEmpty(hair))
            {
                // A fashion item may also carry a hairstyle. The same rule (show one, hide the
                // rest) runs over children prefixed "<charname>_hair_".
                string hairMeshName = charname + "_hair";
                string hairResName = hairMeshName + "_" + hair;
                hairResName = hairResName.ToLower();
                foreach (Transform childTransform in obj.GetComponentsInChildren<Transform>(true))
                {
                    GameObject childObj = childTransform.gameObject;
                    if (childObj.name.ToLower().StartsWith(hairMeshName + "_"))
                    {
                        if (childObj.name.ToLower() == hairResName)
                        {
                            childObj.SetActive(true);
                        }
                        else
                        {
                            childObj.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 卸下装备
        /// </summary>
        /// <param name="playerStatus">当前角色的状态</param>
        /// <param name="roleEquipment">要卸下的装备</param>
        private static void DemountEquipment(IMRole playerStatus, IMRoleEquipment roleEquipment)
        {
            // Does nothing for a null entry, as when the slot was empty.
            if (roleEquipment == null)
            {
                return;
            }
            // Removes the equipped entry and drops the passive skills it granted. It then
            // recreates a bag entry that keeps quality, level, attributes and upgrade log.
            playerStatus.EquipmentList.Remove(roleEquipment);

            //取消装备的技能
            if (!string.IsNullOrEmpty(roleEquipment.PropsPassiveSkillIDs))
            {
                string[] ids = roleEquipment.PropsPassiveSkillIDs.Split('|');
                foreach (string sid in ids)
                {
                    LPlayerStatus.RemovePassiveSkills(int.Parse(sid), true);
                }
            }

            //吧卸载下的装备存入包里
            EProps prop = LBase.Get<EProps>(roleEquipment.PropsID);
            // The bag entry goes into the CurrentPlayer record even when playerStatus is a
            // different record. It is inserted at index 0 so it is listed first, with IsNew false
            // and GetTime set to now.
            IMRole currentPlayerStatus = FindPlayerStatus(CurrentPlayer);
            IMRoleProps imProps =
                new IMRoleProps();
            imProps.PropID = roleEquipment.PropsID;
            imProps.IsNew = false;
            imProps.Num = 1;
            imProps.GetTime = DateTime.Now;
            imProps.quality = roleEquipment.Quality;
            imProps.Level = roleEquipment.Level;
            imProps.Attribute = roleEquipment.Attribute;
            imProps.IntensifyMaterialLog = roleEquipment.IntensifyMaterialLog;
            currentPlayerStatus.PropsList.Insert(0, imProps);

        }

        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="name">角色的游戏物体名称</param>
        /// <param name="roleName">角色模型名称</param>
        /// <returns>角色状态</returns>
        public static IMRole CreateRoleStatus(GameObject charObj, string name, string roleName, int level = 1)
        {

            // Builds a new IMRole without registering it anywhere. Identity fields and the cast
            // list come from the ERole row. FightAttribute starts as a conversion of the row's
            // FightAttribute and is then overwritten with the level row's combat values. CurMP
            // starts at the role's EnergyLimit.
            IMRole roleStatus = new IMRole()
            {
                Name = name,
            };

            ERole roleInfo = GetBaseInfo(roleName);


            roleStatus.RoleID = roleInfo.ID;
            roleStatus.Species = roleInfo.Species;
            roleStatus.SideNum = roleInfo.SideNum;
            roleStatus.DramaCamp = roleInfo.DramaCamp;
            roleStatus.SkillCastList = GetInitSkillCast(roleName);


            if (roleInfo.FightAttribute == null)
            {
                Debug.Log(roleName + " not find FightAttribute!");
            }
            roleStatus.FightAttribute = roleInfo.FightAttribute.ConvertToStatus();
            roleStatus.CurMP = roleInfo.FightAttribute.EnergyLimit;


            // The requested level row is used when present, otherwise the first row. For example,
            // level 7 on a table with levels 1–5 gives Level 1, not 7.
            ERoleLevel roleLevel =
                roleInfo.LevelModelList.FirstOrDefault(c => c.Level == level);
            if (roleLevel == null)
            {
                roleLevel = roleInfo.LevelModelList.FirstOrDefault();
            }
            if (roleLevel == null)
            {
                Debug.Log(roleName + " not find roleLevel!");
            }
            roleStatus.Level = roleLevel.Level;
            roleStatus.FightAttribute.Attack = roleLevel.BaseAttack;
            roleStatus.FightAttribute.Defend = roleLevel.BaseDefend;
            roleStatus.FightAttribute.LifeLimit = roleLevel.HPMax;
            roleStatus.FightAttribute.Tolerance = roleLevel.Tolerance;
            roleStatus.FightAttribute.Sunder = roleLevel.Sunder;
            roleStatus.FightAttribute.LifeRevertSpeed = roleLevel.HPRevertSpeed;
            roleStatus.FightAttribute.EnergyRevertSpeed = roleLevel.MPRevertSpeed;
            roleStatus.ChangeCurHP(roleLevel.HPMax);


            return roleStatus;
        }

        /// <summary>
        /// Rewrites an existing character's record in place from its level row. An AIContorller
        /// with a GrowthModel supplies the level table instead of the role's own.
        /// </summary>
        public static void ReloadCharLevel(GameObject charObj)
        {
            IMRole roleStatus = charObj.GetComponent<CharInstanceModel>().RoleStatus;
            AIContorller aicont = charObj.GetComponent<AIContorller>();

#region 旧等级数据
            ERole roleInfo = LBase.Get<ERole>(roleStatus.RoleID);
            List<ERoleLevel> roleLevellist = null;
            if (aicont != null && !String.IsNullOrEmpty(aicont.GrowthModel))
            {
                roleLevellist = LObjectIndex.ListRoleLevelByModelName(aicont.GrowthModel);
            }
            else
            {
                roleLevellist = roleInfo.LevelModelList;
            }
            ERoleLevel levelConfig =
                roleLevellist.FirstOrDefault(c => c.Level == roleStatus.Level);
#endregion

            if (LMapStatus.IsInDlcLevel)
            {
                levelConfig =
                    roleLevellist.FirstOrDefault(c => c.Level == 1);
            }

            roleStatus.Level = levelConfig.Level;
            roleStatus.FightAttribute.Attack = levelConfig.BaseAttack;
            roleStatus.FightAttribute.Defend = levelConfig.BaseDefend;
            roleStatus.FightAttribute.LifeLimit = levelConfig.HPMax;
            roleStatus.FightAttribute.Tolerance = levelConfig.Tolerance;
            roleStatus.FightAttribute.Sunder = levelConfig.Sunder;
            roleStatus.FightAttribute.LifeRevertSpeed = levelConfig.HPRevertSpeed;
            roleStatus.FightAttribute.EnergyRevertSpeed = levelConfig.MPRevertSpeed;
            roleStatus.ChangeCurHP(levelConfig.HPMax);

            // levelattributes is the same object as roleStatus.FightAttribute, so the scaling
            // below changes the record directly.
            IMRoleAttribute levelattributes = roleStatus.FightAttribute;

            // Non-player characters are scaled. DLC levels use the DLC level number; other maps
            // use the current gate's difficulty factors, except bosses, which keep 1. HP is reset
            // to the scaled maximum.
            if (roleInfo.Type != CharType.Player)
            {
                float hp_per = 1f;
                float def_per = 1f;
                float atk_per = 1f;
                //实验厅处理
                if (LMapStatus.IsInDlcLevel)
                {
                    //到10级难度系数达到1:1
                    float dlclevel_per = (float)(LMapStatus.DlcLevelNum - 1) / 10;
                    // Worked values: DLC level 1 gives a factor of 0, so HP ×0.4, defence ×0.8 and
                    // attack ×0.5. Level 6 gives 0.5: ×0.7, ×1.05 and ×1.0. Level 11 gives 1:
                    // ×1.0, ×1.3 and ×1.5. Nothing caps the factor, so level 21 gives HP ×1.6.
                    hp_per = dlclevel_per * 0.6f + 0.4f; //0.4~1
                    def_per = dlclevel_per * 0.5f + 0.8f;//0.8~1.3
                    atk_per = dlclevel_per * 1f + 0.5f;  //0.5~1.5
                }
                //扇货厅处理
                else if (roleInfo.Type != CharType.Boss)
                {
                    hp_per = LMapStatus.GetCurrentGateController().MyGate.LifeDifficulty;
                    def_per = LMapStatus.GetCurrentGateController().MyGate.DefendDifficulty;
                    atk_per = LMapStatus.GetCurrentGateController().MyGate.AttackDifficulty;
                }

                // Results are truncated: 333 HP at ×0.7 gives 233.
                levelattributes.LifeLimit = (int)(levelattributes.LifeLimit * hp_per);
                levelattributes.Attack = (int)(levelattributes.Attack * atk_per);
                levelattributes.Defend = (int)(levelattributes.Defend * def_per);
                roleStatus.CurHP = levelattributes.LifeLimit;
            }

        }

        /// <summary>
        /// Looks up by role name through LObjectIndex. The int overload looks up by ID through
        /// LBase.
        /// </summary>
        public static ERole GetBaseInfo(string roleName)
        {
            return LObjectIndex.GetRoleByRoleName(roleName);
        }

        /// <summary>
        /// 去角色的技能相关角色
        /// </summary>
        /// <param name="roleName">角色原始名称 大魔王</param>
        /// <returns>技能相关角色 没有则为空</returns>
        public static string GetSkillRelatedRoleName(string roleName)
        {
            // Exact, case-sensitive match on RoleName. Returns null when the role has no mapping.
            ESkillRelatedRole skillRelatedRole =
                LBase.ListAllObject<ESkillRelatedRole>().FirstOrDefault(c => c.RoleName == roleName);
            if (skillRelatedRole == null)
            {
                return null;
            }
            return skillRelatedRole.RelatedName;
        }

        public static ERole GetBaseInfo(int roleID)
        {
            return LBase.Get<ERole>(roleID);
        }

        /// <summary>
        /// 恢复指定角色的体力
        /// </summary>
        /// <param name="roleID">角色ID</param>
        public static void RestoreHP(int roleID)
        {
            // Refills the CurrentPlayer record to the HPMax of the row for its current level,
            // taken from roleID's level table. This is the raw table value, not the recalculated
            // LifeLimit that includes gear.
            IMRole roleStatus = FindPlayerStatus(CurrentPlayer);
            ERole roleInfo = GetBaseInfo(roleID);
            ERoleLevel levelConfig =
                roleInfo.LevelModelList.FirstOrDefault(c => c.Level == roleStatus.Level);

            roleStatus.ChangeCurHP(levelConfig.HPMax);
        }

        /// <summary>
        /// 取得角色的默认技能施放配置
        /// </summary>
        /// <param name="roleName">角色名称</param>
        /// <returns>技能施放列表</returns>
        public static List<IMRoleSkillCast> GetInitSkillCast(string roleName)
        {
            // The init rows are listed by roleName, but each skill code is resolved under the
            // related role name when one exists. A role can therefore reuse another role's skills.
            // A code that does not resolve gives SkillID and DisplayGroup 0; SkillCode keeps the
            // raw code, and cooldown starts at 0.
            List<ERoleSkillCastInit> skillCastInitList
                = LObjectIndex.ListRoleSkillCastInitByCharName(roleName);

            string charName = roleName;
            string relatedRoleName = GetSkillRelatedRoleName(roleName);
            if (string.IsNullOrEmpty(relatedRoleName) == false)
            {
                charName = relatedRoleName;
            }

            List<IMRoleSkillCast> skillCastList = new List<IMRoleSkillCast>();
            skillCastInitList.ForEach(s => {
                ESkills tempSkill = LObjectIndex.GetSkillByCharNameCode(charName, s.SkillID);
                skillCastList.Add(new IMRoleSkillCast()
                {
                    CastRange = s.CastRange,
                    ComboType = s.ComboType,
                    CommandID = s.CommandID,
                    Index = s.IndexID,
                    SkillID = tempSkill != null ? tempSkill.ID : 0,
                    SkillCode = s.SkillID,
                    CurrentCoolingTime = 0,
                    CastType = s.CastType,
                    IsEnable = s.IsEnable,
                    IsLianZhao = s.IsLianZhao,
                    IsCheckJumpState = s.JumpType,
                    DisplayGroup = tempSkill != null ? tempSkill.ID : 0,
                });
            });
            return skillCastList;

        }


        /// <summary>
        /// Returns a new IMRoleAttribute that callers store into FightAttribute. Apart from that,
        /// it only clamps HP and MP. Steps: level base, map difficulty, equipment, extra attribute
        /// rows, ReplisomeObj override, flat buffs and scale sums, armor type, status percentages,
        /// player attack copy, floors and multipliers, energy cap, then clamps. A positive skillID
        /// lets weapon and status scaling depend on that skill.
        /// </summary>
        public static IMRoleAttribute RecalculateRoleAttribute(IMRole imRole, CharInstanceModel charInstanceModel, int skillID = 0)
        {
            //替身不对属性做处理
            if (charInstanceModel.gameObject.name.Contains("_Caster"))
            {
                // Objects whose name contains "_Caster" keep their current FightAttribute
                // unchanged.
                return charInstanceModel.RoleStatus.FightAttribute;
            }

            int oldLifeLimit = imRole.FightAttribute.LifeLimit;
            IMRoleAttribute baseValue = new IMRoleAttribute();
            EFightRoleAttribute roleFightAttribute = null;

            //s800公式
            EFightRoleAttribute charAttr = LObjectIndex.GetFightRoleAttributeByTypeAndOwnerID(ModelType.Role, imRole.RoleID);
            // roleFightAttribute starts as the attribute row indexed for this role, and its
            // LifeLimit, Attack, Defend, Tolerance and Sunder are overwritten below with level row
            // values. charAttr keeps referring to that row for the armor fallback later.
            roleFightAttribute = charAttr;

            //-----
            ERole roleInfo = GetBaseInfo(imRole.RoleID);
            ERoleLevel levelConfig = null;
            AIContorller aicont = charInstanceModel.gameObject.GetComponent<AIContorller>();
            List<ERoleLevel> roleLevellist = null;
            if (aicont != null && !String.IsNullOrEmpty(aicont.GrowthModel))
            {
                roleLevellist = LObjectIndex.ListRoleLevelByModelName(aicont.GrowthModel);
            }
            else
            {
                roleLevellist = roleInfo.LevelModelList;
            }
            levelConfig =
                roleLevellist.FirstOrDefault(c => c.Level == imRole.Level);
            // OtherAddHPLimit is a flat bonus added to the level's HPMax before any scaling. The
            // level table comes from GrowthModel when set, as in ReloadCharLevel.
            roleFightAttribute.LifeLimit = levelConfig.HPMax + imRole.OtherAddHPLimit;
            roleFightAttribute.Attack = levelConfig.BaseAttack;
            roleFightAttribute.Defend = levelConfig.BaseDefend;
            roleFightAttribute.Tolerance = levelConfig.Tolerance;
            roleFightAttribute.Sunder = levelConfig.Sunder;

            //扇货厅处理 难度系数
            //实验厅处理 难度系数
            if(roleInfo.Type != CharType.Player && LMapStatus.GetCurrentGateController() != null && LMapStatus.GetCurrentGateController().MyGate != null) 
            {
                // Uses the same difficulty factors as ReloadCharLevel, but only when a gate
                // controller with a gate exists. imRole's CurHP is cut to the scaled limit.
                float hp_per = 1f;
                float def_per = 1f;
                float atk_per = 1f;

                if(LMapStatus.IsInDlcLevel)
                {
                    //到10级难度系数达到1:1
                    float dlclevel_per = (float)(LMapStatus.DlcLevelNum-1)/10;
                    hp_per = dlclevel_per * 0.6f + 0.4f; //0.4~1
                    def_per = dlclevel_per * 0.5f + 0.8f;//0.8~1.3
                    atk_per = dlclevel_per * 1f + 0.5f;  //0.5~1.5
                } 
                else if(roleInfo.Type != CharType.Boss)
                {
                    hp_per = LMapStatus.GetCurrentGateController().MyGate.LifeDifficulty;
                    def_per = LMapStatus.GetCurrentGateController().MyGate.DefendDifficulty;
                    atk_per = LMapStatus.GetCurrentGateController().MyGate.AttackDifficulty;
                }

                roleFightAttribute.LifeLimit = (int)(roleFightAttribute.LifeLimit * hp_per);
                roleFightAttribute.Attack = (int)(roleFightAttribute.Attack * atk_per);
                roleFightAttribute.Defend = (int)(roleFightAttribute.Defend * def_per);
                if(imRole.CurHP > roleFightAttribute.LifeLimit)
                {
                    imRole.CurHP = roleFightAttribute.LifeLimit;
                }
            }

            //-----

            EFightRoleAttribute equipmentFightRoleAttribute = new EFightRoleAttribute();



            // Equipment attributes are summed. A weapon's conversion gets attackPer, the status
            // scale for skillID (0 when no skill is given); every other slot gets 0.
            foreach (IMRoleEquipment equipment in imRole.EquipmentList)
            {

                //加成装备武器伤害路线
                if (equipment.Slot == EquipmentSlot.Weapon)
                {
                    float attackPer = 0;

                    if (skillID > 0)
                    {
                        attackPer = Status.GetWeaponAttackScale(charInstanceModel.gameObject, skillID);
                    }

                    equipmentFightRoleAttribute +=
                       equipment.Attribute.ConvertToEntity(attackPer);
                }

                else
                {
                    equipmentFightRoleAttribute +=
                       equipment.Attribute.ConvertToEntity(0);
                }
            }

            //trigger equipment
            equipmentFightRoleAttribute = Status.TriggerEquipmentAdd(charInstanceModel.gameObject, equipmentFightRoleAttribute);

            // Statuses may change the equipment total before it is added to the base.
            roleFightAttribute +=equipmentFightRoleAttribute;


            // FightAttributeList holds IDs of extra attribute rows that are added in; unknown IDs
            // are skipped.
            foreach (int attributeID in imRole.FightAttributeList)
            {
            	EFightRoleAttribute fightAttribute = LBase.Get<EFightRoleAttribute>(attributeID);
            	if(fightAttribute == null)
            	{
            		continue;	
            	}
            	
            	roleFightAttribute += fightAttribute;
            }     

            //替身属性不以人物属性为准，而是以装备的攻击方式判断
            ReplisomeObj replisomeObj = charInstanceModel.gameObject.GetComponent<ReplisomeObj>();
            // A character with a ReplisomeObj discards everything summed so far and uses that
            // object's own base attribute. If that attribute is null, the summed values stay.
            if (replisomeObj != null)
            {
                IMRoleAttribute attribute = replisomeObj.GetBaseFightAttribute();
                if (attribute != null)
                {
                    roleFightAttribute = attribute.ConvertToEntity(0);;
                }
                else {
                    Debug.Log("no value");
                }
            }

            //计算扩展装备属性
            //装备buffer效果
            EFightRoleAttribute bufferAttr = Status.GetBufferAdd(imRole, charInstanceModel);
            // The attack and defence scale sums are kept for the final multiplier near the end
            // rather than applied now.
            float atkAdd = roleFightAttribute.AttackScale + bufferAttr.AttackScale;
            float defAdd = roleFightAttribute.DefendScale + bufferAttr.DefendScale;

            //血量上限	攻击强度	魔攻上限	魔攻强度	生命恢复速度	能量恢复速度
            baseValue.LifeLimit = roleFightAttribute.LifeLimit + bufferAttr.LifeLimit +
                (int)((roleFightAttribute.LifeLimitScale + bufferAttr.LifeLimitScale) * levelConfig.HPMax);
            // LifeLimit above is the flat total plus buffer plus the scale sum times the level
            // HPMax, for example 500 + 50 + (0.1 + 0.1) × 400 = 630. Regeneration speeds add the
            // level row, the flat totals, and the scale sums times the role's own configured
            // speed.
            baseValue.LifeRevertSpeed = levelConfig.HPRevertSpeed +
                roleFightAttribute.LifeRevertSpeed + (int)((roleFightAttribute.LifeRevertSpeedScale + bufferAttr.LifeRevertSpeedScale) * roleInfo.FightAttribute.LifeRevertSpeed) +
                bufferAttr.LifeRevertSpeed;

            baseValue.EnergyLimit = roleFightAttribute.EnergyLimit + bufferAttr.EnergyLimit;

            baseValue.EnergyRevertSpeed = levelConfig.MPRevertSpeed +
                roleFightAttribute.EnergyRevertSpeed + (int)((roleFightAttribute.EnergyRevertSpeedScale + bufferAttr.EnergyRevertSpeedScale) * roleInfo.FightAttribute.EnergyRevertSpeed) +
                bufferAttr.EnergyRevertSpeed;

            //攻击力	防御力（物理）	韧性	破防
            baseValue.Attack = roleFightAttribute.Attack + bufferAttr.Attack;
            baseValue.Defend = roleFightAttribute.Defend + bufferAttr.Defend;
            baseValue.Tolerance = roleFightAttribute.Tolerance + bufferAttr.Tolerance;
            baseValue.Sunder = roleFightAttribute.Sunder + bufferAttr.Sunder;


            //暴击	暴击强度	穿透伤害比	穿透伤害
            baseValue.CriticalStrikeOdds = Mathf.Min(
                roleFightAttribute.CriticalStrikeOdds + roleInfo.FightAttribute.CriticalStrikeOdds + bufferAttr.CriticalStrikeOdds,LConfig.Damage_MaxCriticalScale);
            // Critical odds are capped at LConfig.Damage_MaxCriticalScale here, before the status
            // percentage is added further down. Critical strength takes half the role's configured
            // value plus the totals.
            baseValue.Critical = roleInfo.FightAttribute.Critical * 0.5f + roleFightAttribute.Critical + bufferAttr.Critical;
            baseValue.PenetrateScale = roleFightAttribute.PenetrateScale +
                roleInfo.FightAttribute.PenetrateScale + bufferAttr.PenetrateScale;
            // Penetration scales the role's configured value by the summed PenetrateScale, without
            // the buffer's scale.
            baseValue.Penetrate = roleFightAttribute.Penetrate +
                (int)(roleFightAttribute.PenetrateScale * roleInfo.FightAttribute.Penetrate) +
                bufferAttr.Penetrate;


            //移动速度	跳跃力
            baseValue.MoveSpeed = roleFightAttribute.MoveSpeed + bufferAttr.MoveSpeed;
            baseValue.Jump1Height = roleFightAttribute.Jump1Height + bufferAttr.Jump1Height;
            // Double jump is available if either source enables it.
            baseValue.CanJump2 = roleFightAttribute.CanJump2 || bufferAttr.CanJump2;
            baseValue.Jump2Height = roleFightAttribute.Jump2Height + bufferAttr.Jump2Height;

            //剑属性
            baseValue.SwordDamageAdd = roleFightAttribute.SwordDamageAdd + bufferAttr.SwordDamageAdd;
            //打属性
            baseValue.BlowDamageAdd = roleFightAttribute.BlowDamageAdd + bufferAttr.BlowDamageAdd;
            //速属性
            baseValue.EnergyDamageAdd = roleFightAttribute.EnergyDamageAdd + bufferAttr.EnergyDamageAdd;

            //剑属性减免
            baseValue.SwordDamageDerate = roleFightAttribute.SwordDamageDerate + bufferAttr.SwordDamageDerate;

            //打属性减免
            baseValue.BlowDamageDerate = roleFightAttribute.BlowDamageDerate + bufferAttr.BlowDamageDerate;

            //速属性减免
            baseValue.EnergyDamageDerate = roleFightAttribute.EnergyDamageDerate + bufferAttr.EnergyDamageDerate;

            //放属性加成
            baseValue.ChaosDamageAdd = roleFightAttribute.ChaosDamageAdd + bufferAttr.ChaosDamageAdd;

            //放属性减免
            baseValue.ChaosDamageDerate = roleFightAttribute.ChaosDamageDerate + bufferAttr.ChaosDamageDerate;


            //置装甲
            //BUFFER装甲
            baseValue.ArmorType = roleFightAttribute.ArmorType;
            // A non-zero buffer armor type wins; otherwise the summed type, otherwise the role
            // row's type. When the buffer has none, SetArmorType then chooses from equipped armor
            // items (defaulting to the row's type), and its result replaces the others. For an
            // int-based enum, GetHashCode returns the numeric value, so 0 means no type set.
            ArmorType armorType = bufferAttr.ArmorType;
            if (baseValue.ArmorType != armorType && armorType.GetHashCode() != 0)
            {
                baseValue.ArmorType = armorType;
            }
            //没有装甲效果 就执行系统配置的效果
            if (baseValue.ArmorType.GetHashCode() == 0)
            {
                baseValue.ArmorType = charAttr.ArmorType;
            }

            //防具装甲
            if (armorType.GetHashCode() == 0)
            {
                baseValue.ArmorType = SetArmorType(imRole.EquipmentList, charAttr.ArmorType);
            }

            //状态栏的属性百分比加成
            EStatusAttributeScale attributeScale = Status.GetBufferScale(imRole, charInstanceModel, skillID);
            // Status percentages apply to the totals before buffs. For example, Attack 120 after a
            // buff of 20, a total of 100 and an AttackPerent of 0.1 gives 130.
            baseValue.Attack = (int)(baseValue.Attack + roleFightAttribute.Attack * attributeScale.AttackPerent);
            baseValue.Defend = (int)(baseValue.Defend + roleFightAttribute.Defend * attributeScale.DefendPerent);
            baseValue.Critical = baseValue.Critical + roleFightAttribute.Critical * attributeScale.CriticalPerent;
            baseValue.CriticalStrikeOdds = baseValue.CriticalStrikeOdds + roleFightAttribute.CriticalStrikeOdds * attributeScale.CriticalStrikePerent;
            baseValue.EnergyDamageAdd = baseValue.EnergyDamageAdd + roleFightAttribute.EnergyDamageAdd * attributeScale.EnergyDamageAddPerent;
            baseValue.EnergyDamageDerate = baseValue.EnergyDamageDerate + roleFightAttribute.EnergyDamageDerate * attributeScale.EnergyDamageDeratePerent;
            baseValue.SwordDamageAdd = baseValue.SwordDamageAdd + roleFightAttribute.SwordDamageAdd * attributeScale.SwordDamageAddPerent;
            baseValue.BlowDamageAdd = baseValue.BlowDamageAdd + roleFightAttribute.BlowDamageAdd * attributeScale.BlowDamageAddPerent;
            baseValue.SwordDamageDerate = baseValue.SwordDamageDerate + roleFightAttribute.SwordDamageDerate * attributeScale.SwordDamageDeratePerent;
            baseValue.BlowDamageDerate = baseValue.BlowDamageDerate + roleFightAttribute.BlowDamageDerate * attributeScale.BlowDamageDeratePerent;
            baseValue.Penetrate = (int)(baseValue.Penetrate + roleFightAttribute.Penetrate * attributeScale.PenetratePerent);
            baseValue.Sunder = (int)(baseValue.Sunder + roleFightAttribute.Sunder * attributeScale.SunderPerent);
            baseValue.Tolerance = (int)(baseValue.Tolerance + roleFightAttribute.Tolerance * attributeScale.TolerancePerent);


            //玩家属性的特殊处理
            //玩家替身获得玩家攻击属性
            if ((
                charInstanceModel.gameObject.GetComponent<ReplisomeObj>() != null && charInstanceModel.gameObject.GetComponent<ReplisomeObj>().isPlayerAttack == true
                ) ||
                (charInstanceModel.gameObject.GetComponent<NetherCharStateCtr>() != null && charInstanceModel.gameObject.GetComponent<NetherCharStateCtr>().IsPlayerAttack == true)
                )
            {
                // A ReplisomeObj or NetherCharStateCtr flagged for player attack takes the
                // CurrentPlayer's current Attack, replacing the attack computed so far. The
                // multiplier below still applies.
                baseValue.Attack = GetCurrentPlayerStatus().FightAttribute.Attack;
            }


            // Attack is floored at 1 and Defend at 0 before the scale multiplier. Attack 100 with
            // atkAdd 0.2 becomes 120; a negative Attack becomes 1 and stays 1 at that scale.
            baseValue.Attack = Mathf.Max(1, baseValue.Attack);
            baseValue.Defend = Mathf.Max(0, baseValue.Defend);

            baseValue.Attack += (int)(baseValue.Attack * atkAdd);
            baseValue.Defend += (int)(baseValue.Defend * defAdd);

            baseValue.AttackScale = atkAdd;
            baseValue.DefendScale = defAdd;

            //能量上限做一次过滤
            int maxMp = Status.GetEnergyLimit(charInstanceModel.gameObject);
            // A positive energy limit from statuses overrides the computed EnergyLimit.
            if (maxMp > 0)
            {
                baseValue.EnergyLimit = maxMp;
            }

            ////血量和血量上限限制了就重新调整
            if (charInstanceModel.RoleStatus.CurHP > baseValue.LifeLimit)
            {
                // These clamps act on charInstanceModel.RoleStatus, which LoadStatus and
                // InitRoleData set before calling, so HP and MP never end above the new maximums.
                charInstanceModel.RoleStatus.CurHP = baseValue.LifeLimit;
            }

            if (charInstanceModel.RoleStatus.CurMP > baseValue.EnergyLimit)
            {
                charInstanceModel.RoleStatus.CurMP = baseValue.EnergyLimit;
            }

            return baseValue;
        }


        /// <summary>
        /// 改变装备状态
        /// </summary>
        /// <param name="objStatus">状态</param>
        /// <param name="saveStatus">参数为true立刻会存盘</param>
        public static void ChangeStatus(IMObjectBase objStatus, bool saveStatus)
        {
            // Replaces the registered record with the given one, matched by Name ignoring case.
            // The cast requires objStatus to be an IMRole.
            IMRole roleStatus = FindPlayerStatus(objStatus.Name);
            if (roleStatus != null)
            {
                SingletonBase<StatusManager>.Instance.GStatus.RoleStatusList.Remove(roleStatus);
            }
            SingletonBase<StatusManager>.Instance.GStatus.RoleStatusList.Add((IMRole)objStatus);
        }

        /// <summary>
        /// 查询两角色好感度
        /// </summary>
        /// <param name="id_1"></param>
        /// <param name="id_2"></param>
        /// <returns></returns>
        public static float Favorability(string id_1, string id_2)
        {
            // Adds the first role's personal favorability toward id_2 to its camp's value toward
            // the second role's camp. The camp row is keyed by the first role's SideNum, and the
            // second role's SideNum picks the field: the default camp uses campType, Player
            // campType1, and so on to NonStandPoint campType10. A camp not listed leaves the
            // result at 0, without the personal value.
            double favorability = 0;
            IMRole firstRole = FindPlayerStatus(id_1);
            IMRole secondRole = FindPlayerStatus(id_2);

            double roleFavorability = firstRole.RoleFavorabilityList.FirstOrDefault(c => c.ID == id_2).FavorabilityNum;
            Dictionary<CampType, IMCampFavorability> campFavorabilities = SingletonBase<StatusManager>.Instance.GStatus.IMCampFavorabilityDictionary;

            // The dictionary indexer throws KeyNotFoundException when the first role's camp has no
            // entry.
            IMCampFavorability campFavorability = campFavorabilities[firstRole.SideNum];
            if (secondRole.SideNum == default(CampType))
            {
                favorability = roleFavorability + campFavorability.campType;
            }
            else if (secondRole.SideNum == CampType.Player)
            {
                favorability = roleFavorability + campFavorability.campType1;
            }
            else if (secondRole.SideNum == CampType.ZYZX)
            {
                favorability = roleFavorability + campFavorability.campType2;
            }
            else if (secondRole.SideNum == CampType.ZEJY)
            {
                favorability = roleFavorability + campFavorability.campType3;
            }
            else if (secondRole.SideNum == CampType.QHZR)
            {
                favorability = roleFavorability + campFavorability.campType4;
            }
            else if (secondRole.SideNum == CampType.LWTWSZWD)
            {
                favorability = roleFavorability + campFavorability.campType5;
            }
            else if (secondRole.SideNum == CampType.HTXGS)
            {
                favorability = roleFavorability + campFavorability.campType6;
            }
            else if (secondRole.SideNum == CampType.BBLZT)
            {
                favorability = roleFavorability + campFavorability.campType7;
            }
            else if (secondRole.SideNum == CampType.LWTWS)
            {
                favorability = roleFavorability + campFavorability.campType8;
            }
            else if (secondRole.SideNum == CampType.CCZ)
            {
                favorability = roleFavorability + campFavorability.campType9;
            }
            else if (secondRole.SideNum == CampType.NonStandPoint)
            {
                favorability = roleFavorability + campFavorability.campType10;
            }
            return (float)favorability;
        }

        /// <summary>
        /// 掉落道具
        /// </summary>
        /// <param name="obj">物体</param>
        /// <param name="imRole">数据</param>
        public static void DropProps(GameObject obj, IMRole imRole)
        {
            // Merges a world-table drop and a per-role drop into one map of prop ID to count, then
            // spawns pickups through CreatDropProps. The level table comes from GrowthModel when
            // set, otherwise the role's LevelMode; the row for the record's level names the role's
            // drop model.
            bool isOnlyUseSelfDrop = false;

            ERole role = LBase.Get<ERole>(imRole.RoleID);
            string dropModelName = role.LevelMode;

            AIContorller aicont = obj.GetComponent<AIContorller>();
            if (aicont != null)
            {
                isOnlyUseSelfDrop = aicont.IsOnlyUseSelfDrop;
                if (!String.IsNullOrEmpty(aicont.GrowthModel))
                {
                    dropModelName = aicont.GrowthModel;
                }
            }

            ERoleLevel roleLevel = LObjectIndex.ListRoleLevelByModelName(dropModelName).FirstOrDefault(c => c.Level == imRole.Level);

            Dictionary<int, int> wordDropList = new Dictionary<int, int>();//世界道具掉落

            bool isRoleModelDrop = false;

            if (!isOnlyUseSelfDrop)
            {
                //掉落世界道具
                string[] btArray = LConfig.DropConfiguration.Split(',');
                // DropConfiguration starts with two comma-separated integers: the world-drop
                // chance and the role-drop chance, in percent. A DropPercent status on the player
                // raises both; for example, 30 with 0.5 becomes 45.
                int dropNum = int.Parse(btArray[0]);
                int bossDropNum = int.Parse(btArray[1]);

                GameObject player = GameObject.Find(CurrentPlayer);
                if (player != null && player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.DropPercent))
                {
                    float dropPercent = (float)Status.TriggerStatusByReturnValue(StatusFuncType.DropPercent, player);
                    dropNum = dropNum + (int)(dropNum * dropPercent);
                    bossDropNum = bossDropNum + (int)(bossDropNum * dropPercent);
                }

                //世界道具
                int wordNum = UnityEngine.Random.Range(0, 100);
                // Random.Range(0, 100) gives 0–99 and the test is >=, so a chance of 30 passes on
                // 31 rolls out of 100, and 99 or more always passes.
                if (dropNum >= wordNum)
                {
                    wordDropList = LPlayerStatus.OneModelDropProps("World");
                }

                //判断怪物是否掉落道具
                int roleNum = UnityEngine.Random.Range(0, 100);
                if (bossDropNum >= roleNum)
                {
                    isRoleModelDrop = true;
                }
            }
            else
            {
                // IsOnlyUseSelfDrop skips the world roll and always drops from the role's own
                // table.
                isRoleModelDrop = true;
            }

            if (isRoleModelDrop)
            {
                // SelfDropName on the AI controller replaces the level row's DropModel. Counts
                // from the model are added to any world counts for the same prop ID.
                string tmpModel = roleLevel.DropModel;
                if (obj.GetComponent<AIContorller>() != null && !string.IsNullOrEmpty(obj.GetComponent<AIContorller>().SelfDropName))
                {
                    tmpModel = obj.GetComponent<AIContorller>().SelfDropName;
                }
                //掉落Model道具
                Dictionary<int, int> modelDropList = LPlayerStatus.OneModelDropProps(tmpModel);
                foreach (var item in modelDropList)
                {
                    if (wordDropList.ContainsKey(item.Key))
                    {
                        wordDropList[item.Key] += item.Value;
                    }
                    else
                    {
                        wordDropList.Add(item.Key, item.Value);
                    }
                }
            }
            CreatDropProps(obj, wordDropList, true);
        }

        /// <summary>
        /// For each prop ID that has a configuration row, chooses a quality and then either spawns
        /// a pickup (isCreateAsset) or gives the item directly. Unknown IDs are skipped.
        /// </summary>
        public static void CreatDropProps(GameObject obj, Dictionary<int, int> wordDropList, bool isCreateAsset)
        {
            foreach (var item in wordDropList)
            {
                EProps prop = LBase.Get<EProps>(item.Key);
                if (prop == null)
                {
                    continue;
                }

                QualityType propQuailty = QualityType.Ordinary;

                // Only equipment that does not ignore quality gets a quality other than Ordinary.
                // Accessory and fashion parts take their configured Quality; the others roll.
                if (prop.Type == PropsType.Equipment && prop.IsIngoreQuailty == false)
                {
                    if (prop.EquippedPart != EquipmentType.EmphasisType1 && prop.EquippedPart != EquipmentType.Fashion)
                    {
                        EDropModel dropModel = LObjectIndex.GetDropModeByPropsID(prop.ID);
                        // A roll of 0–49 gives Legend and 50–99 gives Rare. The result is then
                        // capped by the drop row's MaxQuality, compared as the enum's integer
                        // value; a MaxQuality of 0 is treated as 1 and written back onto that row.
                        int quailty = UnityEngine.Random.Range(0, 100);
                        if (quailty < 50)
                        {
                            propQuailty = QualityType.Legend;
                        }
                        else if (quailty >= 50 && quailty < 100)
                        {
                            propQuailty = QualityType.Rare;
                        }
                        else
                        {
                            propQuailty = QualityType.Ordinary;
                        }
                        if (dropModel.MaxQuality == 0)
                        {
                            dropModel.MaxQuality = 1;
                        }
                        if ((int)propQuailty > dropModel.MaxQuality)
                        {
                            propQuailty = (QualityType)dropModel.MaxQuality;
                        }
                    }
                    else
                    {
                        propQuailty = prop.Quality;
                    }
                }

                if (isCreateAsset)
                {
                    GameObject PropDrowObj = RENNETIXResource.Load("Prefabs/UI/PropDrowObj") as GameObject;
                    if (null != PropDrowObj)
                    {
                        GameObject containerObject = GameObject.Instantiate(PropDrowObj);
                        // A GUID suffix keeps pickup names unique. The first child is renamed to
                        // the icon key chosen below from the item's type and part.
                        containerObject.name = prop.Model + System.Guid.NewGuid().ToString();

                        string icon_str = string.Empty;
                        //1基尼类型
                        if (prop.Type == PropsType.Props)
                        {
                            if (prop.UseType == PropUseType.Medicine)
                            {
                                icon_str = "Icon_YS";
                            }
                            else if (prop.UseType == PropUseType.Materials && prop.CanUse == true)
                            {
                                icon_str = "Icon_Food";
                            }
                            else
                            {
                                icon_str = "Icon_Other";
                            }
                        }
                        else if (prop.Type == PropsType.Equipment)
                        {
                            if (prop.EquippedPart == EquipmentType.Weapon)
                            {
                                icon_str = "Icon_Wepon";
                            }
                            else if (prop.EquippedPart == EquipmentType.Body)
                            {
                                icon_str = "Icon_Close";
                            }
                            else if (prop.EquippedPart == EquipmentType.Boots)
                            {
                                icon_str = "Icon_Shose";
                            }
                            else
                            {
                                icon_str = "Icon_Chip";
                            }
                        }

                        if (string.IsNullOrEmpty(icon_str))
                        {
                            icon_str = "Icon_Other";
                        }

                        containerObject.transform.GetChild(0).gameObject.name = icon_str;

                        Vector3 pos = obj.transform.position;
                        // The pickup's x is random within half a unit either side of the source,
                        // at the source's y and z.
                        float px = UnityEngine.Random.Range(pos.x - 0.5f, obj.transform.position.x + 0.5f);
                        containerObject.transform.position = new Vector3(px, obj.transform.position.y, obj.transform.position.z);

                        // The pickup is registered in the player's CheckObjectTip list when that
                        // component exists.
                        if (GetCurrentPlayer().GetComponent<CheckObjectTip>() != null)
                        {
                            GetCurrentPlayer().GetComponent<CheckObjectTip>().m_InAreaPropObjs.Add(containerObject);
                        }

                        // PropsTrigger carries the ID, quality and count that the pickup grants.
                        PropsTrigger propsTrigger = containerObject.AddComponent<PropsTrigger>();
                        propsTrigger.PropsID = item.Key;
                        propsTrigger.Quality = propQuailty;
                        propsTrigger.Num = item.Value;
                    }
                }
                else
                {
                    // Direct grant: equipment goes through PickEquipment with the quality's enum
                    // name, and other items through GetProps.
                    if (prop.Type == PropsType.Equipment)
                    {
                        LPlayerPropsStatus.PickEquipment(item.Key, propQuailty.ToString(), item.Value);
                    }
                    else
                    {
                        LPlayerPropsStatus.GetProps(item.Key, item.Value, true);
                    }
                }
            }
        }

        /// <summary>
        /// 掉落一个模型的道具
        /// </summary>
        /// <param name="modelName">模型名称</param>
        public static Dictionary<int, int> OneModelDropProps(string modelName)
        {
            // Entries with conditions are handled separately: each whose conditions all hold adds
            // its own count, without weighting. The remaining entries form a single weighted draw
            // in which at most one entry drops.
            Dictionary<int, int> props = new Dictionary<int, int>();

            List<EDropModel> modelList = LObjectIndex.ListDropModelByModelName(modelName);
            List<EDropModel> dropProbList = new List<EDropModel>();
            foreach (EDropModel probItem in modelList)
            {
                List<EGameCondition> conditionList = LObjectIndex.ListGameConditionByTypeAndOwnerID(ModelType.DropModel, probItem.ID);
                if (conditionList.Count > 0)
                {
                    if (ConditionsManager.AllConditionsAgreedEx(conditionList))
                    {
                        // MaxNum + 1 is used because the int Random.Range excludes its upper
                        // bound, which makes MinNum–MaxNum inclusive.
                        int count = UnityEngine.Random.Range(probItem.MinNum, probItem.MaxNum + 1);
                        props.Add(probItem.PropsID, count);
                    }
                }
                else
                    dropProbList.Add(probItem);
            }


            int weightSum = dropProbList.MySum(c => c.Weight);

            int ToAdd =0;
            // The upper bound of the integer Random.Range is exclusive, so adding 1 lets the roll
            // reach weightSum itself. When no weighted entries remain, the sum is 0 and the roll is
            // always 0.
            int RandomNum = UnityEngine.Random.Range(0,weightSum + 1);
           
            // Entries are walked in order, with ToAdd as the running weight total. An entry wins
            // when the roll lies in [ToAdd, ToAdd + Weight], both ends inclusive, so a roll on a
            // boundary goes to the earlier entry. Example: weights 30 and 70 give a roll of 0–100;
            // 0–30 picks the first and 31–100 the second. A must-drop entry wins whenever it is
            // reached, and any win ends the loop.
            foreach (EDropModel probItem in dropProbList)
            {
                bool isDropped = false;
                //如果设置了必定掉落那么就必定掉落
                if (probItem.IsMustDrop == true)
                {
                    isDropped = true;
                }
                else
                {
                    isDropped = RandomNum >= ToAdd && RandomNum <= ToAdd + probItem.Weight;
                }

                if(isDropped)
                {
                    // A rolled count of 0 adds nothing but still ends the draw.
                    int count = UnityEngine.Random.Range(probItem.MinNum, probItem.MaxNum + 1);
                    if (count > 0)
                    {
                        if (props.ContainsKey(probItem.PropsID))
                        {
                            props[probItem.PropsID] += count;
                        }
                        else
                        {
                            props.Add(probItem.PropsID, count);
                        }
                    }
                    break;
                }
                ToAdd += probItem.Weight;
            }
            return props;
        }

        private static void ToggleComboSkill()
        {
        }



        /// <summary>
        /// 添加被动技能
        /// </summary>
        /// <param name="passiveSkillID">被动技能ID</param>
        public static void AddPassiveSkills(int passiveSkillID, bool IsEquipment = false)
        {
            // Acts on the current player's component record. The ID is appended without a
            // duplicate check, so a skill from two items is listed twice, and RemovePassiveSkills
            // drops only one occurrence. Unknown IDs are ignored.
            IMRole roleStatus = GetCurrentPlayer().GetComponent<CharInstanceModel>().RoleStatus;
            EPassiveSkills passiveSkill = LBase.Get<EPassiveSkills>(passiveSkillID);
            if (passiveSkill == null)
            {
                return;
            }
            roleStatus.PassiveSkillsList.Add(passiveSkill.ID);
            if (IsEquipment)
            {
                roleStatus.EquipmentPassiveSkillsList.Add(passiveSkill.ID);
            }

            Status.AddStatusForPassiveSkill(GetCurrentPlayer(), passiveSkillID);
        }

        /// <summary>
        /// 移除被动技能
        /// </summary>
        /// <param name="passiveSkillID">被动技能ID</param>
        public static void RemovePassiveSkills(int passiveSkillID, bool IsEquipment = false)
        {
            // Returns quietly when there is no player, record or skill row. After removal, the
            // equipment statuses are updated at once.
            GameObject player = GetCurrentPlayer();
            if (player == null)
            {
                return;
            }
            IMRole roleStatus = player.GetComponent<CharInstanceModel>().RoleStatus;
            if (roleStatus == null)
            {
                return;
            }
            EPassiveSkills passiveSkill = LBase.Get<EPassiveSkills>(passiveSkillID);
            if (passiveSkill == null)
            {
                return;
            }
            roleStatus.PassiveSkillsList.Remove(passiveSkill.ID);
            if (IsEquipment)
            {
                roleStatus.EquipmentPassiveSkillsList.Remove(passiveSkill.ID);
            }
            Status.UpdateCharStatusForEquipment(player, player.GetComponent<CharInstanceModel>()); //用于立即更新数据 卸载不仅仅只能在赋予攻击时才能触发更新
        }

        /// <summary>
        /// 改变金币数量
        /// </summary>
        public static void ChangeGold(int changeValue)
        {
            // Negative values spend gold, and the total is not clamped here. Only gains count
            // toward the gold achievement.
            IMRole playerStatus = GetCurrentPlayerStatus();
            if (playerStatus == null)
            {
                return;
            }
            playerStatus.Gold += changeValue;

            if (changeValue > 0)
            {
                LAchievement.DoAchievement(AchievementType.GetGlodNum, changeValue, 0, null);
            }
        }

        /// <summary>
        /// 改变兵魂的数量
        /// </summary>
        public static void ChangeMastery(int changeValue)
        {
            // Gains are also tallied per save ID in the achievement data, which is saved straight
            // away. The entry is created on the first gain.
            IMRole playerStatus = GetCurrentPlayerStatus();
            if (playerStatus == null)
            {
                return;
            }
            playerStatus.MasteryNum += changeValue;

            if (changeValue > 0)
            {
                if (!SingletonBase<AchievementManager>.Instance.AchievementData.GameMasteryNum.ContainsKey(SingletonBase<StatusManager>.Instance.GStatus.ID))
                {
                    SingletonBase<AchievementManager>.Instance.AchievementData.GameMasteryNum.Add(SingletonBase<StatusManager>.Instance.GStatus.ID, changeValue);
                }
                else
                {
                    SingletonBase<AchievementManager>.Instance.AchievementData.GameMasteryNum[SingletonBase<StatusManager>.Instance.GStatus.ID] += changeValue;
                }
                SingletonBase<AchievementManager>.Instance.Save();
            }
        }

        /// <summary>
        /// 判断状态是否存在
        /// </summary>
        public static bool isHaveStatus(int ID)
        {
            // Linear search over all status model rows. Returns false when the list is null or no
            // row has the ID.
            List<ECharStatusModel> eCharStatusModel = LBase.ListAllObject<ECharStatusModel>();
            if (eCharStatusModel == null)
            {
                return false;
            }
            ECharStatusModel eCharStatus = null;
            for (int i = 0; i < eCharStatusModel.Count; i++)
            {
                if (eCharStatusModel[i].ID == ID)
                {
                    eCharStatus = eCharStatusModel[i];
                    break;
                }
            }
            if (eCharStatus == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置角色交互类型的冷却时间
        /// </summary>
        /// <param name="name">角色名称</param>
        /// <param name="interactionType">交互类型</param>
        /// <param name="coolingTime">冷却时间</param>
        public static void SetInteractionCooling(string name, CharInteractionType interactionType, float coolingTime)
        {
            // Creates or overwrites the cooldown for one interaction type. Unknown names are
            // ignored.
            IMRole playerStatus = FindPlayerStatus(name);
            if (playerStatus == null)
            {
                return;
            }
            InteractionCooling interactionCooling =
                playerStatus.InteractionCoolingList.FirstOrDefault(c => c.Type == interactionType);
            if (interactionCooling == null)
            {
                playerStatus.InteractionCoolingList.Add(new InteractionCooling()
                {
                    Type = interactionType,
                    Cooling = coolingTime
                });
            }
            else
            {
                interactionCooling.Cooling = coolingTime;
            }
        }

        /// <summary>
        /// 判断角色交互是否在冷却
        /// </summary>
        /// <param name="name">角色名字</param>
        /// <param name="interactionType">角色交互类型</param>
        public static bool IsInteractionCooling(string name, CharInteractionType interactionType)
        {
            // Returns true (still cooling) for an unknown name or a type with no entry. Returns
            // false only once the entry's Cooling is 0 or less; this method never decreases
            // Cooling.
            IMRole playerStatus = FindPlayerStatus(name);
            if (playerStatus == null)
            {
                return true;
            }
            InteractionCooling interactionCooling =
                playerStatus.InteractionCoolingList.FirstOrDefault(c => c.Type == interactionType);
            if (interactionCooling == null)
            {
                return true;
            }
            //如果冷却大于0.0f那么久不能交互
            if (interactionCooling.Cooling > 0.0f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 弹出错误提示
        /// </summary>
        /// <param name="context">内容</param>
        public static void ShowErrorTip(string context)
        {
            // Reuses the subtitle object if it exists. Otherwise it instantiates PlotRoot, names
            // it so the next call finds it, and hides PRTalkNamePic.
            GameObject obj = GameObject.Find("SubtitlesObject");
            if (obj == null)
            {
                GameObject subTitles = GameResource.Load("Prefabs/UI/PlotRoot") as GameObject;
                obj = GameObject.Instantiate(subTitles);
                obj.name = "SubtitlesObject";
                GameObject.Find("PRTalkNamePic").SetActive(false);
            }

            GameObject orginObj = obj.gameObject.transform.GetChild(0).GetChild(2).GetChild(3).gameObject;
            GameObject hardObj = obj.gameObject.transform.GetChild(0).GetChild(2).GetChild(5).gameObject;

            // HandlePlan 0 shows one child and hides the other; any other value does the reverse.
            // The indices follow the prefab's child order.
            if (SingletonBase<OtherStatusManager>.Instance.OtherStatus.HandlePlan == 0)
            {
                orginObj.SetActive(true);
                hardObj.SetActive(false);
            }
            else
            {
                orginObj.SetActive(false);
                hardObj.SetActive(true);
            }

            Transform mainDialog = obj.transform.FindChild("PlotRootCenter/MainDialog/MainDialogLabel");

            mainDialog.GetComponent<UILabel>().fontSize = 20;
            mainDialog.GetComponent<UILabel>().text = context;
            // The typewriter component is destroyed so the text is not revealed letter by letter.
            // TipsCtr is added only once.
            if (mainDialog.GetComponent<TypewriterEffect>() != null)
            {
                UnityEngine.Object.Destroy(mainDialog.GetComponent<TypewriterEffect>());
            }
            if (obj.GetComponent<TipsCtr>() == null)
            {
                obj.AddComponent<TipsCtr>();
            }
        }

        /// <summary>
        /// 判断是否已经存在属性唯一的装备
        /// </summary>
        /// <param name="newProp">要添加的装备</param>
        public static int CheckAttributeUniqueness(List<IMRoleEquipment> EquipmentList, EProps newProp, EquipmentSlot slot)
        {
            // Only accessory slots are checked, and only against the other two accessory slots;
            // any other slot returns 0. A matching PropsID is tested first. Only when there is
            // none does a shared non-default UniqueType give 2. Example: equipping into
            // EmphasisType2 while the same item sits in EmphasisType3 returns 1.
            int res = 0;
            //返回1 表示重复的ID道具
            //返回2 表示重复的属性道具
            //返回0 表示可以穿戴
            if (slot == EquipmentSlot.EmphasisType1 || slot == EquipmentSlot.EmphasisType2 || slot == EquipmentSlot.EmphasisType3)
            {
                IMRoleEquipment curEquip1 = null;
                IMRoleEquipment curEquip2 = null;

                if (slot == EquipmentSlot.EmphasisType1)
                {
                    curEquip1 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType2);
                    curEquip2 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType3);
                }
                else if (slot == EquipmentSlot.EmphasisType2)
                {
                    curEquip1 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType1);
                    curEquip2 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType3);
                }
                else if (slot == EquipmentSlot.EmphasisType3)
                {
                    curEquip1 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType1);
                    curEquip2 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType2);
                }

                if (((curEquip1 != null && curEquip1.PropsID == newProp.ID) || (curEquip2 != null && curEquip2.PropsID == newProp.ID)))
                {
                    res = 1;
                }

                if (res == 0)
                {
                    UniquenessType uType = newProp.UniqueType;
                    if (uType != default(UniquenessType))
                    {
                        if (slot == EquipmentSlot.EmphasisType1)
                        {
                            curEquip1 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType2);
                            curEquip2 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType3);
                        }
                        else if (slot == EquipmentSlot.EmphasisType2)
                        {
                            curEquip1 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType1);
                            curEquip2 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType3);
                        }
                        else if (slot == EquipmentSlot.EmphasisType3)
                        {
                            curEquip1 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType1);
                            curEquip2 = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.EmphasisType2);
                        }
                        if (curEquip1 != null)
                        {
                            EProps equip1 = LBase.Get<EProps>(curEquip1.PropsID);
                            if (equip1.UniqueType == uType)
                            {
                                res = 2;
                            }
                        }
                        if (curEquip2 != null && res == 0)
                        {
                            EProps equip2 = LBase.Get<EProps>(curEquip2.PropsID);
                            if (equip2.UniqueType == uType)
                            {
                                res = 2;
                            }
                        }
                    }
                }

            }

            return res;
        }

        /// <summary>
        /// 设置角色装甲类型
        /// </summary>
        /// <param name="EquipmentList">角色装备</param>
        /// <param name="initType">角色装甲</param>
        /// <returns></returns>
        public static ArmorType SetArmorType(List<IMRoleEquipment> EquipmentList, ArmorType initType)
        {
            // The first accessory in list order whose UniqueType is Armor decides. Otherwise a
            // Body item with that UniqueType decides, otherwise initType, which also covers an
            // empty list.
            ArmorType armorType = initType;

            if (EquipmentList.Count > 0)
            {
                IMRoleEquipment bodyEquip = EquipmentList.FirstOrDefault(e => e.Slot == EquipmentSlot.Body);
                EProps bodyProp = null;
                if (bodyEquip != null)
                {
                    bodyProp = LBase.Get<EProps>(bodyEquip.PropsID);
                }
                IMRoleEquipment armorEquip = null;
                EProps armorProp = null;
                List<IMRoleEquipment> Equipments = ((EquipmentList.Where(e => e.Slot == EquipmentSlot.EmphasisType1 || e.Slot == EquipmentSlot.EmphasisType2 || e.Slot == EquipmentSlot.EmphasisType3)).ToList());
                for (int i = 0; i < Equipments.Count; i++)
                {
                    EProps prop = LBase.Get<EProps>(Equipments[i].PropsID);
                    if (prop.UniqueType == UniquenessType.Armor)
                    {
                        armorEquip = Equipments[i];
                        armorProp = prop;
                        break;
                    }
                }

                if (armorProp != null && armorProp.UniqueType == UniquenessType.Armor)
                {
                    //装备栏上该装备的装甲属性
                    armorType = GetEquipmentArmorType(armorEquip);
                }
                else if (bodyProp != null && bodyProp.UniqueType == UniquenessType.Armor)
                {
                    armorType = GetEquipmentArmorType(bodyEquip);
                }
            }

            return armorType;
        }


        public static ArmorType GetEquipmentArmorType(IMRoleEquipment Equipment)
        {
            // Prefers the item's own attribute armor type when positive. Otherwise it scans the
            // item's passive skills, then each skill's '|'-separated status IDs, and takes the
            // first status whose attribute has a positive armor type. Falls back to
            // ArmorType.Body.
            ArmorType type = ArmorType.Body;
            if (Equipment.Attribute.ArmorType.GetHashCode() > 0)
            {
                type = Equipment.Attribute.ArmorType;
            }
            else
            {
                bool ishave = false;
                if (!String.IsNullOrEmpty(Equipment.PropsPassiveSkillIDs))
                {
                    string[] ids = Equipment.PropsPassiveSkillIDs.Split('|');
                    foreach (string sid in ids)
                    {
                        EPassiveSkills epassiveSkills = LBase.Get<EPassiveSkills>(int.Parse(sid));

                        if (epassiveSkills != null && !String.IsNullOrEmpty(epassiveSkills.CharStatusIDs))
                        {
                            string[] statusIDs = epassiveSkills.CharStatusIDs.Split('|');
                            foreach (string tid in statusIDs)
                            {
                                ECharStatusModel echar = LBase.Get<ECharStatusModel>(int.Parse(tid));
                                if (echar != null && echar.FightAttribute != null && echar.FightAttribute.ArmorType.GetHashCode() > 0)
                                {
                                    ishave = true;
                                    type = echar.FightAttribute.ArmorType;
                                    break;
                                }
                            }
                        }
                        // Ends the outer loop once a type has been found.
                        if (ishave)
                        {
                            break;
                        }

                    }
                }
            }

            return type;
        }

        /// <summary>
        /// 清除角色的替身
        /// </summary>
        public static void ClearReplisome()
        {
            // Destroys at once every GameObjectBase in the scene whose SkillCaster is not its own
            // object. It then removes invincibility and negative statuses from the player and
            // starts the component's delayed clean-up, waiting one unscaled frame time. Does
            // nothing when there is no player.
            GameObject player = GetCurrentPlayer();
            if (player == null)
            {
                return;
            }
            GameObjectBase[] gameObjectBaseList = UnityEngine.Object.FindObjectsOfType<GameObjectBase>();
            foreach (GameObjectBase gameObjectBase in gameObjectBaseList)
            {
                //只要不是自身都干掉
                if (gameObjectBase.SkillCaster != gameObjectBase.gameObject)
                {
                    UnityEngine.Object.DestroyImmediate(gameObjectBase.gameObject);
                }
            }
            //清除各种无敌状态
            Status.ClearCurrentStatusFuncEventList(StatusFuncType.Invincible, player);
            //清除所有负面状态
            Status.ClearAllDebuffer(player);
            player.GetComponent<CharInstanceModel>().StartCoroutine(player.GetComponent<CharInstanceModel>().DelayClearReplisome(Time.unscaledDeltaTime));
        }

        /// <summary>
        /// 5秒伤害统计计算 只在受到伤害的时候更新
        /// </summary>
        /// <param name="hpchange">伤害</param>
        public static void S5HurtCheck(int hpchange)
        {
            // Logs the absolute HP change with Time.time, drops entries older than five seconds,
            // and reports the total for the window. Example: hits of 10 at t=1, 20 at t=4 and 30
            // at t=7 give 50 at t=7, because only t=1 falls before 2.
            TimeHurtPool.Add(new PlayerTimeHurt
            {
                Time = Time.time,
                Hurt = Mathf.Abs(hpchange)
            });

            TimeHurtPool.RemoveAll(c => c.Time < Time.time - 5);

            int hurtTotal = TimeHurtPool.Sum(c => c.Hurt);
            LAchievement.DoAchievement(AchievementType.S5TotalHurt, hurtTotal, 0, null);
        }

        /// <summary>
        /// 属性定义
        /// </summary>
        /// <param name="type">属性</param>
        /// <returns></returns>
        public static string GetAttributeDefind(string type)
        {
            // Compares the enum name of AttrType with type, case-sensitively. Returns null when
            // nothing matches.
            string value = null;
            EAttributeDefind eAttributeDefind = LBase.ListAllObject<EAttributeDefind>().FirstOrDefault(a => a.AttrType.ToString() == type);
            if (eAttributeDefind != null)
            {
                value = eAttributeDefind.AttrDefind;
            }
            return value;
        }
    }







}
