/*
 * Holds the player's health. Start copies health into currentHealth and finds the managers on the
 * GameController, so GetDamage needs Start to have run first. Each hit shows a red number. At zero
 * the capsule goes off and DeathManager hears of the death once, since later hits return early.
 */
using UnityEngine;

public class PlayerHealther : MonoBehaviour
{
    public float health = 100;
    [HideInInspector]
    public float currentHealth;
    public float offset = 2;
    private DeathManager deathManager;
    private DamageManager damageManager;

    void Start()
    {
        currentHealth = health;
        GameObject controller = GameObject.FindGameObjectWithTag("GameController");
        deathManager = controller.GetComponent<DeathManager>();
        damageManager = controller.GetComponent<DamageManager>();
    }

    public void GetDamage(int amount)
    {
        if (currentHealth <= 0)
            return;

        currentHealth -= amount;
        damageManager.SendNumber(transform, amount.ToString(), offset, Color.red);

        if (currentHealth <= 0)
        {
            currentHealth = 0;
            GetComponent<CapsuleCollider>().enabled = false;
            deathManager.CreatureDead(transform, false, 0);
        }
    }
}
