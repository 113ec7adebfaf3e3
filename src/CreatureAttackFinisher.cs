/*
 * When an animator state is entered, clears the attacking flag of the Creature found up the
 * hierarchy, caching that lookup.
 */
using UnityEngine;

public class CreatureAttackFinisher : StateMachineBehaviour
{
    private Creature creature;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!creature)
            creature = animator.GetComponentInParent<Creature>();
        creature.attacking = false;
    }
}
