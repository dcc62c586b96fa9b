/*
 * Turns this object's light green once AtlantisPathLogic reports its starting point index as
 * unlocked.
 */
using UnityEngine;

public class StartPointLight : MonoBehaviour
{
    public int startPointIndex;
    public float lightIntensity = 0.5f;

    void Update()
    {
        if (AtlantisPathLogic.getStartingPointUnlocked(startPointIndex))
        {
            light.color = Color.green;
        }
    }
}
