using UnityEngine;

public class BirdFeed : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The feed object removes itself 3 seconds after spawning.
        Destroy(gameObject, 3);
    }
}
