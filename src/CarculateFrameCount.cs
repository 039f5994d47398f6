/*
 * Runs in the editor too, and converts the object's world X scale into the number of frames needed
 * to move across it.
 */
using UnityEngine;
using Assets.Scripts.Model;
/// <summary>
/// 使用编辑器模式，根据人物在当前缩放下的左右位移距离，计算需要执行的下一次移动的帧数
/// </summary>
[ExecuteInEditMode]
public class CarculateFrameCount : MonoBehaviour {
    public float NeedFrameCount;
    public float MovePower = 2400f;
    public MoveType MoveType = MoveType.Run;
    void Start() {

    }
    void Update() {
        float current = transform.lossyScale.x;
        float power = MovePower / 461f;
        if (MoveType == MoveType.Walk) {
            power *= 0.3f;//步行移速为跑步移速的30%
        }
        // For example, MovePower 2400 and scale 1 give 1 / (2400 / 461) × 60 ≈ 11.5 frames.
        float distance = current / power;//X轴单位移动距离需要的帧数
        NeedFrameCount = distance * 60;
    }
}
