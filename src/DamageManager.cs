/*
 * Shows floating damage numbers by reusing pooled copies of a template object parented to the
 * World Canvas. SendNumber takes an inactive instance or clones a new one, configures its
 * DamageFollow and then activates it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageManager : MonoBehaviour
{
    public GameObject number;
    private Transform canvas;
    private List<GameObject> numberPool = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        canvas = GameObject.Find("World Canvas").transform;
        // The template itself becomes the first pool entry, so it is reused whenever it is
        // inactive.
        numberPool.Add(number);
    }

    public void SendNumber(Transform t, string txt, float offset, Color color)
    {
        GameObject go = GetPooledNumber();
        go.GetComponent<DamageFollow>().SetValues(t, txt, offset, color);
        go.SetActive(true);
    }




    /// <summary>
    /// Scans linearly for the first inactive entry; the pool only grows, with a new clone added
    /// when every entry is active.
    /// </summary>
    GameObject GetPooledNumber()
    {
        for (int i = 0; i < numberPool.Count; i++)
        {
            if (!numberPool[i].activeInHierarchy)
            {
                return numberPool[i];
            }
        }

        GameObject g = Instantiate(number);
        g.transform.SetParent(canvas, false);
        numberPool.Add(g);
        return g;
    }
}
