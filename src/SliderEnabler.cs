/*
 * Tells creatures when they enter or leave the player's sphere through PlayerEnter and PlayerExit.
 * The inside list holds each creature once, and EnemyDead drops a dead one so that no PlayerExit
 * follows.
 */
using System.Collections.Generic;
using UnityEngine;

public class SliderEnabler : MonoBehaviour
{
    private List<Transform> inside = new List<Transform>();

    private void OnTriggerEnter(Collider other)
    {
        CreatureHealther healther = other.GetComponent<CreatureHealther>();
        if (healther && !inside.Contains(other.transform))
        {
            inside.Add(other.transform);
            healther.PlayerEnter();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (inside.Remove(other.transform))
        {
            other.GetComponent<CreatureHealther>().PlayerExit();
        }
    }

    public void EnemyDead(Transform t)
    {
        inside.Remove(t);
    }
}
