/*
 * Animator state behaviour that plays a sound at the animated object's position every
 * timeBetweenSteps seconds while the state is active.
 */
using UnityEngine;

public class PlaySound : StateMachineBehaviour {

    [SerializeField] private string sfxName;
    [SerializeField] private float timeBetweenSteps;
    private float waitProgress;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Starting at the full interval makes the first sound play on the first update after the
        // state is entered.
        waitProgress = timeBetweenSteps;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        waitProgress += Time.deltaTime;
        if (waitProgress >= timeBetweenSteps) {
            waitProgress = 0;
            AudioController.Play(sfxName, animator.transform.position);
        }
    }
}
