/*
 * Once enabled, lowers its creature at speed units per second until it is its own height below
 * where it started, then switches the object off.
 */
using UnityEngine;

public class Sinking : MonoBehaviour
{
    public float speed = 1;
    private float depth;

    void OnEnable()
    {
        depth = transform.position.y - GetComponent<Creature>().GetHeight();
    }

    void Update()
    {
        transform.position += Vector3.down * (speed * Time.deltaTime);
        if (transform.position.y < depth)
        {
            enabled = false;
            gameObject.SetActive(false);
        }
    }
}
