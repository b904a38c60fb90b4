/*
 * Moves a Rigidbody2D up and down in legs. Each leg accelerates at acc per second toward speed
 * until it covers distance from the leg's start point. It then brakes at four times acc, and once
 * vertical speed is within ±0.5 it reverses and starts a new leg from where it stopped.
 */
using UnityEngine;

public class Drone : MonoBehaviour
{
    [SerializeField]private float distance;
    [SerializeField]private float speed;
    [SerializeField]private float acc;
    private float distanceTravelled;
    [SerializeField]private bool direction;
    [SerializeField]private Rigidbody2D rb;
    Vector2 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        MoveDrone();
    }

    // Moves drone up and down until set distance
    void MoveDrone()
    {
        if(direction && distanceTravelled < distance)
        {
            // The cap is checked before adding, so speed can be overshot by one frame's
            // acc*deltaTime.
            if(rb.velocity.y < speed)
            {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + acc*Time.deltaTime);
            }
            // This is signed displacement, so drifting the wrong way leaves it negative and
            // acceleration continues.
            distanceTravelled = gameObject.transform.position.y - startPos.y;
            return;
        }

        else if(!direction && distanceTravelled < distance)
        {
            if(rb.velocity.y > -speed)
            {
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - acc*Time.deltaTime);
            }
            distanceTravelled = startPos.y - gameObject.transform.position.y;
            return;
        }
        // Check if object has stopped, then reverses and starts movement
        else if(rb.velocity.y < 0.5f && rb.velocity.y > -0.5f)
        {	
            direction = !direction;
            startPos = gameObject.transform.position;
            distanceTravelled = 0;
        }

        if(direction)
        {
            // Braking applies only after distance is covered. At acc 2, vertical speed changes by
            // 8 per second.
            rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y - acc * 4 * Time.deltaTime);
        }
        else
        {
            rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y + acc * 4 * Time.deltaTime);
        }
    }
}
