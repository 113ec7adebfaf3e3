/*
 * Slides a panel toward its target at speed units per second. ChangePos aims at otherPos and
 * stores the current position as the new otherPos, so calls made after a slide ends toggle between
 * two spots.
 */
using UnityEngine;

public class HudTween : MonoBehaviour
{
    public Vector3 otherPos;
    public float speed = 500;
    private Vector3 target;

    void Start()
    {
        target = transform.position;
    }

    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
    }

    public void ChangePos()
    {
        target = otherPos;
        otherPos = transform.position;
    }
}
