/*
 * Forwards trigger entries and exits to the Creature found up the hierarchy. An entry passes if it
 * is tagged Player, or if its tag is in targets and it is neither the parent nor named like the
 * creature; exits are unfiltered.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatureDetection : MonoBehaviour
{
    private Creature creature;
    public List<string> targets = new List<string>();

    void Start()
    {
        creature = GetComponentInParent<Creature>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") || (other.transform != transform.parent && targets.Contains(other.transform.tag) && other.transform.name != creature.name))
        {
            creature.TargetEnter(other.transform);
        }
    }



    private void OnTriggerExit(Collider other)
    {
        creature.TargetExit(other.transform);
    }
}
