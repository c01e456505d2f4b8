using UnityEngine;

public class Unlock : StateMachineBehaviour
{

	// OnStateExit is called when this state is exited
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Leaving this animator state hides the whole animated object.
		animator.gameObject.SetActive(false);
	}
}
