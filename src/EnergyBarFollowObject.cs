/*
 * Keeps a world health bar offset units above a target and shows its name, level and a 0 to 1
 * fill. SetFirstValue or CompanionFirstValue must set the target before Update, which reads it
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBarFollowObject : MonoBehaviour
{
    public Text nameText;
    public Text levelText;
    private Transform target;
    private float offset;

    void Update()
    {
        transform.position = target.position + new Vector3(0, offset, 0);
    }

    public void SetFirstValue(float current, float max, float offset, int level, Transform target)
    {
        CompanionFirstValue(current, max, offset, target);
        CompanionName(target.name);
        CompanionLevel(level.ToString());
    }

    public void CompanionFirstValue(float current, float max, float offset, Transform target)
    {
        this.offset = offset;
        this.target = target;
        ChangeValue(current, max);
    }

    public void ChangeValue(float current, float max)
    {
        // Example: 30 of 60 health gives 0.5.
        GetComponent<Slider>().value = current / max;
    }

    public void CompanionName(string s)
    {
        nameText.text = s;
    }

    public void CompanionLevel(string s)
    {
        levelText.text = s;
    }
}
