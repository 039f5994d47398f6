/*
 * Raises the alpha cutoff of every skinned-mesh material on this object and its children from its
 * starting value up to 1. Start records each material's _Cutoff in renderer and material order.
 * Update raises each value with time, clamps it at 1, and writes it back through DeadCutoff while
 * any value is still below 1. When all values reach 1, an object whose name contains "Dead" is
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Model.Logic;
using System;
using Assets.Scripts.Model.Entity;
using Lemon;
using Assets.Scripts.Model.DAL;

public class CutoffCtr : MonoBehaviour
{
    public List<float> StartCutoff = new List<float>();
    private List<float> CurrentCutoff = new List<float>();
    // Use this for initialization
    void Start()
    {
        foreach (SkinnedMeshRenderer meshRenderer in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            Material[] materials = meshRenderer.materials;
            for (int i = 0; i < materials.Length; i++)
            {
                if (materials[i].HasProperty("_Cutoff"))
                {
                    StartCutoff.Add(materials[i].GetFloat("_Cutoff"));
                }
            }
        }
        CurrentCutoff.AddRange(StartCutoff);
    }

    // Update is called once per frame
    void Update()
    {
        bool isEnd = true;
        // With no cutoff materials the list is empty, isEnd stays true, and a "Dead" object is
        // destroyed on its first Update.
        for (int i = 0; i < CurrentCutoff.Count; i++)
        {
            // Cutoff rises one unit per second of scaled time, so a value that starts at 0.5
            // reaches 1 after about half a second.
            CurrentCutoff[i] += Time.deltaTime;
            CurrentCutoff[i] = Mathf.Min(CurrentCutoff[i], 1);

            if (isEnd)
            {
                if (CurrentCutoff[i] < 1)
                {
                    isEnd = false;
                }
            }
        }
        if (isEnd)
        {
                // An object without "Dead" in its name stays, and this check repeats every frame.
                if (name.Contains("Dead"))
                {
                    Destroy(gameObject);
                }
        }
        else
        {
            DeadCutoff();
        }
    }

    public void DeadCutoff()
    {
        // index walks the renderers and materials in the same order Start used, so each cutoff
        // material gets its own CurrentCutoff entry.
        int index = 0;
        foreach (SkinnedMeshRenderer meshRenderer in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            Material[] materials = meshRenderer.materials;
            // An exception in one renderer's materials is ignored, and the loop goes on with the
            // next renderer.
            try
            {
                for (int i = 0; i < materials.Length; i++)
                {
                    if (materials[i].HasProperty("_Cutoff"))
                    {
                        materials[i].SetFloat("_Cutoff", CurrentCutoff[index]);
                        index++;
                    }
                }
            }
            catch (Exception)
            {
            
            }
            
        }
    }
}
