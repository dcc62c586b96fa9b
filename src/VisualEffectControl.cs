/*
 * Destroys its whole game object on Awake when Options has visual effects turned off.
 */
using UnityEngine;

public class VisualEffectControl : MonoBehaviour
{
    void Awake()
    {
        if(!Options.enableVisualEffects)
        {
            Debug.Log("Destroying Visual Effects");
            Destroy(this.gameObject);
        }
    }
}
