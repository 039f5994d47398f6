/*
 * On start, destroys each path in ObjList found under this object's root transform at once; paths
 * not found are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class StartDeleteObjects : MonoBehaviour {

	public List<string> ObjList = new List<string>();

	// Use this for initialization
	void Start () {

		for (var i = 0; i < ObjList.Count; i++)
		{
			var t = this.gameObject.transform.root.Find(ObjList[i]);
			if (t != null)
			{
				GameObject.DestroyImmediate(t.gameObject);
			}
		}

	}
}
