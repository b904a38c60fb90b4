/*
 * Invokes the inspector-assigned events each time a Player-tagged object starts colliding with
 * this object.
 */
using UnityEngine;
using UnityEngine.Events;

public class WaitForPlayerContact : MonoBehaviour
{
    [SerializeField]private UnityEvent selectedEvents;
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            selectedEvents.Invoke();
        }
    }
}
