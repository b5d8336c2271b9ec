/*
 * Each time the animator enters this state, it sets SpiderAnimation to a random 0, 1 or 2.
 */
using UnityEngine;

public class SpiderAnimationBehaviour : StateMachineBehaviour {

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		int r = Random.Range (0, 3);
		animator.SetInteger ("SpiderAnimation", r);
	}
}
