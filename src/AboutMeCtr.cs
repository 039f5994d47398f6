/*
 * Plays the "ending 0" animation on the Chinese or English animator and reports its end through a
 * callback. Play picks the animator, shows its object and starts the state. Update stops playback
 * on a cancel press or once normalized time reaches 1. Stop hides the object and calls the
 * callback, also when it is called directly.
 */
using Assets.Scripts.Model.Logic;
using UnityEngine;
public class AboutMeCtr : MonoBehaviour {

    public Animator AboutMeAnimatorCH;
    public Animator AboutMeAnimatorEN;
    bool IsPlaying;
    float StartPlayingTime;
    System.Action OnPlayComplated;
    Animator CurrentAnimator;
    void Update() {
        if (!IsPlaying) {
            return;
        }
        if (InputManager.HaveInput(InputCode.UICancel, KeyPressType.Down)) {
            Stop();
        }
        StartPlayingTime += Time.deltaTime;
        // Half a second must pass first, so state info read just after Play is not taken as the
        // end.
        if (StartPlayingTime > 0.5f) {
            if (CurrentAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1) {
                Stop();
            }
        }
    }
    public void Play(System.Action onPlayComplated) {
        IsPlaying = true;
        StartPlayingTime = 0;
        OnPlayComplated = onPlayComplated;
        if (LGame.CurrentLanguage == "CH") {
            CurrentAnimator = AboutMeAnimatorCH;
        } else {
            CurrentAnimator = AboutMeAnimatorEN;
        }
        CurrentAnimator.gameObject.SetActive(true);
        CurrentAnimator.Play("ending 0");
    }
    public void Stop() {
        IsPlaying = false;
        StartPlayingTime = 0;
        if (CurrentAnimator != null) {
            CurrentAnimator.gameObject.SetActive(false);
        }
        if (OnPlayComplated != null) {
            OnPlayComplated();
        }
    }
}
