/*
 * Plays legacy Animation clips described by AnimationParam entries, picked by entry name or given
 * directly. A clip with wrap mode Once or ClampForever starts a timer coroutine that, after
 * completePercentage of the clip's play time, switches back to the default clip if the entry
 * allows it. Starting any new clip through RunAnimation stops a pending timer first, so only the
 * latest clip can trigger the return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

[Serializable]
public class AnimationParam{
    public string name;
    public string animationName;
    public WrapMode mode;
    public float speed;
    /// <summary>
    /// Share of the clip's play time to wait before returning to the default; 50 means halfway.
    /// </summary>
    public float completePercentage = 100;
    public bool RunDefaultOnComplete = true;
}

public class AnimationHandler : MonoBehaviour {
    public bool runOnAwake;
    public AnimationParam defaultAnimation;
    public AnimationParam[] animations;
    [HideInInspector]
    public bool isPlaying;

    private AnimationParam currentAnimation;

    void Start ()
    {
        if (runOnAwake)
            RunDefault();
    }

    IEnumerator AnimationCompleted (float time) {
        yield return new WaitForSeconds(time);
        // A clip started later cancels this timer, so currentAnimation is still the clip that
        // started it.
        if (currentAnimation.RunDefaultOnComplete)
            RunAnimation(defaultAnimation, false, false);
    }

    /// <summary>
    /// Plays the default clip at once; it neither sets currentAnimation nor stops a pending
    /// completion timer.
    /// </summary>
    public void RunDefault ()
    {
        GetComponent<Animation>().Play(defaultAnimation.animationName);
        GetComponent<Animation>().wrapMode = defaultAnimation.mode;

        if (defaultAnimation.speed != 0)
            GetComponent<Animation>()[defaultAnimation.animationName].speed = defaultAnimation.speed;
    }

    public void RunAnimation (string name) {
        RunAnimation(name, false, false);
    }

    /// <summary>
    /// Uses the first entry whose name matches; with no match nothing happens.
    /// </summary>
    public void RunAnimation (string name, bool playImmediately, bool runAnyway) {
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].name == name)
            {
                RunAnimation(animations[i], playImmediately, runAnyway);
                break;
            }
        }
    }

    
    public void RunAnimation (AnimationParam animationParam, bool playImmediately, bool runAnyway) {
        // A clip already current is not restarted unless runAnyway is set; the check compares clip
        // names, not entry names.
        if (currentAnimation != null && currentAnimation.animationName == animationParam.animationName && !runAnyway)
            return;

        currentAnimation = animationParam;

        string animationName = animationParam.animationName;

        Animation anim = GetComponent<Animation>();

        if (playImmediately)
            anim.Play(animationName);
        else
            anim.CrossFade(animationName);
    
        anim.wrapMode = animationParam.mode;

        if (animationParam.speed != 0)
            anim[animationName].speed = animationParam.speed;

        // Cancels the pending completion from the previous clip, whatever the new clip's mode.
        // Stopping by string works only because it was started by string.
        StopCoroutine("AnimationCompleted");

        if (animationParam.mode == WrapMode.Once || animationParam.mode == WrapMode.ClampForever)
        {
            // Play time is the clip length divided by its current speed, scaled by the percentage;
            // a 2 second clip at speed 2 with 50 gives 2 / 2 × 0.5 = 0.5 seconds. The wait counts
            // scaled time, so a paused game holds it.
            float animTime = anim[animationName].length / anim[animationName].speed * (animationParam.completePercentage / 100);

            StartCoroutine("AnimationCompleted", animTime);
        }
    }

    public void SetAnimationSpeed (string name, float speed)
    {
        Animation anim = GetComponent<Animation>();
        anim[name].speed = speed;
    }
}
