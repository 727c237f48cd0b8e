/*
 * Forwards character flags to Animator boolean parameters and triggers, and handles the sprite's
 * sorting layer, order, facing and skin. Setup reads the skin name from the sibling Character's
 * data, so it works only after that data is set.
 */
using UnityEngine;

public class Character2dAnimator : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer characterView;
    [SerializeField]
    private Animator animator;

    public bool isMoving {
        set { animator.SetBool("isMoving", value); }
    }
    public bool isFighting {
        set { animator.SetBool("isFighting", value); }
    }

    public bool isDead {
        set { animator.SetBool("isDead", value); }
    }

    public bool isWorking {
        set {
            animator.SetBool("isWorking", value);
            // Working or resting draws the sprite at order -1 instead of 0. Clearing either one
            // restores 0 even if the other is still set.
            characterView.sortingOrder = value ? -1 : 0;
        }
    }

    public bool isResting {
        set {
            animator.SetBool("isResting", value);
            characterView.sortingOrder = value ? -1 : 0;
        }
    }

    public bool isCarrying {
        set { animator.SetBool("isCarrying", value); }
    }

    public bool isAngry {
        set { animator.SetBool("isAngry", value); }
    }

    public bool isOverdosed {
        set { animator.SetBool("isOverdosed", value); }
    }

    public bool isTraining {
        set { animator.SetBool("isTraining", value); }
    }

    public bool isHealing {
        set { animator.SetBool("isHealing", value); }
    }

    public void Setup() {
        animator.runtimeAnimatorController = AnimationManager.GetAnimatorOverride(GetComponent<Character>().GetData().characterSkin);
    }

    public void Trigger(string state) {
        animator.SetTrigger(state);
    }

    public void SetFlipX(bool flip) {
        // Scales the whole Animator transform to x -1, not SpriteRenderer.flipX, so its children
        // mirror with it.
        animator.transform.localScale = flip ? new Vector3( -1, 1, 1) : Vector3.one;
    }

    public void SetOutdoorSorting(bool outdoor) {
        characterView.sortingLayerName = outdoor ? "Ground" : "Character";
    }

    public SpriteRenderer GetView() {
        return characterView;
    }
}
