/*
 * Coordinates the creatures of a scene from one place. A repeating Check turns creatures on or off
 * by distance from the player and their alive flag, which is what brings dead creatures back after
 * respawn. CreatureDead fans a death out to every creature, both companions, the slider display
 * and, for player kills, quest and reward tracking. Two object pools reuse health sliders and
 * blood splats instead of creating new ones each time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DeathManager : MonoBehaviour
{

    public Creature[] creatures;
    /// <summary>
    /// Filled in Awake from the first two objects tagged Companion, which must exist.
    /// </summary>
    private Creature[] companions = new Creature[2];
    EnemyLocalize localizer;
    private Transform player;
    public GameObject pooledSlider;
    private float range = 150f;
    private List<GameObject> pool = new List<GameObject>();
    private Transform canvas;
    private QuestManager quester;
    private PrefsManager prefser;
    public GameObject splatPrefab;
    private List<GameObject> splats = new List<GameObject>();
    private SliderEnabler sliderEnabler;

    private void Awake()
    {
        quester = GetComponent<QuestManager>();
        prefser = GetComponent<PrefsManager>();
        canvas = GameObject.Find("World Canvas").transform;
        // The assigned slider object itself is the first pool entry.
        pool.Add(pooledSlider);
        localizer = GetComponent<EnemyLocalize>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        sliderEnabler = player.GetComponentInChildren<SliderEnabler>();
        // Runs Check once a second, starting immediately.
        InvokeRepeating("Check", 0, 1);

        GameObject[] gm = GameObject.FindGameObjectsWithTag("Companion");
        for (int i = 0; i < 2; i++)
        {
            companions[i] = gm[i].GetComponent<Creature>();
        }


        if (PlayerPrefs.GetInt("Language") > 0)
        {
            for (int i = 0; i < creatures.Length; i++)
            {
                // Renames creatures through the localizer when a non-default language is set; the
                // quest manager later receives these names in CreatureDead.
                creatures[i].transform.name = localizer.SetName(creatures[i].transform.name);
            }
        }
    }





    // Oyuncudan 150 metreden fazla uzaklaþtýðýmýz yaratýklarý kapatýyoruz
    void Check()
    {
        for (int i = 0; i < creatures.Length; i++)
        {
            // Creatures that are sinking are skipped so the sink can finish while the object stays
            // active.
            if (!creatures[i].sinkingEnabled)
                creatures[i].gameObject.SetActive((Vector3.Distance(creatures[i].transform.position, player.position) < range && creatures[i].alive));
        }
    }



    public void CreatureDead(Transform t, bool killedByPlayer, float h)
    {
        for (int i = 0; i < creatures.Length; i++)
        {
            creatures[i].TargetDead(t);
        }
        companions[0].TargetDead(t);
        companions[1].TargetDead(t);
        sliderEnabler.EnemyDead(t);

        if (killedByPlayer)
        {
            quester.KilledEnemy(t.name);
            prefser.AddBonuses(h, t);
        }
    }







    public EnergyBarFollowObject AddSlider()
    {
        GameObject gm = GetPooledSlider();
        gm.transform.SetParent(canvas, false);
        gm.SetActive(true);

        return gm.GetComponent<EnergyBarFollowObject>();

    }


    public GameObject GetPooledSlider()
    {
        for (int i = 0; i < pool.Count; i++)
        {
            // Reuses any inactive slider not tagged Companion; otherwise a new one is created
            // under the world canvas and added to the pool.
            if (!pool[i].activeInHierarchy && !pool[i].CompareTag("Companion"))
            {
                return pool[i];
            }
        }

        GameObject g = Instantiate(pooledSlider);
        g.transform.SetParent(canvas, false);
        pool.Add(g);
        return g;
    }





    public void SendBloodSplat(Vector3 pos)
    {
        GameObject go = GetPooledSplat();
        go.transform.position = pos + GetBloodPosition();
        go.SetActive(true);
    }
    Vector3 GetBloodPosition()
    {
        // Offsets the splat by up to half a unit on each axis, so splats from the same hit spread
        // inside a one-unit cube.
        return new Vector3(Random.Range(-.5f, .5f), Random.Range(-.5f, .5f), Random.Range(-.5f, .5f));
    }


    public GameObject GetPooledSplat()
    {
        for (int i = 0; i < splats.Count; i++)
        {
            if (!splats[i].activeInHierarchy)
            {
                return splats[i];
            }
        }

        GameObject g = Instantiate(splatPrefab);
        splats.Add(g);
        return g;
    }
}
