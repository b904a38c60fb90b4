/*
 * DestroyObjectDelayed schedules this object's removal five seconds after the call.
 */
using UnityEngine;

public class Grain : MonoBehaviour
{
    void DestroyObjectDelayed()
    {
        Destroy(gameObject, 5);
    }
}
