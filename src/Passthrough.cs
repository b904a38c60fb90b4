/*
 * Disables thisObject's box collider while the vertical axis points down, or while jump is held as
 * the player rises. Otherwise it re-enables the collider every frame.
 */
using UnityEngine;

public class Passthrough : MonoBehaviour
{
    [SerializeField]private GameObject thisObject;
    float vertical;
    [SerializeField]private Rigidbody2D playerRB;


    // Update is called once per frame
    void Update()
    {
        vertical = Input.GetAxisRaw("Vertical");
        // && binds first, so holding down alone is enough.
        if(vertical < 0f || Input.GetButton("Jump") && playerRB.velocity.y > 0f)
        {
            thisObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            thisObject.GetComponent<BoxCollider2D>().enabled = true;
        } 
    }
}
