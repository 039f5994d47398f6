using UnityEngine;

/// <summary>
/// Sits on "UI Root" and holds the UI prefabs that story, plot, tips and dialog code instantiate.
/// </summary>
public class UIPool : MonoBehaviour
{
    public GameObject StorySayUI;

    public GameObject StoryLabel;

    public GameObject PlotRoot;

    public GameObject PlotRootGridAll;

    public GameObject Content;

    public GameObject DialogBox;
}
