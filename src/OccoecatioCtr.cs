/*
 * Keeps a blackout overlay, the object named "OccoecatioPic", together with its child boundary
 * sprite, moving with the player on screen. Each Update maps the player's world position through
 * the main camera to screen space and then into the UI camera's world space. It compares that
 * point with the one LateUpdate stored on the previous frame, and tweens the overlay toward its
 * start position shifted by the difference. OpenOccoecatio restarts the fades of the overlay and
 * the child. Update hides the child once the overlay's alpha leaves 1, and resets everything when
 * alpha reaches 0 or the player has the InvalidOccoecatio status.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Model.Logic;
using Assets.Scripts.Model.Entity;

/// <summary>
/// 专属黑幕
/// </summary>
public class OccoecatioCtr : MonoBehaviour {
    private float AlphaNum;
    private GameObject Player, UICamera;  //主角
    /// <summary>
    /// x, y and z hold the overlay's position at Start, and MoveX and MoveY hold the movement since
    /// the last frame.
    /// </summary>
    private float x, y, z,MoveX,MoveY;        //镜像初始坐标值
    private float starx, stary;
    /// <summary>
    /// Written in LateUpdate and read in the next Update. It stays the zero vector until the first
    /// LateUpdate that finds a UI camera.
    /// </summary>
    private Vector3 pvLast;//玩家前一个屏幕坐标
	void Start () {
        x = gameObject.transform.position.x;
        y = gameObject.transform.position.y;
        z = gameObject.transform.position.z;
        Player = LPlayerStatus.GetCurrentPlayer();
    }
    void Update() {
        Player = LPlayerStatus.GetCurrentPlayer();
        if (Player== null)
        {
            return;
        }
            if (this.gameObject.activeInHierarchy)
            {
                AlphaNum = gameObject.GetComponent<UISprite>().alpha;
                // Hierarchy path to the UI camera object: the first child of the parent's first
                // child.
                UICamera = gameObject.transform.parent.GetChild(0).GetChild(0).gameObject;
                var screenPos = UnityEngine.Camera.main.WorldToScreenPoint(Player.transform.position);
                // z is set to 0 so that ScreenToWorldPoint takes the point at zero distance from
                // the UI camera.
                screenPos.z = 0;
                Vector3 pvNow = UICamera.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
                MoveX = pvNow.x - pvLast.x;
                MoveY = pvNow.y - pvLast.y;
                // The offset is only this frame's movement, not a running total. A player who
                // moved 0.02 units since the last frame gives a target 0.02 from the start
                // position, and a player standing still sends the overlay back to its start.
                gameObject.transform.DOMove(new Vector3(x + MoveX, y + MoveY, z), 0.4f);
                //视野边界
                if (AlphaNum != 1)
                {
                    gameObject.transform.GetChild(0).GetComponent<UISprite>().enabled = false;
                    gameObject.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;

                }

                //需要重置
                if (AlphaNum == 0)
                {
                    gameObject.GetComponent<UISprite>().enabled = false;
                    gameObject.GetComponent<UISprite>().alpha = 1;
                }

                if(Player.GetComponent<CharInstanceModel>()!=null&&Player.GetComponent<CharInstanceModel>().IsHaveCurrentStatus(StatusFuncType.InvalidOccoecatio))
                {
                    gameObject.transform.GetChild(0).GetComponent<UISprite>().enabled = false;
                    gameObject.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
                    gameObject.GetComponent<UISprite>().enabled = false;
                    gameObject.GetComponent<UISprite>().alpha = 1;
                }
            }
        }
    void LateUpdate()
    {
        if (Player == null)
        { 
            return;
        }
        if (UICamera == null)
        {
            return;
        }
        var screenPos = UnityEngine.Camera.main.WorldToScreenPoint(Player.transform.position);
        screenPos.z = 0;
        // Stored after all Update calls of the frame, so the next Update measures movement across
        // exactly one frame.
        pvLast = UICamera.GetComponent<Camera>().ScreenToWorldPoint(screenPos); //玩家前一帧坐标

    }
    /// <summary>
    /// 开启黑幕
    /// </summary>
    /// <param name="delay">开启效果的延迟时间</param>
    /// <param name="duration">渐变时间</param>
    public static void OpenOccoecatio(float delay,float duration) {
        var imageObject = GameObject.Find("OccoecatioPic");
        if (imageObject == null)
        {
            return;
        }
        if (!imageObject.GetComponent<UISprite>().enabled)
        {
            imageObject.GetComponent<UISprite>().enabled = true;
            var tween = imageObject.GetComponent<TweenAlpha>();
            tween.delay = delay;//延迟开启时间
            tween.duration = duration;//渐变时间
            tween.enabled = true;
            tween.ResetToBeginning();
        }
        else {
            imageObject.GetComponent<UISprite>().alpha = 1;//重置状态
            var tween=imageObject.GetComponent<TweenAlpha>();
            tween.delay = delay;//延迟开启时间
            tween.duration = duration;//渐变时间
            tween.enabled = true;
            tween.ResetToBeginning();
        }
        
        // The child boundary sprite is enabled and its own fade is restarted every time, whichever
        // branch ran above.
        imageObject.transform.GetChild(0).GetComponent<UISprite>().enabled = true;
        imageObject.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = true;
        imageObject.transform.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();

    }
    /// <summary>
    /// 关闭黑幕
    /// </summary>
    public static void CloseOccoecatio()
    {
        var imageObject = GameObject.Find("OccoecatioPic");
        if (imageObject == null)
        {
            return;
        }
        imageObject.transform.GetChild(0).GetComponent<UISprite>().enabled = false;
        imageObject.transform.GetChild(0).GetComponent<TweenAlpha>().enabled = false;
        imageObject.GetComponent<UISprite>().enabled = false;
        imageObject.GetComponent<UISprite>().alpha = 1;

    }
}
