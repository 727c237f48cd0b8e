/*
 * Indexes the serialized override controllers by asset name in Awake, so static callers can fetch
 * one by string once that Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationManager : MonoBehaviour {
    [SerializeField]
    private List<AnimatorOverrideController> animationOverridesBase;

    private static Dictionary<string, AnimatorOverrideController> animationOverrides;

    private void Awake() {
        animationOverrides = new Dictionary<string, AnimatorOverrideController>();
        foreach (AnimatorOverrideController animationOverride in animationOverridesBase) {
            // Dictionary.Add throws if two assets in the list share a name.
            animationOverrides.Add(animationOverride.name, animationOverride);
        }
    }

    public static AnimatorOverrideController GetAnimatorOverride(string animatorOverrideName) {
        // An unknown name throws KeyNotFoundException rather than returning null.
        return animationOverrides[animatorOverrideName];
    }



}
