/*
 * Holds the three light flags that the puzzles set and the doors, ladders and exit check read,
 * through the static instance.
 */
using UnityEngine;

public class Singleton : MonoBehaviour
{
    public static Singleton instance;
    [HideInInspector]
    public bool Light1Activated;
    public bool Light2Activated;
    public bool Light3Activated;

    private void Awake()
    {
        // The first Singleton to wake claims instance. Any later one destroys its whole
        // GameObject.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
    }
}
