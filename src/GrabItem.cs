/*
 * Each frame, once the body's velocity is exactly zero on both axes, makes it kinematic so physics
 * no longer moves it.
 */
using UnityEngine;
using UnityEngine.Events;

public class GrabItem : MonoBehaviour
{
    bool isMoving;
    [SerializeField] Rigidbody2D rb;
    // Update is called once per frame
    void Update()
    {
        if(rb.velocity.x == 0 && rb.velocity.y == 0)
        {
            Debug.Log("isKinematic");
            rb.isKinematic = true;
            isMoving = false;
        }
    }
}
