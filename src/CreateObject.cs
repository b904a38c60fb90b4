/*
 * Spawns a copy of the assigned Rigidbody2D at createPos's 2D position with this object's
 * rotation, scales it to ten and launches it with the configured velocity.
 */
using UnityEngine;

public class CreateObject : MonoBehaviour
{
    [SerializeField] private Transform createPos;
    [SerializeField] private Rigidbody2D gameObject;
    [SerializeField] private float velocityX;
    [SerializeField] private float velocityY;

    void CreateObjectAtPosition()
    {
        Rigidbody2D newGameobject = Instantiate(gameObject, new Vector2(createPos.position.x, createPos.position.y), transform.rotation);
        newGameobject.transform.localScale = new Vector2(10, 10);
        newGameobject.velocity = new Vector2(velocityX, velocityY);
    }
}
