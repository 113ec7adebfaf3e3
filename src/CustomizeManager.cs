/*
 * Loads the saved player name from PlayerPrefs, shows it in the input field and label, and passes
 * it to the energy bars of the first two objects tagged Companion.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomizeManager : MonoBehaviour
{
    private string isim;
    public Text nameText;
    public InputField field;
    CreatureHealther[] healther = new CreatureHealther[2];
    void Start()
    {
        // At least two Companion-tagged objects must exist when this runs, or indexing gm fails.
        GameObject[] gm = GameObject.FindGameObjectsWithTag("Companion");
        healther[0] = gm[0].GetComponent<CreatureHealther>();
        healther[1] = gm[1].GetComponent<CreatureHealther>();

        isim = PlayerPrefs.GetString("Name");
        field.text = isim;
        SetName(isim);
    }

    public void SetName(string s)
    {
        // PlayerPrefs is written only when the name changes, but the label and both companion bars
        // update on every call.
        if (isim != s)
        {
            isim = s;
            PlayerPrefs.SetString("Name", s);
        }
        nameText.text = s;
        healther[0].SetCompanionName(s);
        healther[1].SetCompanionName(s);
    }
}
