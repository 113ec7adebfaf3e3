/*
 * Keeps experience and level in PlayerPrefs and passes the level to the two companions, so Start
 * needs two active objects tagged Companion. AddBonuses gives a tenth of h, rounded down, and
 * levels up at most once per call. Example: at level 2 with 195 experience, h of 80 gives 203,
 * which is at least 200, so the level becomes 3, experience 3, and Upgrade rises by one.
 */
using UnityEngine;

public class PrefsManager : MonoBehaviour
{
    public int expPerLevel = 100;
    private DamageManager damageManager;
    private CreatureHealther[] companions = new CreatureHealther[2];

    void Start()
    {
        damageManager = GetComponent<DamageManager>();
        GameObject[] gm = GameObject.FindGameObjectsWithTag("Companion");
        companions[0] = gm[0].GetComponent<CreatureHealther>();
        companions[1] = gm[1].GetComponent<CreatureHealther>();
        SetCompanionLevels();
    }

    public void AddBonuses(float h, Transform t)
    {
        int exp = (int)(h / 10);
        int current = PlayerPrefs.GetInt("CurrentExp") + exp;
        int level = PlayerPrefs.GetInt("Level");
        // With no Level saved, GetInt gives 0, so the threshold is 0 and the first call levels up.
        if (current >= level * expPerLevel)
        {
            current -= level * expPerLevel;
            PlayerPrefs.SetInt("Level", level + 1);
            PlayerPrefs.SetInt("Upgrade", PlayerPrefs.GetInt("Upgrade") + 1);
            SetCompanionLevels();
        }
        PlayerPrefs.SetInt("CurrentExp", current);
        damageManager.SendNumber(t, "+" + exp + " XP", t.GetComponent<Creature>().GetHeight(), Color.yellow);
    }

    void SetCompanionLevels()
    {
        string level = PlayerPrefs.GetInt("Level").ToString();
        companions[0].SetCompanionLevel(level);
        companions[1].SetCompanionLevel(level);
    }
}
