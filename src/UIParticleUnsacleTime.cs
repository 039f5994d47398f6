/*
 * Keeps child particle systems and legacy animations moving in real time while Time.timeScale is
 * zero by measuring each frame from realtimeSinceStartup and stepping the effects by hand in
 * Update. Start switches child Animators to unscaled update mode instead. Awake caches the child
 * lists, and RefshList rebuilds them after children change.
 */
using UnityEngine;

public class UIParticleUnsacleTime : MonoBehaviour {
    private float _deltaTime;
    private float _progressTime;
    private float _timeAtLastFrame;    //上一帧的现实时间

    private ParticleSystem[] _particleSystemList;
    private Animation[] _animationList;

    private float _fenzi_1_progressTime;


    public void Awake() {
        _timeAtLastFrame = Time.realtimeSinceStartup;
        _particleSystemList = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        _animationList = gameObject.GetComponentsInChildren<Animation>(true);

    }

    void Start() {
        //update mode for animator must be unscaled time!
        Animator[] animators = GetComponentsInChildren<Animator>(true);
        foreach (Animator animator in animators) {
            animator.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    private void Update() {
        // Real elapsed time is measured because scaled frame time stops while paused.
        _deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame;
        _timeAtLastFrame = Time.realtimeSinceStartup;
        // Both counters grow every frame, paused or not, so a sampled animation shows total
        // elapsed real time.
        _progressTime += _deltaTime;

        _fenzi_1_progressTime += _deltaTime;

        if (Time.timeScale == 0) {
            for (int i = 0; i < _particleSystemList.Length; ++i) {
                ParticleSystem ps = _particleSystemList[i];
                if (!ps) continue;
                if (!ps.gameObject.activeInHierarchy) continue;
                // Steps this frame's real time without restarting the system.
                ps.Simulate(_deltaTime, false, false);
                ps.Play();
            }

            for (int i = 0; i < _animationList.Length; ++i) {
                var anim = _animationList[i];
                AnimationState state = anim[anim.clip.name];

                if (anim.gameObject.name == "fenzi_1") {
                    // For example, 3 seconds of progress on a 2 second clip sets 1.5.
                    state.normalizedTime = _fenzi_1_progressTime / state.length;
                } else {
                    state.normalizedTime = _progressTime / state.length;
                }

                anim.Sample();
            }
        }
    }

    public void ResetFenzi(float normalizedTime) {
        // Update divides this value by the clip length, so it acts as seconds.
        _fenzi_1_progressTime = normalizedTime;
    }

    public void RefshList() {
        // Resetting the timestamp keeps the next delta from including time before the refresh.
        _timeAtLastFrame = Time.realtimeSinceStartup;
        _particleSystemList = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        _animationList = gameObject.GetComponentsInChildren<Animation>(true);
    }
}
