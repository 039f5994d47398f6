// Stand-in for NGUI's UIWidgetContainer: the base of toggles, bars, buttons and grids.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
