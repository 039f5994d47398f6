/*
 * Bare record of an effect's ID, GameObject, scale flag and progress time.
 */
using UnityEngine;

class PlayingEffInfo
{
    public int ID;
    public GameObject obj;
    public bool IsScale;
    public float ProgressTime;
}
