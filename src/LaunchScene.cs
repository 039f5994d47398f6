/*
 * Requires an invite code before startup continues. Clicking the check button rejects empty input
 * and passes the code to ShareCtr.BeginCheckCode, which works on the shared m_ViewMode. Update
 * polls m_ViewMode.CheckState each frame and shows a matching status message. On Succeed, it loads
 * the Logo_fh scene once m_StandingTime exceeds m_MaxStandingTime.
 */
using UnityEngine;
using Assets.Scripts.Model.Logic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Assets.Scripts.InstanceModel;
using Assets.Scripts.Controller;

public class LaunchScene : MonoBehaviour
{
    public Text ErrMsg;
    public Button BtnCheck;
    public InputField IptYQCode;

    /// <summary>
    /// 最大驻留时间
    /// </summary>
    public float m_MaxStandingTime = 1f;

    /// <summary>
    /// This timer accumulates from the first frame, not from the click, so a quick success still
    /// waits until the scene has run longer than m_MaxStandingTime.
    /// </summary>
    private float m_StandingTime = 0f;

    private SerialNumberInstanceModel m_ViewMode = new SerialNumberInstanceModel();

    // Use this for initialization
    void Start()
    {
        EventListener.Get(BtnCheck.gameObject).onClick  = OnBtnCheckClicked;


    }

    private void OnBtnCheckClicked(GameObject sender)
    {

        if (string.IsNullOrEmpty(IptYQCode.text))
        {
            ErrMsg.text = "请输入邀请码！";
            return;
        }

        ShareCtr.BeginCheckCode(this, m_ViewMode, IptYQCode.text);
    }

    // Update is called once per frame
    void Update()
    {
        this.m_StandingTime += Time.deltaTime;

        if (this.m_ViewMode.CheckState == SerialNumberCheckState.Loading)
        {

        }
        else if (this.m_ViewMode.CheckState == SerialNumberCheckState.Checking)
        {
            ErrMsg.text = "开始验证邀请码......";
        }
        else if (this.m_ViewMode.CheckState == SerialNumberCheckState.NetError)
        {
            ErrMsg.text = "网络错误，请检查网络!";
        }
        else if (this.m_ViewMode.CheckState == SerialNumberCheckState.CheckError)
        {
            ErrMsg.text = "邀请码不正确!";
        }
        else if (this.m_ViewMode.CheckState == SerialNumberCheckState.Succeed)
        {
            ErrMsg.text = "验证成功!";
            if (this.m_StandingTime > this.m_MaxStandingTime)
            {
                // Disabling this component stops Update, so LoadScene is not called again on later
                // frames.
                this.enabled = false;
                SceneManager.LoadScene("Logo_fh");
            }
        }

    }
}
