/*
 * Drives one creature's behaviour with a small state machine (Idle, Walk, Run, Chase, Attack)
 * stepped each frame in Update on a NavMeshAgent. Trigger callbacks TargetEnter and TargetExit
 * keep a list of nearby targets, and the creature's Type decides the reaction: cowardly ones flee,
 * hostile ones engage, and companions fight while staying near the player. Death disables movement
 * and collisions, then timed Invoke calls start sinking, clear the alive flag and later set it
 * again for respawn. OnEnable resets the creature to its start position, so reactivating the
 * object by other code is what brings it back.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public class Creature : MonoBehaviour
{
    public enum Type { Cowardly, Hostile, Companion };
    private enum State { Idle, Walk, Run, Chase, Attack };
    public Type type;
    private State state;

    // Components
    [HideInInspector]
    public bool alive = true;
    private NavMeshAgent agent;
    private Animator anim;
    private Transform target;
    private CapsuleCollider capsule;
    private SphereCollider sphere;
    private CreatureDamager damager;
    private Transform player;
    private Sinking sinking;

    public int level;
    
    // Deðiþkenler
    public float walkSpeed;
    public float runSpeed;
    public float walkRange;
    public float attackRange;
    public float attackSpeed;
    private float nextAttack;
    private float idleTimer;
    private Vector3 firstPos;
    private int ground;
    private bool dead;
    [HideInInspector]
    public bool attacking;
    private bool outOfRange;

    // Sesler
    private AudioSource sounder;
    public AudioClip[] chaseSounds;
    public AudioClip[] attackSounds;
    public AudioClip[] deathSounds;



    /// <summary>
    /// Transforms that entered the trigger and have not left. HasTarget also drops entries whose
    /// objects became inactive, so calling it both tests and cleans the list.
    /// </summary>
    private List<Transform> targets = new List<Transform>();
    private float attackAngle = 3.0f;
    private float rotationSpeed = 25.0f;
    private GameObject minimap;
    /// <summary>
    /// Hysteresis for companions: Update widens this to walkRange while in range and narrows it to
    /// walkRange / 2 once out of range.
    /// </summary>
    private float followRange;

    public bool sinkingEnabled;



    void Awake()
    {
        // Starting value so the first distance check uses the narrow threshold.
        followRange = walkRange / 2;
        sounder = GetComponent<AudioSource>();
        sinking = GetComponent<Sinking>();
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponentInChildren<Animator>();
        capsule = GetComponent<CapsuleCollider>();
        sphere = GetComponentInChildren<SphereCollider>();
        damager = GetComponentInChildren<CreatureDamager>();
        // A bit mask with only the Ground layer set, for the raycast in SetRandomPath.
        ground = 1 << LayerMask.NameToLayer("Ground");
        // Spawn point used as the wander centre for non-companions and as the reset position in
        // OnEnable.
        firstPos = transform.position;
        // Jitters the range by up to 5% per creature, e.g. 2.0 becomes anywhere from 1.9 to 2.1,
        // so a group does not stop at the same distance.
        attackRange *= Random.Range(0.95f, 1.05f);


        if (type == Type.Companion)
        {
            // Companions need an object tagged Player in the scene, and other types need a
            // SpriteRenderer child for the minimap icon; Awake throws otherwise.
            player = GameObject.FindGameObjectWithTag("Player").transform;
        }
        else
        {
            minimap = GetComponentInChildren<SpriteRenderer>().gameObject;
        }
    }



    void OnEnable()
    {
        // Runs on every reactivation after Death, moving the creature back to firstPos with
        // colliders, agent and minimap icon turned back on.
        transform.position = firstPos;
        attacking = false;
        dead = false;
        capsule.enabled = true;
        sphere.enabled = true;
        agent.enabled = true;
        if (minimap)
        {
            minimap.SetActive(true);
        }

        Walk();
        targets.Clear();
    }



    void Update()
    {
        // While an attack is playing or after death the state machine is frozen; attacking is
        // cleared in OnEnable and TargetDead here.
        if (attacking || dead)
            return;

        if (type == Type.Companion)
        {
            // Karakter çok uzaklaþtýðýnda, onu tekrar yanýna çaðýrmak için ve normal halini deðiþtirmek için yaptýðým kodlar
            float dist = Vector3.Distance(transform.position, player.position);
            // Example with walkRange 20: in range the threshold is 20, so the companion breaks off
            // at 21 m and then keeps running until it is within 10 m.
            outOfRange = (dist > followRange);

            if (outOfRange)
            {
                followRange = walkRange / 2;
                agent.SetDestination(player.position);
                // Catch-up speed grows with distance: 30 m away gives speed 10, 9 m would give 3.
                agent.speed = dist / 3;
                if (state != State.Run)
                {
                    state = State.Run;
                    anim.SetInteger("State", 2);
                }
                return;
            }

            followRange = walkRange;
            // Leaving the catch-up run, it resumes fighting a random remaining target or wanders
            // again.
            if (state == State.Run)
            {
                if (HasTarget())
                    SetNewTarget(targets[Random.Range(0, targets.Count)]);
                else
                    Walk();
            }
        }





        switch (state)
        {
            case State.Idle:
                idleTimer -= Time.deltaTime;
                if (idleTimer < 0)
                {
                    Walk();
                }
                break;

            case State.Walk:
                // Arrival at the random wander point switches to a 6 to 15 second idle pause.
                if (agent.remainingDistance < 0.1f)
                {
                    Idle();
                    state = State.Idle;
                }
                break;

            case State.Run:
                // Used by fleeing creatures: while threats remain it picks another random point to
                // run to, otherwise it calms down to walking.
                if (agent.remainingDistance < 0.1f)
                {
                    if (HasTarget())
                    {
                        SetRandomPath();
                    }
                    else
                    {
                        Walk();
                    }
                }
                break;

            case State.Chase:
                // Follows the target until it is inside attackRange, then switches to Attack on
                // this same frame's exit.
                if (Vector3.Distance(transform.position, target.position) > attackRange)
                {
                    agent.SetDestination(target.position);
                    return;
                }
                state = State.Attack;
                break;

            case State.Attack:
                // The extra metre keeps the creature from flipping between Chase and Attack when
                // the target sits right at attackRange.
                if (Vector3.Distance(transform.position, target.position) > attackRange + 1)
                {
                    state = State.Chase;
                    RunDetails();
                }
                else
                {
                    // Stops the agent while it turns toward the target; only yaw is kept so it
                    // never tilts toward a target above or below it.
                    agent.SetDestination(transform.position);
                    Quaternion rot = Quaternion.LookRotation(target.position - transform.position);
                    Vector3 eulers = rot.eulerAngles;
                    eulers.x = 0;
                    eulers.z = 0;
                    rot = Quaternion.Euler(eulers);

                    // Swings only when facing within attackAngle degrees and the cooldown has
                    // passed; otherwise it keeps turning.
                    if (Quaternion.Angle(transform.rotation, rot) < attackAngle)
                    {
                        if (Time.time > nextAttack)
                        {
                            anim.SetInteger("State", 5);
                            // Random.Range with int bounds excludes the upper bound, so this plays
                            // Attack1 or Attack2.
                            anim.Play("Attack" + Random.Range(1, 3));
                            // The cooldown is attackSpeed plus 0 to 1 second, so with attackSpeed
                            // 2 the next swing comes 2 to 3 seconds later.
                            nextAttack = Time.time + attackSpeed + Random.value;
                            sounder.PlayOneShot(attackSounds[Random.Range(0, attackSounds.Length)]);
                            attacking = true;
                        }
                    }
                    else
                    {
                        transform.rotation = Quaternion.Slerp(transform.rotation, rot, rotationSpeed * Time.deltaTime);
                    }
                }
                break;
        }
    }





    void Idle()
    {
        // Setting the destination to the current position stops the agent in place.
        agent.SetDestination(transform.position);
        anim.Play("Idle");
        anim.SetInteger("State", 0);
        idleTimer = Random.Range(6f, 15f);
    }



    void Walk()
    {
        // Walk does not check whether SetRandomPath found a point; if all tries fail the agent
        // keeps its previous destination.
        SetRandomPath();
        state = State.Walk;
        anim.SetInteger("State", 1);
        agent.speed = walkSpeed;
    }


    void RunDetails()
    {
        agent.speed = runSpeed;
        anim.SetInteger("State", 2);
    }





    public void TargetEnter(Transform t)
    {
        // Eðer companion üstünde sürekli gezinmesini istemiyorsak bunu açýp, ve alttaki kodu da deðiþtiriyoruz.
        if (type == Type.Companion && t.CompareTag("Player"))
        {
            return;
        }

        if (!HasTarget())
        {
            // The chase sound plays only when the first target arrives, not for each extra one.
            sounder.PlayOneShot(chaseSounds[Random.Range(0, chaseSounds.Length)]);
        }

        targets.Add(t);

        switch (type)
        {
            case Type.Cowardly:
                if (state != State.Run)
                {
                    state = State.Run;
                    SetRandomPath();
                    RunDetails();
                }
                break;

            case Type.Hostile:
                // Hostile creatures engage only the first target to arrive; later arrivals just
                // wait in the list.
                if (targets.Count == 1)
                {
                    SetNewTarget(targets[0]);
                }
                break;

            case Type.Companion:
                // A companion running back to the player does not stop to fight.
                if (state == State.Idle || state == State.Walk)
                {
                    SetNewTarget(targets[0]);
                }
                break;
        }
    }



    public void TargetExit(Transform t)
    {
        // Eðer companion üstünde sürekli gezinmesini istemiyorsak bunu açýp, ve alttaki kodu da deðiþtiriyoruz.
        if (type == Type.Companion && t.CompareTag("Player"))
        {
            return;
        }


        // Cowardly creatures only drop the target here and keep fleeing until the Run state finds
        // no targets on arrival.
        targets.Remove(t);

        if (type == Type.Hostile)
        {
            if (HasTarget())
            {
                SetNewTarget(targets[Random.Range(0, targets.Count)]);
            }
            else
            {
                Walk();
            }
        }

        else if (type == Type.Companion && state != State.Run && HasTarget())
        {
            SetNewTarget(targets[Random.Range(0, targets.Count)]);
        }
    }


    bool HasTarget()
    {
        // Walks backwards so RemoveAt does not shift the indices still to be checked.
        for (int i = targets.Count - 1; i >= 0; i--)
        {
            if (!targets[i].gameObject.activeInHierarchy)
            {
                targets.RemoveAt(i);
            }
        }
        return (targets.Count > 0);
    }


    void SetNewTarget(Transform t)
    {
        target = t;
        // The damager gets the target's player health component when present, else its creature
        // health component.
        if (t.GetComponent<PlayerHealther>())
        {
            damager.SetTarget(t.GetComponent<PlayerHealther>());
        }
        else
        {
            damager.SetTarget(t.GetComponent<CreatureHealther>());
        }
        // Goes straight to Attack; the Attack case falls back to Chase if the target is farther
        // than attackRange + 1.
        state = State.Attack;
    }



    public void AttackedBy(Transform attacker)
    {
        // Only while chasing, when hit by something other than its target, with a 50% chance, it
        // switches to a random listed target, which need not be the attacker.
        if (state == State.Chase && attacker != target && Random.value > .5f)
        {
            SetNewTarget(targets[Random.Range(0, targets.Count)]);
        }
    }




    // DÜÞMANIN ÖLMESÝ
    public void Death()
    {
        sounder.PlayOneShot(deathSounds[Random.Range(0, deathSounds.Length)]);
        dead = true;
        agent.enabled = false;
        // Int Range gives animator state 3 or 4.
        anim.SetInteger("State", Random.Range(3, 5));
        capsule.enabled = false;
        sphere.enabled = false;

        // Timeline after death: sinking starts at 5 s, alive is cleared at 7 s, alive is set again
        // at 100 s.
        Invoke("EnableSikning", 5);
        Invoke("ReSpawn", 100);

        if (minimap)
        {
            minimap.SetActive(false);
        }

        if (type == Type.Companion)
        {
            // Companions respawn where they died instead of at their original spawn point.
            firstPos = transform.position;
        }
    }



    void EnableSikning()
    {
        sinking.enabled = true;
        sinkingEnabled = true;
        Invoke("SetAlive", 2);
    }
    /// <summary>
    /// Clearing alive lets DeathManager.Check deactivate the object, and clearing sinkingEnabled
    /// lets Check act on it again.
    /// </summary>
    void SetAlive()
    {
        alive = false;
        sinkingEnabled = false;
    }
    void ReSpawn()
    {
        alive = true;
        // Only companions reactivate themselves; other creatures wait for DeathManager.Check to
        // reactivate them once alive is true and the player is near.
        if (type == Type.Companion)
        {
            gameObject.SetActive(true);
        }
    }









    void SetRandomPath()
    {
        // Tries up to 30 random points: i counts attempts and is set to 0 on a hit to end the
        // loop.
        int i = 1;
        Vector3 center = (type == Type.Companion) ? player.position : firstPos;

        do
        {
            // Companions wander within walkRange / 2 of the player, other types within walkRange
            // of their spawn point.
            Vector2 rand = Random.insideUnitCircle * ((type == Type.Companion) ? walkRange / 2 : walkRange);
            Vector3 sample = center + new Vector3(rand.x, 0, rand.y);

            sample -= new Vector3(0, 25, 0);

            RaycastHit hit;
            // Casts from 25 units below the centre height to 25 above it, so hit.point is the
            // first Ground surface met from below at that spot.
            if (Physics.Linecast(sample, new Vector3(sample.x, center.y + 25, sample.z), out hit, ground))
            {
                i = 0;
                agent.SetDestination(hit.point);
            }


        } while (i > 0 && i++ < 30);
    }




    public void TargetDead(Transform t)
    {
        if (dead)
            return;

        // When the player dies, every active creature drops back to wandering.
        if (t.tag == "Player")
        {
            if (gameObject.activeInHierarchy)
            {
                Walk();
            }
        }
        else if (targets.Contains(t))
        {
            targets.Remove(t);
            if (target == t)
            {
                attacking = false;
                if (HasTarget())
                {
                    SetNewTarget(targets[Random.Range(0, targets.Count)]);
                }
                else if (Random.value > .4f)
                {
                    Walk();
                }
                else
                {
                    state = State.Idle;
                    Idle();
                }
            }
        }
    }

    public float GetHeight()
    {
        return GetComponent<NavMeshAgent>().height;
    }
}
