/*
 * Keeps a grid of buff icons in step with the current player's m_CharStatusResList. Start caches
 * the player's CharInstanceModel, the template icon and the grid, and Show needs all three. Show
 * removes icons whose model id is gone from the list and sets blinking on the rest by remaining
 * time. It then clones the template for ids that have no icon yet and repositions the grid.
 * IsHaveStatus and GetRemainingTime both scan the same list by MoldeID.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;
using System.Linq;
using Lemon;
public class BufUICtr : MonoBehaviour {

	private CharInstanceModel playerInstanceModel = null;
	private GameObject template = null;
	private GameObject grid = null;
	void Start () 
	{
		this.playerInstanceModel = LPlayerStatus.GetCurrentPlayer().GetComponent<CharInstanceModel>();
		this.template = this.gameObject.transform.FindChild("Buf_Template").gameObject;
		this.grid = this.gameObject.transform.FindChild("BufGrid").gameObject;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	private void Show()
	{
		var staleIcons = new List<Transform>();
		var idLis = new List<int>();
		for (var i = 0; i < grid.transform.childCount; i++)
		{
			var child = grid.transform.GetChild(i);
			// Icons are named "Buf_<id>" when created below, so the text after the first
			// underscore is the model id.
			var modelid = int.Parse(child.gameObject.name.Split('_')[1]);
			if (!this.IsHaveStatus(modelid))
			{
				staleIcons.Add(child);
			}
			else
			{
				// idLis collects ids that already have an icon, so the creation loop only adds
				// missing ones; because ids are also added there, duplicate list entries still get
				// a single icon.
				idLis.Add(modelid);
				var remainingTime = GetRemainingTime(modelid);
				// Under 5 seconds left, the icon blinks. Otherwise the tween is switched off and
				// alpha is reset to 1, so the icon is not left partly faded.
				if (remainingTime < 5)
				{
					child.GetComponent<TweenAlpha>().enabled = true;
				}
				else
				{
					child.GetComponent<TweenAlpha>().enabled = false;
					child.GetComponent<UISprite>().alpha = 1f;
				}
			}
		}
		foreach (var tr in staleIcons)
		{			
			Destroy(tr.gameObject);
		}
		for (var i = 0; i < this.playerInstanceModel.m_CharStatusResList.Count; i++)
		{
			var cRes = this.playerInstanceModel.m_CharStatusResList[i];
			if (!idLis.Any(c => { return c == cRes.MoldeID; }))
			{
				idLis.Add(cRes.MoldeID);
				var obj = Instantiate(template);
				obj.transform.parent = grid.transform;
				obj.GetComponent<TweenAlpha>().enabled = false;
				obj.name = "Buf_" + cRes.MoldeID;
				obj.transform.localScale = new Vector3(1, 1, 1);
				obj.SetActive(true);
				// When GetModel returns null, the clone keeps the template's sprite.
				if (cRes.GetModel() != null)
				{
					obj.GetComponent<UISprite>().spriteName = cRes.GetModel().Icon;
				}
			}
		}
		grid.GetComponent<UIGrid>().Reposition();
	}
	
	private bool IsHaveStatus(int modelid)
	{
		for (var i = 0; i < this.playerInstanceModel.m_CharStatusResList.Count; i++)
		{
			var cRes = this.playerInstanceModel.m_CharStatusResList[i];
			if(cRes.MoldeID == modelid)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the largest m_CurLastTime among matching entries, or 0 when none match. A stacked
	/// entry (m_AddBufferCount above 1) sets the value to 6. For example, one entry with 3 left
	/// returns 3, and Show makes the icon blink. If that entry has a count of 2, the result is 6
	/// and the icon stays solid.
	/// </summary>
	private float GetRemainingTime(int modelid)
	{
		var mLastTime = 0f;
		for (var i = 0; i < this.playerInstanceModel.m_CharStatusResList.Count; i++)
		{
			var cRes = this.playerInstanceModel.m_CharStatusResList[i];
			if(cRes.MoldeID == modelid)
			{
				if(cRes.m_CurLastTime > mLastTime)
				{
					mLastTime = cRes.m_CurLastTime;
				}
				if(cRes.m_AddBufferCount > 1)
				{
					mLastTime = 6;
				}
			}
		}
		return mLastTime;
	}
}
