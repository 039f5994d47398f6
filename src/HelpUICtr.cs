/*
 * Each press of UIOpen turns this object's Camera on or off, which shows or hides the help view;
 * BoolShowHelp holds the current state.
 */
using UnityEngine;

using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.DAL;
public class HelpUICtr : MonoBehaviour {

	bool BoolShowHelp = false;
	void Start () 
	{
		BoolShowHelp = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (InputManager.HaveInput(InputCode.UIOpen, KeyPressType.Down))
		{
			if(!BoolShowHelp)
			{
				BoolShowHelp = true;
				this.gameObject.GetComponent<Camera>().enabled = true;
			}
			else
			{
				BoolShowHelp = false;
				this.gameObject.GetComponent<Camera>().enabled = false;
			}
		}
	}
}
