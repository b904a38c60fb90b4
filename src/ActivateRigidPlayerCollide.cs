/*
 * Switches the body to dynamic physics on the first Player-tagged contact and back to kinematic
 * once its velocity is exactly zero.
 */
using UnityEngine;

public class ActivateRigidPlayerCollide : MonoBehaviour
{
    [SerializeField] private Rigidbody2D rb;
    public bool moved;

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.tag == "Player" && moved == false)
        {
            moved = true;
            rb.isKinematic = false;
            // A nonzero velocity stops FixedUpdate from re-freezing the body at once.
            rb.velocity = new Vector2(0f,-0.1f);
        }
    }

    private void FixedUpdate()
    {
            if (rb.velocity.x == 0 && rb.velocity.y == 0 && rb.isKinematic == false)
            {
                rb.isKinematic = true;
            }
    }

}
