/*
 * Shows a number over a target: SetValues sets the text, colour, target and height. Each frame
 * after that, the number rises one unit per second above that height, and it switches itself off
 * after time seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageFollow : MonoBehaviour
{
    public float time = 1;
    private Transform target;
    private float offset;
    private float timer;

    public void SetValues(Transform t, string txt, float offset, Color color)
    {
        target = t;
        this.offset = offset;
        timer = 0;
        Text text = GetComponent<Text>();
        text.text = txt;
        text.color = color;
    }

    void Update()
    {
        timer += Time.deltaTime;
        transform.position = target.position + new Vector3(0, offset + timer, 0);
        if (timer > time)
        {
            gameObject.SetActive(false);
        }
    }
}
