/*
 * Item definition record holding the stored columns of one prop, plus helpers that derive display
 * data from them. Conditions and events owned by the prop are fetched from LObjectIndex by
 * ModelType.Props and ID, then cached in private fields after the first read. GetRandomAttribute
 * and GetMaterialEnhanceInfo turn the three per-slot intensify IDs into ERandomAttribute rows
 * through LBase.Get, and GetMaterialEnhanceInfo renders them as one text line. GetIcon and
 * GetTypeLab read Type, EquippedPart and UseType to choose an icon name and a slot label, and
 * GetTypeLab also consults LGame.CurrentLanguage.
 */
using System.Collections.Generic;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using Lemon;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Model.Entity
{
    [System.Serializable]
    public class EProps : EBase
    {
        /// <summary>
        /// Also the owner ID that ConditionList and EventList pass to LObjectIndex.
        /// </summary>
        public int ID { get; set; }

        public string Icon { get; set; }

        public string Model { get; set; }

        public string Name { get; set; }

        public string Tag { get; set; }

        public int PropsMaxNum { get; set; }

        public int ShortcutMaxNum { get; set; }

        public string UseRange { get; set; }

        public string Description { get; set; }

        public bool AllowDiscard { get; set; }

        public bool AllowSell { get; set; }

        public bool CanUse { get; set; }

        public double SellPrice { get; set; }

        public QualityType Quality { get; set; }

        /// <summary>
        /// Read by GetIcon and GetTypeLab only when Type is PropsType.Equipment.
        /// </summary>
        public EquipmentType EquippedPart { get; set; }

        public string SkillIDs { get; set; }

        /// <summary>
        /// GetIcon handles Equipment and Book before it looks at UseType, and
        /// GetMaterialEnhanceInfo requires PropsType.Props.
        /// </summary>
        public PropsType Type { get; set; }

        /// <summary>
        /// Chooses the icon in GetIcon for items that are neither Equipment nor Book, and must be
        /// Materials for GetMaterialEnhanceInfo to produce text.
        /// </summary>
        public PropUseType UseType { get; set; }

        public RandomAttributeType SpeacialRanAttr { get; set; }

        public float SpeacialRanAttrValue { get; set; }

        public string Notes { get; set; }

        public int StatusIDs { get; set; }

        public string EquipmentName { get; set; }

        public string FashionHairName { get; set; }

        public int BornMinGold { get; set; }

        public int BornMaxGold { get; set; }

        public int BornMinMastery { get; set; }

        public int BornMaxMastery { get; set; }

        public int AddHPLimit { get; set; }

        public bool IsIngoreQuailty { get; set; }

        public bool IsUseless { get; set; }

        /// <summary>
        /// ERandomAttribute ID for EquipmentType.Weapon; GetMaterialEnhanceInfo treats 0 or below
        /// as no weapon effect.
        /// </summary>
        public int WeaponIntensify { get; set; }

        /// <summary>
        /// ERandomAttribute ID for EquipmentType.Body, with the same rule that 0 or below means
        /// none.
        /// </summary>
        public int ClothesIntensify { get; set; }

        /// <summary>
        /// ERandomAttribute ID for EquipmentType.Boots, with the same rule that 0 or below means
        /// none.
        /// </summary>
        public int BootsIntensify { get; set; }

        public UniquenessType UniqueType { get; set; }

        /// <summary>
        /// Loaded once and then served from _ConditionList. While Application.isEditor is true, the
        /// cache is bypassed and the list is queried again on every read.
        /// </summary>
        [NotDataField]
        public List<EGameCondition> ConditionList
        {
            get
            {
                if (_ConditionList == null || Application.isEditor)
                {
                    _ConditionList = LObjectIndex.ListGameConditionByTypeAndOwnerID(ModelType.Props, ID);
                }
                return _ConditionList;
            }
        }

        /// <summary>
        /// Uses the same caching as ConditionList, fetching the events owned by this prop.
        /// </summary>
        [NotDataField]
        public List<EGameEvent> EventList
        {
            get
            {
                if (_EventList == null || Application.isEditor)
                {
                    _EventList = LObjectIndex.ListGameEventByTypeAndOwnerID(ModelType.Props, ID);
                }
                return _EventList;
            }
        }

        /// <summary>
        /// Backing caches for the two lists. Null means not loaded yet, which triggers a query on
        /// the next read.
        /// </summary>
        private List<EGameCondition> _ConditionList;

        private List<EGameEvent> _EventList;

        /// <summary>
        /// Maps a slot to its intensify ID and looks the row up with LBase.Get. Weapon uses
        /// WeaponIntensify, Body uses ClothesIntensify and Boots uses BootsIntensify. Any other
        /// slot returns null without a lookup.
        /// </summary>
        public ERandomAttribute GetRandomAttribute(EquipmentType eType)
        {
            ERandomAttribute eRandomAttribute = null;
            if (eType == EquipmentType.Weapon)
            {
                eRandomAttribute = LBase.Get<ERandomAttribute>(WeaponIntensify);
            }
            else if (eType == EquipmentType.Body)
            {
                eRandomAttribute = LBase.Get<ERandomAttribute>(ClothesIntensify);
            }
            if (eType == EquipmentType.Boots)
            {
                eRandomAttribute = LBase.Get<ERandomAttribute>(BootsIntensify);
            }
            return eRandomAttribute;
        }

        /// <summary>
        /// 装备的icon
        /// </summary>
        /// <returns></returns>
        public string GetIcon()
        {
            // The result stays empty for an item that is neither equipment nor book and whose
            // UseType is not Materials, Medicine or Others.
            var iconName=string.Empty;
            if (Type==PropsType.Equipment)
            {
                if (EquippedPart==EquipmentType.Weapon)
                {
                    iconName="Icon_WQ";
                }
                else if (EquippedPart==EquipmentType.Boots)
                {
                    iconName = "Icon_XZ";
                }
                else if(EquippedPart==EquipmentType.EmphasisType1)
                {
                    iconName = "Icon_ZJ";
                }
                else
                {
                    // Every other equipped part, including Body and Fashion, falls through to this
                    // icon.
                    iconName = "Icon_YF";
                }
            }
            else if (Type==PropsType.Book)
            {
                iconName = "Icon_SJ";
            } 
            else
            {
                if (UseType==PropUseType.Materials)
                {
                    iconName = "Icon_CL";
                }
                else if (UseType==PropUseType.Medicine)
                {
                    iconName = "Icon_YP";
                }
                else if (UseType==PropUseType.Others)
                {
                    iconName = "Icon_RW";
                }
            }
            return iconName;
        }

        /// <summary>
        /// 类型文字 武器 身体 作战靴之类
        /// </summary>
        /// <returns></returns>
        public string GetTypeLab()
        {
            // The label stays empty for non-equipment items and for equipped parts that have no
            // branch below.
            var typeLab = string.Empty;
            if (Type==PropsType.Equipment)
            {
                if (EquippedPart==EquipmentType.Weapon)
                {
                    // Only the exact value "CH" gives the Chinese label; any other language value
                    // gets the alternative text.
                    if (LGame.CurrentLanguage=="CH")
                    {
                        typeLab="武器";
                    }else{
                        typeLab = "Arma";
                    }
                    
                }
                else if (EquippedPart==EquipmentType.Boots)
                {
                    if (LGame.CurrentLanguage=="CH")
                    {
                        typeLab="作战靴";
                    }
                    else
                    {
                        typeLab = "Botas";
                    }
                    
                }
                else if(EquippedPart==EquipmentType.EmphasisType1)
                {
                    if (LGame.CurrentLanguage=="CH")
                    {
                        typeLab="拓展组件";
                    }
                    else
                    {
                        typeLab = "Componente Extensor";
                    }
                    
                }
                else if (EquippedPart == EquipmentType.Body)
                {
                    if (LGame.CurrentLanguage=="CH")
                    {
                        typeLab="作战服";
                    }
                    else
                    {
                        typeLab = "Corpo";
                    }
                    
                }
                
                else if (EquippedPart == EquipmentType.Fashion)
                {
                    if (LGame.CurrentLanguage=="CH")
                    {
                        typeLab="休闲装";
                    }
                    else
                    {
                        typeLab = "Moda";
                    }
                    
                }
            }
            return typeLab;
        }

        /// <summary>
        /// Builds one line that names, for each slot, the attribute this material enhances, in
        /// weapon, body, boots order, with five spaces between slots. Example: WeaponIntensify 3
        /// and BootsIntensify 7 with ClothesIntensify 0 give "武器: &lt;attribute of row
        /// 3&gt;&lt;tag&gt;     作战靴: &lt;attribute of row 7&gt;&lt;tag&gt;". The result is empty
        /// unless Type is Props, UseType is Materials and at least one of the three IDs is
        /// positive.
        /// </summary>
        public string GetMaterialEnhanceInfo()
        {
            var strInfo = string.Empty;
            if (Type==PropsType.Props&&UseType==PropUseType.Materials)
            {
                if (WeaponIntensify>0||ClothesIntensify>0||BootsIntensify>0)
                {
                     if (WeaponIntensify>0)
                     {
                        var strEquipment="武器";
                        // Here Chinese is the default, and only the exact value "EN" switches to
                        // the alternative label.
                        if (LGame.CurrentLanguage=="EN")
                        {
                            strEquipment="Arma";
                        }
                        strInfo=strEquipment+": ";
                        var rAttribute = LBase.Get<ERandomAttribute>(WeaponIntensify);
                        // If no row is found, the slot label stays in the text with nothing after
                        // it.
                        if (rAttribute!=null)
                        {
                            // A tag suffix comes only from a Tag with exactly three '_'-separated
                            // parts. "X_Y_Z" yields "Z", or " Z" when the language is EN. Tags of
                            // any other shape add nothing.
                            string[] arrTag=rAttribute.Tag.Split(new char[]{'_'});
                            string strTag=string.Empty;
                            if (arrTag.Length==3)
                            {
                                strTag=arrTag[2];
                                if (LGame.CurrentLanguage=="EN")
                                {
                                    strTag=" "+arrTag[2];
                                }
                            }
                            // The attribute text comes from LPlayerStatus.GetAttributeDefind,
                            // called with the enum name of AttributeName, and the tag is appended
                            // after it.
                            strInfo=strInfo+LPlayerStatus.GetAttributeDefind(rAttribute.AttributeName.ToString())+strTag;
                        }
                     }
                     if (ClothesIntensify>0)
                     {
                        var strEquipment="作战服";
                        if (LGame.CurrentLanguage=="EN")
                        {
                            strEquipment="Corpo";
                        }
                        // The five-space separator is inserted only when an earlier slot has
                        // already written text.
                        if (string.IsNullOrEmpty(strInfo))
                        {
                            strInfo=strEquipment+": ";
                        }
                        else
                        {
                            strInfo=strInfo+"     "+strEquipment+": ";
                        }
                        var rAttribute = LBase.Get<ERandomAttribute>(ClothesIntensify);
                        if (rAttribute!=null)
                        {
                            string[] arrTag=rAttribute.Tag.Split(new char[]{'_'});
                            string strTag=string.Empty;
                            if (arrTag.Length==3)
                            {
                                strTag=arrTag[2];
                                if (LGame.CurrentLanguage=="EN")
                                {
                                    strTag=" "+arrTag[2];
                                }
                            }
                            strInfo=strInfo+LPlayerStatus.GetAttributeDefind(rAttribute.AttributeName.ToString())+strTag;
                        }
                     }
                     // Follows the same steps as the weapon and body blocks, using BootsIntensify.
                     if (BootsIntensify>0)
                     {
                        var strEquipment="作战靴";
                        if (LGame.CurrentLanguage=="EN")
                        {
                            strEquipment="Botas";
                        }
                        if (string.IsNullOrEmpty(strInfo))
                        {
                            strInfo=strEquipment+": ";
                        }
                        else
                        {
                            strInfo=strInfo+"     "+strEquipment+": ";
                        }
                        var rAttribute = LBase.Get<ERandomAttribute>(BootsIntensify);
                        if (rAttribute!=null)
                        {
                            string[] arrTag=rAttribute.Tag.Split(new char[]{'_'});
                            string strTag=string.Empty;
                            if (arrTag.Length==3)
                            {
                                strTag=arrTag[2];
                                if (LGame.CurrentLanguage=="EN")
                                {
                                    strTag=" "+arrTag[2];
                                }
                            }
                             strInfo=strInfo+LPlayerStatus.GetAttributeDefind(rAttribute.AttributeName.ToString())+strTag;
                        }
                     }
                }
            }
            return strInfo;
        }
    } 
}
