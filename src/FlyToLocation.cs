/*
 * Each frame steps the object straight toward targetPosition at speed units per second, landing
 * exactly on it.
 */
using UnityEngine;

public class FlyToLocation : MonoBehaviour
{
    public float speed = 7;
    [SerializeField]Vector2 targetPos;
    public Vector3 targetPosition;

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
    }
}
