using UnityEngine;

/// <summary>
/// Gives every button under the scene list grid a hover sprite, and restores the idle sprite when
/// the pointer leaves.
/// </summary>
public class ButtonCallBack : MonoBehaviour
{
    public GameObject button;
    private bool onlyone = true;

    void Awake()
    {
    }

    void Start()
    {
        GameObject Grid = GameObject.Find("Panel/SceneListHead/SceneListBack/ScrollList/Grid");
        if (Grid != null)
            for (int i = 0; i < Grid.transform.childCount; i++)
                UIEventListener.Get(Grid.transform.GetChild(i).gameObject).onHover = ButtonHover;
        else
            Debug.Log("Can not find Grid");
    }

    void Update()
    {
        // Hooks the handlers again once, on a frame whose count is a multiple of 5, so buttons
        // added to the grid after Start are covered; assigning onHover replaces the handler
        // instead of stacking it.
        if (Time.frameCount % 5 == 0 && onlyone)
        {
            //启动按钮响应
            onlyone = false;
            GameObject Grid = GameObject.Find("Panel/SceneListHead/SceneListBack/ScrollList/Grid");
            if (Grid != null)
                for (int i = 0; i < Grid.transform.childCount; i++)
                    UIEventListener.Get(Grid.transform.GetChild(i).gameObject).onHover = ButtonHover;
            else
                Debug.Log("Can not find Grid");
        }
    }

    /// <summary>
    /// isHovered is true on hover enter; on exit a button named "clock" goes back to a separate sprite,
    /// and every other button goes back to the normal one.
    /// </summary>
    void ButtonHover(GameObject button, bool isHovered)
    {
        if (isHovered)
            button.GetComponent<UISprite>().spriteName = "anniuhuaguo";
        else if (button.name != "clock")
            button.GetComponent<UISprite>().spriteName = "anniuputong";
        else
            button.GetComponent<UISprite>().spriteName = "anniusuoding";
    }
}
