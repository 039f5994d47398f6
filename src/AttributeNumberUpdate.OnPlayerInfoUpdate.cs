/*
 * Copies a player's basic attributes from an event payload into named text labels held by the
 * interface controller, showing some of them as percentages. The handler checks two panels, with
 * IDs 85 and 86, one after the other. For each panel that is visible, it looks up eighteen labels
 * by name, sets the Content of each label's MyText component, and then calls UpdateInterface. The
 * two blocks are identical except for the panel ID, so a change to a label, field or format has to
 * be made in both.
 */
using System;
using Assets.Scripts.Model.Entity;
using Lemon;
using UnityEngine;
using UnityEngine.UI;

public partial class AttributeNumberUpdate : MonoBehaviour
{
    /// <summary>
    /// Takes the (sender, args) shape of an event handler. The sender is never read, and every
    /// displayed value comes from args.BasicInfo.
    /// </summary>
    public void OnPlayerInfoUpdate(object sender, PlayerEventArgs args)
    {
        // The controller is fetched once here, and its Interfaces collection is then used for both
        // panel checks and all the label lookups below.
        var interfaceController = InterfaceController.GetInterfaceController();
        var count1 = 0;
        var count2 = 0;
        if (count1 == 0)
        {
            // Find returns the first entry whose ID is 85. The result is read without a null
            // check, so the handler depends on such an entry being present every time it runs.
            var panel = interfaceController.Interfaces.Find(c => c.ID == 85);
            // When panel 85 is hidden, none of its labels are written and no refresh is requested
            // for it, so they keep whatever content they held before.
            if (panel.IsVisable == true)
            {
                // Each label is found by its Name, taking the first match in Interfaces. The
                // strings must match the entries exactly, including the spellings Critial and
                // Destory. If no entry matches, the cast to Component gives null and the
                // GetComponent call below fails.
                var hpLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberHp");
                var mpLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberMp");
                var attackLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberAttack");
                var defenceLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDefence");
                // Critial and CritialNumber are divided by 100f before formatting. For example, a
                // stored 1250 becomes 12.5 and is shown as 12.5%.
                var criticalLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberCritial");
                var criticalNumberLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberCritialNumber");
                var toleranceLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberTolerance");
                var destroyLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDestory");
                var sunderLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberSunder");
                var hpRevertSpeedLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberHpRevertSpeed");
                var mpRevertSpeedLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberMpRevertSpeed");
                // Move speed and jump count are read from MPMoveSpeed and MPJumpMaxNumber on
                // BasicInfo. When renaming, follow those property names rather than the label
                // names.
                var moveSpeedLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberMoveSpeed");
                var jumpNumberLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberJumpNumber");
                // The five damage labels from here down take their values multiplied by 100.0 and
                // joined with a percent sign, so a stored 0.25 is shown as 25%. String.Concat
                // formats the number using the current culture.
                var swordDamageAddLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberSwordDamageAdd");
                var blowDamageAddLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberBlowDamageAdd");
                var blowDamageDerateLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberBlowDamageDerate");
                var damageAddLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDamageAdd");
                var damageDerateLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDamageDerate");
                ((Component)hpLabel).GetComponent<MyText>().Content = args.BasicInfo.HPBase.ToString();
                ((Component)mpLabel).GetComponent<MyText>().Content = args.BasicInfo.MPBase.ToString();
                ((Component)attackLabel).GetComponent<MyText>().Content = args.BasicInfo.Attack.ToString();
                ((Component)defenceLabel).GetComponent<MyText>().Content = args.BasicInfo.Defence.ToString();
                ((Component)criticalLabel).GetComponent<MyText>().Content = string.Format("{0}%", args.BasicInfo.Critial / 100f);
                ((Component)criticalNumberLabel).GetComponent<MyText>().Content = string.Format("{0}%", args.BasicInfo.CritialNumber / 100f);
                ((Component)toleranceLabel).GetComponent<MyText>().Content = args.BasicInfo.Tolerance.ToString();
                ((Component)destroyLabel).GetComponent<MyText>().Content = args.BasicInfo.Destory.ToString();
                ((Component)sunderLabel).GetComponent<MyText>().Content = args.BasicInfo.Sunder.ToString();
                ((Component)hpRevertSpeedLabel).GetComponent<MyText>().Content = args.BasicInfo.HpRevertSpeed.ToString();
                ((Component)mpRevertSpeedLabel).GetComponent<MyText>().Content = args.BasicInfo.MpRevertSpeed.ToString();
                ((Component)moveSpeedLabel).GetComponent<MyText>().Content = args.BasicInfo.MPMoveSpeed.ToString();
                ((Component)jumpNumberLabel).GetComponent<MyText>().Content = args.BasicInfo.MPJumpMaxNumber.ToString();
                ((Component)swordDamageAddLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.AttackIncrease * 100.0, "%");
                ((Component)blowDamageAddLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.BombDamageIncrease * 100.0, "%");
                ((Component)blowDamageDerateLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.BombDamageDerate * 100.0, "%");
                ((Component)damageAddLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.DamageIncrease * 100.0, "%");
                ((Component)damageDerateLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.DamageDerate * 100.0, "%");
                // This is called once, after all eighteen labels of this panel have been written,
                // with null for both arguments, so the refresh sees the complete set of new
                // values.
                interfaceController.UpdateInterface((MonoBehaviour)null, null);
            }
        }
        // The second panel is handled independently of the first, so one call can update both
        // panels, only one, or neither, depending on which are visible.
        if (count2 == 0)
        {
            // This is the same lookup as for panel 85, but with ID 86, and it relies in the same
            // way on the entry being present.
            var panel = interfaceController.Interfaces.Find(c => c.ID == 86);
            if (panel.IsVisable == true)
            {
                // These lookups repeat the names used above and search the whole Interfaces
                // collection, not just panel 86. Each one therefore resolves to the same
                // first-matching entry that the first block found.
                var hpLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberHp");
                var mpLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberMp");
                var attackLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberAttack");
                var defenceLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDefence");
                var criticalLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberCritial");
                var criticalNumberLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberCritialNumber");
                var toleranceLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberTolerance");
                var destroyLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDestory");
                var sunderLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberSunder");
                var hpRevertSpeedLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberHpRevertSpeed");
                var mpRevertSpeedLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberMpRevertSpeed");
                var moveSpeedLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberMoveSpeed");
                var jumpNumberLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberJumpNumber");
                // The formatting in this block mirrors the first block line for line. A change to
                // a name, a field or a percent format must be applied in both places to keep the
                // two panels consistent.
                var swordDamageAddLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberSwordDamageAdd");
                var blowDamageAddLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberBlowDamageAdd");
                var blowDamageDerateLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberBlowDamageDerate");
                var damageAddLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDamageAdd");
                var damageDerateLabel = interfaceController.Interfaces.Find(c => c.Name == "AttributeNumberDamageDerate");
                ((Component)hpLabel).GetComponent<MyText>().Content = args.BasicInfo.HPBase.ToString();
                ((Component)mpLabel).GetComponent<MyText>().Content = args.BasicInfo.MPBase.ToString();
                ((Component)attackLabel).GetComponent<MyText>().Content = args.BasicInfo.Attack.ToString();
                ((Component)defenceLabel).GetComponent<MyText>().Content = args.BasicInfo.Defence.ToString();
                ((Component)criticalLabel).GetComponent<MyText>().Content = string.Format("{0}%", args.BasicInfo.Critial / 100f);
                ((Component)criticalNumberLabel).GetComponent<MyText>().Content = string.Format("{0}%", args.BasicInfo.CritialNumber / 100f);
                ((Component)toleranceLabel).GetComponent<MyText>().Content = args.BasicInfo.Tolerance.ToString();
                ((Component)destroyLabel).GetComponent<MyText>().Content = args.BasicInfo.Destory.ToString();
                ((Component)sunderLabel).GetComponent<MyText>().Content = args.BasicInfo.Sunder.ToString();
                ((Component)hpRevertSpeedLabel).GetComponent<MyText>().Content = args.BasicInfo.HpRevertSpeed.ToString();
                ((Component)mpRevertSpeedLabel).GetComponent<MyText>().Content = args.BasicInfo.MpRevertSpeed.ToString();
                ((Component)moveSpeedLabel).GetComponent<MyText>().Content = args.BasicInfo.MPMoveSpeed.ToString();
                ((Component)jumpNumberLabel).GetComponent<MyText>().Content = args.BasicInfo.MPJumpMaxNumber.ToString();
                ((Component)swordDamageAddLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.AttackIncrease * 100.0, "%");
                ((Component)blowDamageAddLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.BombDamageIncrease * 100.0, "%");
                ((Component)blowDamageDerateLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.BombDamageDerate * 100.0, "%");
                ((Component)damageAddLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.DamageIncrease * 100.0, "%");
                ((Component)damageDerateLabel).GetComponent<MyText>().Content = String.Concat(args.BasicInfo.DamageDerate * 100.0, "%");
                // When both panels are visible, the interface is refreshed twice for one event,
                // once after each panel's labels have been written.
                interfaceController.UpdateInterface((MonoBehaviour)null, null);
            }
        }
    }
}
