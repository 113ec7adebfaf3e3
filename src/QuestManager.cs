/*
 * Runs quests in order through PlayerPrefs: QuestActive picks the quest and QuestProgress counts
 * its kills. Start translates creature names when Language is above 0. Example: a second Wolf kill
 * reaches count 2, so progress resets and the Bear quest begins. After the last quest, every kill
 * is ignored.
 */
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    public Quest[] quests;

    void Start()
    {
        if (PlayerPrefs.GetInt("Language") > 0)
        {
            EnemyLocalize localizer = GetComponent<EnemyLocalize>();
            for (int i = 0; i < quests.Length; i++)
            {
                quests[i].creature = localizer.SetName(quests[i].creature);
            }
        }
    }

    public void KilledEnemy(string name)
    {
        int active = PlayerPrefs.GetInt("QuestActive");
        if (active >= quests.Length || name != quests[active].creature)
            return;

        int progress = PlayerPrefs.GetInt("QuestProgress") + 1;
        if (progress >= quests[active].count)
        {
            progress = 0;
            PlayerPrefs.SetInt("QuestActive", active + 1);
        }
        PlayerPrefs.SetInt("QuestProgress", progress);
    }

    [System.Serializable]
    public class Quest
    {
        public string creature;
        public int count;
    }
}
