/*
 * Per-prefab setup component that, in Awake, copies its inspector values onto the Creature on the
 * same object. It also sets the maximum health on CreatureHealther, the base damage on the child
 * CreatureDamager and the detection radius on the child SphereCollider.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    public enum Kind { OtculSmall, OtculBig, EtcilSmall, EtcilBig, }
    public Creature.Type type;
    public Kind kind;

    public string objeName;
    public int health;
    public int damage;
    public Sprite icon;

    public int level = 10;
    public float walkSpeed = 2;
    public float runSpeed = 5;
    public float walkRange = 30;
    public float attackSpeed = 1;
    public float attackRange = 3;
    public float detection = 20;

    public AudioClip[] attackSounds = new AudioClip[2];
    public AudioClip[] chaseSounds = new AudioClip[2];
    public AudioClip[] deathSounds = new AudioClip[2];

    // The creature's values, given before Creature.Awake reads them.
    void Awake()
    {
        Creature creature = GetComponent<Creature>();
        creature.type = type;
        creature.level = level;
        creature.walkSpeed = walkSpeed;
        creature.runSpeed = runSpeed;
        creature.walkRange = walkRange;
        creature.attackSpeed = attackSpeed;
        creature.attackRange = attackRange;
        creature.attackSounds = attackSounds;
        creature.chaseSounds = chaseSounds;
        creature.deathSounds = deathSounds;
        GetComponent<CreatureHealther>().health = health;
        // This base value is the midpoint of the ±10% roll that CreatureDamager makes on each hit.
        GetComponentInChildren<CreatureDamager>().damage = damage;
        // GetComponentInChildren returns the first SphereCollider found, including one on this
        // object, so the detection trigger must come first in that search.
        GetComponentInChildren<SphereCollider>().radius = detection;
    }





}
