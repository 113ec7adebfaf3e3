/*
 * Translates creature and collectible names into the language index stored in PlayerPrefs. Each
 * Loc row holds one name per language, with index 0 as the lookup key, and unknown names return
 * "ERROR".
 */
using UnityEngine;

public class EnemyLocalize : MonoBehaviour
{
    public Loc[] creatures;


    public Loc[] collects;

    private int lang;

    private void Awake()
    {
        // GetInt returns 0 when the key is unset, so lookups then return the key itself.
        lang = PlayerPrefs.GetInt("Language");
    }

    public string SetName(string name)
    {
        for (int i = 0; i < creatures.Length; i++)
        {
            if (name == creatures[i].values[0])
            {
                return (creatures[i].values[lang]);
            }
        }
        return "ERROR";
    }

    public string SetCollect(string name)
    {
        for (int i = 0; i < collects.Length; i++)
        {
            if (name == collects[i].values[0])
            {
                return (collects[i].values[lang]);
            }
        }
        Debug.Log("Error");
        return "ERROR";
    }

    [System.Serializable]
    public class Loc
    {
        /// <summary>
        /// lang indexes this array directly, so for rows of this size it must be between 0 and 11.
        /// </summary>
        public string[] values = new string[12];
    }
}
