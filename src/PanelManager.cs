/*
 * Switches between tab panels, with one panel open at a time, its tab at full scale and the
 * previous tab narrowed to 90% width, and a sound on each change. The minimap shows only while
 * panel 1 is open and can be hidden and restored without changing panels.
 */
using UnityEngine;

public class PanelManager : MonoBehaviour
{
    public GameObject[] panels;
    public RectTransform[] tabs;
    /// <summary>
    /// This starts at 0, so panel 0 is taken to be open at first.
    /// </summary>
    private int activePanel;
    private AudioSource sounder;
    public AudioClip tabSound;
    public GameObject minimap;




    // Start is called before the first frame update
    void Start()
    {
        sounder = GetComponent<AudioSource>();
    }


    public void OpenPanel(int i)
    {
        // Selecting the current tab again does nothing, not even the sound.
        if (activePanel == i)
            return;

        sounder.PlayOneShot(tabSound);

        panels[activePanel].SetActive(false);
        tabs[activePanel].localScale = new Vector3(.9f, 1f, 1f);


        activePanel = i;

        panels[activePanel].SetActive(true);
        tabs[i].localScale = Vector3.one;


        minimap.SetActive(i == 1);
    }

    public void EnableMap()
    {
        minimap.SetActive(activePanel == 1);
    }
    public void DisableMap()
    {
        minimap.SetActive(false);
    }











}
