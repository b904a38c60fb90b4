using UnityEngine.Events;
using UnityEngine;

/// <summary>
/// Cat that leaps at a nearby player and then walks back to its spot, but once food is in range it
/// heads for the food for good.
/// </summary>
public class Cat : MonoBehaviour
{
    [SerializeField]private Rigidbody2D rb;
    [SerializeField] private float attackRange;
    [SerializeField] private float moveSpeed;
    [SerializeField] private Transform player;

    private bool attackMode;

    [SerializeField]private Animator anim;
    [SerializeField]private Transform groundCheck; 
    [SerializeField]private LayerMask groundLayer;

    [SerializeField] private Transform[] food;
    [SerializeField] private UnityEvent selectedEvents;
    

    private bool goForFood;
    private bool returnToPos;
    [SerializeField]private Vector2 targetPos;
    private bool finalGroundCheck;
    private int foodItemNumber;

    // Start is called before the first frame update
    void Start()
    {
        // The spawn position is remembered as the return target until food takes over targetPos.
        targetPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if(!goForFood)
        {   // Checks if player within attack range
            // Measured once per frame before the food loop, so the food test and the attack test
            // use the same distance.
            float distToPlayer = Vector2.Distance(transform.position, player.position);

            // Checks for food within range
            for(int i = 0; i<food.Length;i++)
            {
                // Food wins only when the player is over 1 unit beyond attack range, e.g. range 5
                // needs the player past 6.
                if(Vector2.Distance(transform.position, food[i].position) < attackRange && !attackMode && distToPlayer > attackRange + 1.0f)
                {
                    foodItemNumber = i;
                    MoveToFood(foodItemNumber);
                    rb.isKinematic = false; 
                    // Food is assumed to lie to the left; the cat leaps left at 6 units per
                    // second.
                    rb.velocity = new Vector2(-6.0f,0); 
                }
            }

            // The goForFood check stops an attack in the same frame that food was picked.
            if(distToPlayer < attackRange && !attackMode && !goForFood)
            {
                Attack();
                attackMode = true;
            }

            // Landing after a leap makes the body kinematic, so it moves only by the velocities
            // set in ReturnToPos; a cat still rising from its leap has not landed.
            if(attackMode && IsGrounded() && !goForFood && rb.velocity.y <= 0)
            {
                anim.SetTrigger("IsLanding");
                anim.ResetTrigger("Attack"); 
                rb.isKinematic = true;
                returnToPos = true;
            }

            if(returnToPos)
            {
                ReturnToPos();
            }
        }
        else
        {
            // The landing is handled once; finalGroundCheck keeps selectedEvents from firing
            // again.
            if(IsGrounded() && !finalGroundCheck)
            {
                anim.SetTrigger("IsLanding");
                rb.isKinematic = true;
                rb.velocity = new Vector2(-6.0f, 0); 
                finalGroundCheck = true;
                selectedEvents.Invoke();
            }
            MoveToFood(foodItemNumber);
            // Stops within half a unit to the right of the food; reaching it from the left never
            // stops it.
            if(transform.position.x <= targetPos.x + 0.5)
            {
                rb.velocity = new Vector2(0.0f,0);
            }
        }
    }

    // Sets target position to the selected food and enables flag for GoForFood
    void MoveToFood(int foodItemNumber)
    {
        // Once set, goForFood is never cleared, so the cat does not attack again.
        targetPos = food[foodItemNumber].position;
        goForFood = true;
    }

    // Makes cat jump towards player
    void Attack()
    {
        anim.SetTrigger("Attack");
        float playerPosVertical = player.position.y - transform.position.y;
        rb.isKinematic = false;
        // The leap goes left, rising 20 above the height gap, e.g. a player 3 higher gives 23.
        rb.velocity = new Vector2(-moveSpeed, playerPosVertical + 20); 
    }

    // Checks if cat is grounded
    private bool IsGrounded()
    {
        // The 0.2 radius circle at groundCheck counts as grounded.
        return Physics2D.OverlapCircle(groundCheck.position, 0.2f, groundLayer);
    }

    // Makes cat jump towards original spawn pos
    void ReturnToPos()
    {   
        // If cat is behind x of pos
        if(transform.position.x < targetPos.x)
        {
            // Exact 180 test; it turns to face right only from exactly that angle.
            if(gameObject.transform.localRotation.eulerAngles.y == 180)
            {
                gameObject.transform.localEulerAngles = new Vector3(0,0,0);
            }
            rb.velocity = new Vector2(moveSpeed/2, 0);
        }

        // If cat is on x og pos but below y value
        if(transform.position.x >= targetPos.x && transform.position.y < targetPos.y)
        {
            // Rises straight up once at or past the home x.
            rb.velocity = new Vector2(0,10f);
        }

        // If cat is on x and y of pos
        if(transform.position.x >= targetPos.x && transform.position.y >= targetPos.y)
        {
            if(gameObject.transform.localRotation.eulerAngles.y == 0)
            {
                // Faces left again at rest, matching the leftward leap.
                gameObject.transform.localEulerAngles = new Vector3(0,180,0);
            }
            rb.velocity = new Vector2(0,0);
            attackMode = false;
            returnToPos = false;
        }
    }
}
