/*
 * Steps the object toward targetPos at speed units per second each frame. SetTargetPosition
 * redirects it, and it rests once it arrives.
 */
using UnityEngine;

public class MoveToPosition : MonoBehaviour
{  
    [SerializeField]Vector3 targetPos;
    [SerializeField]private float speed = 7;

    public void SetTargetPosition(Vector3 newTargetPos)
    {
       targetPos = newTargetPos;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
    }
}
