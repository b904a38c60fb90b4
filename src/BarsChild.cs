using UnityEngine;

/// <summary>
/// Slides back and forth at 4 units per second, turning each time it passes distance from its last
/// turning point.
/// </summary>
public class BarsChild : MonoBehaviour
{
    [SerializeField]private bool direction;
    [SerializeField]private Rigidbody2D rb;
    [SerializeField]private float distance;
    private float distanceTravelled;
    private Vector2 startPos;

    // Start is called before the first frame update
    void Start()
    {
        startPos = gameObject.transform.position;
    }

    // Update is called once per frame
    void Update()
    {   
        if(direction)
        {
            rb.velocity = new Vector2(4.0f, rb.velocity.y);
            // Distance is signed along the current heading, so moving the wrong way reads as
            // negative and never turns.
            distanceTravelled = gameObject.transform.position.x - startPos.x;
        }
        else
        {
            rb.velocity = new Vector2(-4.0f, rb.velocity.y);
            distanceTravelled = startPos.x - gameObject.transform.position.x;
        }

        // It turns only after exceeding distance, so it overshoots by up to one frame of travel.
        if(distanceTravelled > distance)
        {
            distanceTravelled = 0;
            direction = !direction;
            // The new start is the turning point, so each leg is measured fresh.
            startPos = gameObject.transform.position;
        }
    }

    // Hecks if object collided is wtith the player, if so, reload scene (funny)
    void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Player"){
            // Reloads the current scene on player contact.
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
