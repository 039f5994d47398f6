/*
 * Each frame after Update, this code flags a fresh press of any of six navigation or confirm
 * inputs by setting countBool and zeroing count. It then restyles the attribute panel's child
 * labels and writes the current map name. Next it reads the selected ID from the NewUICtr on
 * Father. For IDs 180 or 181 it fills four rows of AttributeIntroduces with percentage values from
 * RoleStatus.FightAttribute and lays them out as two columns. GetPropColor separately maps an item
 * or equipped item to a tint by its quality.
 */
using System;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Entity;
using Assets.Scripts.Model.InstanceModel;
using Assets.Scripts.Model.Logic;
using UnityEngine;

public partial class AttributeNumberUpdate : MonoBehaviour
{
	private void LateUpdate()
	{
		// Six separate checks each set the same two fields, so pressing several of these inputs in
		// one frame has the same effect as pressing one.
		if (InputManager.HaveInput(InputCode.Left, KeyPressType.Down))
		{
			this.countBool = true;
			this.count = 0;
		}
		if (InputManager.HaveInput(InputCode.Right, KeyPressType.Down))
		{
			this.countBool = true;
			this.count = 0;
		}
		if (InputManager.HaveInput(InputCode.Up, KeyPressType.Down))
		{
			this.countBool = true;
			this.count = 0;
		}
		if (InputManager.HaveInput(InputCode.Down, KeyPressType.Down))
		{
			this.countBool = true;
			this.count = 0;
		}
		if (InputManager.HaveInput(InputCode.UIEnter, KeyPressType.Down))
		{
			this.countBool = true;
			this.count = 0;
		}
		if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down))
		{
			this.countBool = true;
			this.count = 0;
		}
		// Styling is reapplied every frame by child index, so reordering AttributeNumberMain's
		// children in the hierarchy changes which label gets which size, width or alignment.
		// Children 4, 8 and 11 are right-aligned at widths 170, 220 and 330, and child 5 is
		// left-aligned at 170.
		this.AttributeNumberMain.transform.GetChild(2).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(3).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(4).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(4).GetComponent<UILabel>().width = 170;
		this.AttributeNumberMain.transform.GetChild(4).GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
		this.AttributeNumberMain.transform.GetChild(5).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(5).GetComponent<UILabel>().width = 170;
		this.AttributeNumberMain.transform.GetChild(5).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
		this.AttributeNumberMain.transform.GetChild(6).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(7).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(8).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(8).GetComponent<UILabel>().width = 220;
		this.AttributeNumberMain.transform.GetChild(8).GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
		this.AttributeNumberMain.transform.GetChild(9).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(10).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(11).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(11).GetComponent<UILabel>().width = 330;
		this.AttributeNumberMain.transform.GetChild(11).GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
		this.AttributeNumberMain.transform.GetChild(12).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(16).GetComponent<UILabel>().fontSize = 23;
		this.AttributeNumberMain.transform.GetChild(16).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
		this.AttributeNumberMain.transform.GetChild(17).GetComponent<UILabel>().fontSize = 23;
		// The map line is rebuilt each frame from LMapStatus.GetCurrentGate(), so it follows map
		// changes without a separate refresh call.
		this.AttributeNumberMain.transform.GetChild(17).GetComponent<UILabel>().text = "[/u]Mapa Atual: " + LMapStatus.GetCurrentGate().UIShowName + "[/u]";
		this.AttributeNumberMain.transform.GetChild(17).GetComponent<UILabel>().width = 750;
		this.AttributeNumberMain.transform.GetChild(17).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
		this.AttributeNumberMain.transform.GetChild(13).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.transform.GetChild(14).GetComponent<UILabel>().fontSize = 25;
		this.AttributeNumberMain.GetComponent<UILabel>().fontSize = 27;
		this.AttributeIntroduces.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().fontSize = 18;
		string select = this.Father.GetComponent<NewUICtr>().Select;
		// The selected ID comes from the NewUICtr component on Father and decides whether the
		// introduction rows below are rewritten.
		int selectID = this.Father.GetComponent<NewUICtr>().SelectID;
		// The outer test also admits 10 through 25, but only the inner test for 180 or 181 does
		// any work, so any other ID ends the method after the styling above.
		if ((selectID >= 10 && selectID <= 25) || (selectID >= 180 && selectID <= 181))
		{
			if (selectID == 180 || selectID == 181)
			{
				// ID 180 shows the four damage-add values, and 181 the four damage-derate values.
				// Each row is the display name from GetAttributeDefind, a colon, then the value
				// times 100 with one decimal; for example, 0.125 becomes "12.5%".
				if (selectID == 180)
				{
					this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("SwordDamageAdd") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.SwordDamageAdd * 100.0) + "%";
					this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("EnergyDamageAdd") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.EnergyDamageAdd * 100.0) + "%";
					this.AttributeIntroduces.transform.GetChild(4).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("BlowDamageAdd") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.BlowDamageAdd * 100.0) + "%";
					this.AttributeIntroduces.transform.GetChild(5).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("ChaosDamageAdd") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.ChaosDamageAdd * 100.0) + "%";
				}
				else
				{
					this.AttributeIntroduces.transform.GetChild(2).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("SwordDamageDerate") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.SwordDamageDerate * 100.0) + "%";
					this.AttributeIntroduces.transform.GetChild(3).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("EnergyDamageDerate") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.EnergyDamageDerate * 100.0) + "%";
					this.AttributeIntroduces.transform.GetChild(4).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("BlowDamageDerate") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.BlowDamageDerate * 100.0) + "%";
					this.AttributeIntroduces.transform.GetChild(5).transform.GetChild(0).GetComponent<UILabel>().text = this.RoleStatus.FightAttribute.GetAttributeDefind("ChaosDamageDerate") + ":" + string.Format("{0:F1}", this.RoleStatus.FightAttribute.ChaosDamageDerate * 100.0) + "%";
				}
				// The four row sprites get alpha 1 and are enabled, then disabled again within the
				// same frame, so they end this method disabled while their child labels keep the
				// text set above.
				this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().alpha = 1f;
				this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().alpha = 1f;
				this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().alpha = 1f;
				this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().alpha = 1f;
				this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = true;
				this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = true;
				this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = true;
				this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = true;
				this.AttributeIntroduces.transform.GetChild(5).GetComponent<UISprite>().enabled = false;
				this.AttributeIntroduces.transform.GetChild(4).GetComponent<UISprite>().enabled = false;
				this.AttributeIntroduces.transform.GetChild(3).GetComponent<UISprite>().enabled = false;
				this.AttributeIntroduces.transform.GetChild(2).GetComponent<UISprite>().enabled = false;
				// Rows 2 and 4 form the left column at x -490, on lines y 46 and y 9. Each label
				// inside a row is moved right by half its width plus 10.
				this.AttributeIntroduces.transform.GetChild(2).transform.localPosition = new Vector3(-490f, 46f, 0f);
				// Width is read after the text was set, so the layout follows the label's current
				// width. width / 2 is integer division, so an odd width drops half a unit.
				int width = this.AttributeIntroduces.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().width;
				this.AttributeIntroduces.transform.GetChild(2).GetChild(0).localPosition = new Vector3((float)(width / 2) + 10f, 1f, 0f);
				float x = this.AttributeIntroduces.transform.GetChild(2).localPosition.x;
				// The right column starts after row 2's label plus a 30 gap. For example, a width
				// of 200 gives -490 + 200 + 30 = -260.
				this.AttributeIntroduces.transform.GetChild(3).localPosition = new Vector3(x + (float)width + 30f, 46f, 0f);
				width = this.AttributeIntroduces.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().width;
				// Labels in the right column use a 50 offset instead of 10.
				this.AttributeIntroduces.transform.GetChild(3).GetChild(0).localPosition = new Vector3((float)(width / 2) + 50f, 1f, 0f);
				this.AttributeIntroduces.transform.GetChild(4).transform.localPosition = new Vector3(-490f, 9f, 0f);
				width = this.AttributeIntroduces.transform.GetChild(4).GetChild(0).GetComponent<UILabel>().width;
				this.AttributeIntroduces.transform.GetChild(4).GetChild(0).localPosition = new Vector3((float)(width / 2) + 10f, 1f, 0f);
				// Row 5 copies row 3's x, so both right-column rows line up with each other,
				// spaced only by row 2's label width.
				this.AttributeIntroduces.transform.GetChild(5).localPosition = new Vector3(this.AttributeIntroduces.transform.GetChild(3).localPosition.x, 9f, 0f);
				width = this.AttributeIntroduces.transform.GetChild(5).GetChild(0).GetComponent<UILabel>().width;
				this.AttributeIntroduces.transform.GetChild(5).GetChild(0).localPosition = new Vector3((float)(width / 2) + 50f, 1f, 0f);
				// Child 7 is cleared and ItemObjPic hidden before returning.
				this.AttributeIntroduces.transform.GetChild(7).GetComponent<UILabel>().text = string.Empty;
				this.ItemObjPic.SetActive(false);
				return;
			}
		}
	}

	/// <summary>
	/// The type checks compare exact runtime types, so an instance of a subclass of either type
	/// gets the default white. A null prop throws when GetType is called.
	/// </summary>
	public Color GetPropColor(object prop)
	{
		// The default is opaque white. It is returned for unknown types, unknown prop IDs and
		// non-equipment items.
		Color color = new Color(1f, 1f, 1f);
		if (prop.GetType() == typeof(IMRoleProps))
		{
			IMRoleProps iMRoleProps = (IMRoleProps)prop;
			// The definition is looked up by the prop's ID. A missing definition returns white
			// straight away.
			EProps eProps = LBase.Get<EProps>(iMRoleProps.PropID);
			if (eProps == null)
			{
				return color;
			}
			// Only equipment is tinted. Legend gives orange (1, 0.588, 0.023), Ordinary gives
			// white, and any other quality gives light blue (0.537, 0.812, 1).
			if (eProps.Type == PropsType.Equipment)
			{
				if (iMRoleProps.quality == QualityType.Legend)
				{
					color = new Color(1f, 0.588f, 0.023f, 1f);
				}
				else if (iMRoleProps.quality == QualityType.Ordinary)
				{
					color = new Color(1f, 1f, 1f, 1f);
				}
				else
				{
					color = new Color(0.537f, 0.812f, 1f, 1f);
				}
			}
		}
		else if (prop.GetType() == typeof(IMRoleEquipment))
		{
			// Equipped items follow the same mapping, reading PropsID and Quality in place of
			// PropID and quality.
			IMRoleEquipment iMRoleEquipment = (IMRoleEquipment)prop;
			EProps eProps = LBase.Get<EProps>(iMRoleEquipment.PropsID);
			if (eProps == null)
			{
				return color;
			}
			if (eProps.Type == PropsType.Equipment)
			{
				if (iMRoleEquipment.Quality == QualityType.Legend)
				{
					color = new Color(1f, 0.588f, 0.023f, 1f);
				}
				else if (iMRoleEquipment.Quality == QualityType.Ordinary)
				{
					color = new Color(1f, 1f, 1f, 1f);
				}
				else
				{
					color = new Color(0.537f, 0.812f, 1f, 1f);
				}
			}
		}
		return color;
	}
}
