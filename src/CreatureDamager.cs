/*
 * Applies randomized damage to whichever target was set last, either a player or a creature health
 * component. NewEvent performs the hit, and for creature targets it reports the parent transform
 * as the attacker.
 */
using UnityEngine;

public class CreatureDamager : MonoBehaviour
{
    [HideInInspector]
    public float damage;
    private PlayerHealther pTarget;
    private CreatureHealther cTarget;
    private Transform attacker;
    private bool targetPlayer;

    void Start()
    {
        attacker = transform.parent;
    }

    void NewEvent()
    {
        if (targetPlayer)
        {
            pTarget.GetDamage(RandomDamage());
        }
        else
        {
            cTarget.GetDamage(attacker, RandomDamage());
        }
    }

    public void SetTarget(PlayerHealther t)
    {
        pTarget = t;
        // The flag alone picks which cached target NewEvent hits; the other reference is kept but
        // ignored.
        targetPlayer = true;
    }
    public void SetTarget(CreatureHealther t)
    {
        cTarget = t;
        targetPlayer = false;
    }

    int RandomDamage()
    {
        // The roll spans ±10% of damage and is truncated to int; for damage 20 the float falls
        // between 18 and 22, so 21.7 becomes 21.
        return (int)Random.Range(damage * .9f, damage * 1.1f);
    }
}
