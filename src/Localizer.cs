/*
 * Gives each texts[i] its word words[i] in the chosen language index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localizer : MonoBehaviour
{
    public Text[] texts;
    public EnemyLocalize.Loc[] words;

    public void SetTexts(int language)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = words[i].values[language];
        }
    }
}
