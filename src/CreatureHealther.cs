/*
 * Tracks a creature's health, applies damage and healing, and drives an energy bar slider taken
 * from the DeathManager on the GameController-tagged object. Non-companions reset to full health
 * on each enable and get a bar only while the player is near, through PlayerEnter and PlayerExit.
 * Companions keep their health across re-enables and keep one bar, which SetCompanionHealth
 * creates and the companion name and level setters then use. At zero health, damage triggers the
 * Creature's death, reports the kill and hides the bar two seconds later.
 */
using UnityEngine;

public class CreatureHealther : MonoBehaviour
{
    Creature creature;
    [HideInInspector]
    public float health;
    private float currentHealth;
    private DeathManager deathManager;
    private EnergyBarFollowObject energyBar;
    private float offset;
    bool first = true;


    private void OnEnable()
    {
        // The lookups run once, and creature doubles as the marker that they have run.
        if (!creature)
        {
            deathManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathManager>();
            creature = GetComponent<Creature>();
            offset = creature.GetHeight();
        }
        if (creature.type == Creature.Type.Companion)
        {
            // A companion at zero health is rebuilt at full health; resetting first makes
            // SetCompanionHealth redo its setup and show the bar again.
            if (currentHealth == 0)
            {
                first = true;
                SetCompanionHealth((int)health, 0);
            }
        }
        else
        {
            currentHealth = health;
        }
    }

    public void GetDamage(Transform attacker, float amount)
    {
        // Hits on a dead creature are ignored, so death and the kill report happen only once.
        if (currentHealth <= 0)
            return;

        currentHealth -= amount;
        creature.AttackedBy(attacker);

        if (currentHealth <= 0)
        {
            currentHealth = 0;
            creature.Death();
            // The kill counts for the player side when the attacker is tagged Player or Companion,
            // and the maximum health is passed along.
            deathManager.CreatureDead(transform, attacker.tag == "Player" || attacker.tag == "Companion", health);
            // Invoke finds DisableEneryBar by this name string, so renaming the method silently
            // stops the delayed hide.
            Invoke("DisableEneryBar", 2);
        }

        // The splat sits at half the creature's height above its position; a height of 2 puts it 1
        // unit up.
        deathManager.SendBloodSplat(transform.position + new Vector3(0, offset / 2, 0));

        // For non-companions the bar exists only while the player is in range.
        if (energyBar)
        {
            energyBar.ChangeValue(currentHealth, health);
        }
    }






    public void PlayerEnter()
    {
        // Companions keep a permanent bar, so proximity events do not touch it.
        if (creature.type == Creature.Type.Companion)
            return;

        energyBar = deathManager.AddSlider();
        energyBar.SetFirstValue(currentHealth, health, offset, creature.level, transform);
    }

    public void PlayerExit()
    {
        if (creature.type == Creature.Type.Companion)
            return;

        // A dead creature's bar is left for the delayed hide scheduled in GetDamage.
        if (currentHealth > 0)
            DisableEneryBar();
    }

    private void DisableEneryBar()
    {
        if (energyBar)
        {
            energyBar.gameObject.SetActive(false);
            // Companions keep the reference so SetCompanionHealth can show the same bar again;
            // others drop it and get a fresh slider on the next PlayerEnter.
            if (creature.type != Creature.Type.Companion)
            {
                energyBar = null;
            }
        }
    }

    public void SetCompanionName(string s)
    {
        energyBar.CompanionName(s);
    }
    public void SetCompanionLevel(string s)
    {
        energyBar.CompanionLevel(s);
    }



    /// <summary>
    /// value sets the maximum health, while h is a heal that applies only after setup; with current
    /// 40, max 50 and h 20, the result is 60, clamped to 50.
    /// </summary>
    public void SetCompanionHealth(int value, int h)
    {
        health = value;

        if (first)
        {
            if (!creature)
            {
                deathManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<DeathManager>();
                creature = GetComponent<Creature>();
                offset = creature.GetHeight();
            }
            first = false;
            currentHealth = health;
            if (!energyBar)
            {
                energyBar = deathManager.AddSlider();
                energyBar.tag = "Companion";
            }
            else
            {
                energyBar.gameObject.SetActive(true);
            }
            energyBar.CompanionFirstValue(currentHealth, health, offset, transform);
        }
        else
        {
            currentHealth += h;
            if (currentHealth > health)
                currentHealth = health;

            energyBar.ChangeValue(currentHealth, health);
        }
    }

    public void AddHealth(float amount)
    {
        // Healing cannot bring a dead creature back.
        if (currentHealth <= 0)
            return;

        currentHealth += amount;

        if (currentHealth > health)
            currentHealth = health;

        energyBar.ChangeValue(currentHealth, health);
    }
}
