/*
 * Holds a direction, an integer strength, a lasttime value and a source GameObject.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
public class UnceasingForceInfo
{
	public Vector3 Dir = Vector3.zero;
	public int ForcePow = 0;
	public float lasttime = 0;
	public GameObject Powerobj = null;
}
