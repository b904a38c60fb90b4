using UnityEngine;

public class DisableColliderOnContact : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            // The collider stays off after the first player contact, so later touches pass
            // through.
            gameObject.GetComponent<Collider2D>().enabled = false;  // Disables collider so player cant GrabItem the obstacle
        }
    }
}
