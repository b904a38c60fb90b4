/*
 * Drives a 2D bird-like character: walking, flapping jumps paid for with energy in the air,
 * gliding, carrying objects, eating and dying. Update reads input, refreshes the grounded flag
 * from overlap circles at the feet, and handles grabbing and feeding, while FixedUpdate sets
 * velocity from the stored horizontal input, applies the glide and keeps a carried object under
 * the player. Energy is shared with the EnergyBar, which is refreshed after every change. Left
 * Shift is read by both the grab toggle and the glide.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    private float horizontal;
    private float lastDirection=1f;
    private float jumpingPower = 16f;
    [SerializeField]private float flightSpeed;
    [SerializeField] private float walkSpeed;
    [SerializeField] private bool itemGrabbed=false;
    [SerializeField] private GameObject objectGrabbed;
    [SerializeField] private Rigidbody2D rb;
    [SerializeField] private Animator anim;
    [SerializeField] private Transform playerFeet;
    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private LayerMask grabLayer;
    [SerializeField] private LayerMask passthroughLayer;
    [SerializeField] private LayerMask FoodLayer;
    [SerializeField] private AudioSource audioSource;
    [SerializeField] private int energy;
    [SerializeField] private EnergyBar energyBar;
    

    /// <summary>
    /// Once dead is set, Update skips all input, and death clears the stored axis value that
    /// FixedUpdate sets horizontal velocity from.
    /// </summary>
    bool dead = false;
    bool isGrounded;
    private void Start()
    {
        // The inspector value of energy becomes the bar's maximum and starting fill.
        energyBar.SetMaxEnergy(energy);
    }
    private void Update()
    {
        if (!dead)
        {
            
            horizontal = Input.GetAxisRaw("Horizontal");

            if (horizontal != 0)
            {
                HorizontelMovement(horizontal);
                if (IsGrounded() || OnPassthrough())
                {
                    anim.SetBool("Walking", true);
                }
                else
                {
                    anim.SetBool("Walking", false);
                }
            }
            else
            {
                anim.SetBool("Walking", false);
            }

            
            
            if (Input.GetButtonDown("Jump"))
            {
                // In the air a flap costs 10 energy and is refused below 10; on the ground it is
                // free. isGrounded here is the value left from the previous frame, since it is
                // refreshed further down.
                if (!isGrounded && energy >= 10)
                {
                    energy -= 10;
                    energyBar.setEnergy(energy);
                    FlapWings();
                    
                }else if (isGrounded)
                {
                    FlapWings();
                }
                
            }

            if (Input.GetButtonUp("Jump") && rb.velocity.y > 0f)
            {
                // Releasing Jump while rising halves the upward speed, giving shorter hops; a flap
                // at 16 released at once continues at 8.
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y * 0.5f);

            }

            if(rb.velocity.y <= 0f)
            {
                anim.ResetTrigger("Flapping");
            }

            if (IsGrounded()||OnPassthrough())
            {
                isGrounded = true;
                anim.ResetTrigger("Gliding");
                anim.SetBool("isGrounded",true);
            }
            else if(!IsGrounded() && !OnPassthrough())
            {
                isGrounded = false;
                anim.SetBool("isGrounded", false);
            }

            // The grabbed object is the layer-8 body found by the overlap check.
            if (GrabItemOverlap()&& Input.GetKeyDown(KeyCode.LeftShift)&&!itemGrabbed)
            {
                itemGrabbed = true;
                objectGrabbed = GrabItemOverlap().gameObject;
                // Kinematic with its collider off, the object stops reacting to physics, so
                // FixedUpdate can place it below the player each step; release restores both.
                objectGrabbed.GetComponent<Rigidbody2D>().isKinematic = true;
                objectGrabbed.GetComponent<PolygonCollider2D>().enabled = false;
            }
            else if (Input.GetKeyDown(KeyCode.LeftShift) &&itemGrabbed)
            {
                itemGrabbed = false;
                objectGrabbed.GetComponent<Rigidbody2D>().isKinematic = false;
                objectGrabbed.GetComponent<PolygonCollider2D>().enabled = true;
            }

            // Holding F on food adds one energy per frame up to 100, so the refill rate depends on
            // frame rate. The bar is set after the increment, so it shows the energy.
            if (Input.GetKey("f")&& OnFood() && energy<100)
            {
                Debug.Log("Feeding");
                energy++;
                energyBar.setEnergy(energy);
            }
        }
        


    }

    /// <summary>
    /// Only values of exactly 1 or -1 flip the character: moving right turns it to 180 degrees
    /// about y, moving left back to 0, and each flip only happens from the opposite orientation.
    /// </summary>
    private void HorizontelMovement(float horizontal)
    {
        lastDirection=horizontal;
        if (horizontal == -1)
        {
            if (gameObject.transform.localRotation.eulerAngles.y == 180)
            {
                gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
        }
        if (horizontal == 1)
        {
            if (gameObject.transform.localRotation.eulerAngles.y == 0)
            {
                gameObject.transform.localEulerAngles = new Vector3(0, 180, 0);
            }
        }
    }

    private void FlapWings()
    {
        anim.ResetTrigger("Flapping");
        // Sets upward speed directly instead of adding force, so every flap gives the same height
        // whatever the current vertical speed; isGrounded is cleared at once so FixedUpdate uses
        // flightSpeed.
        rb.velocity = new Vector2(rb.velocity.x, jumpingPower);
        isGrounded = false;
        anim.SetTrigger("Flapping");
        audioSource.Play();
        
    }

    /// <summary>
    /// Swaps the flap trigger for the glide trigger on the animator.
    /// </summary>
    private void EndFlapAnimation()
    {
        anim.ResetTrigger("Flapping");
        anim.SetTrigger("Gliding");
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Records a touched layer-8 object while nothing is held; a held object is not replaced.
        if (collision.gameObject.layer == 8 && !itemGrabbed)
        {
            objectGrabbed = collision.gameObject;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Hostile")
        {
            PlayerDeath();
        }
    }

    private void PlayerDeath()
    {
        anim.SetTrigger("Death");
        dead = true;
        horizontal = 0;
        // Death launches the character straight up at flap strength; with horizontal at zero,
        // FixedUpdate keeps the x velocity at zero afterwards.
        rb.velocity = new Vector2(0, jumpingPower);
        
    }

    private bool OnFood()
    {
        // The Collider2D result converts to true when any collider on the layer lies within 0.2
        // units of the feet; IsGrounded and OnPassthrough use the same test.
        return Physics2D.OverlapCircle(playerFeet.position, 0.2f, FoodLayer);
    }


    private bool OnPassthrough()
    {
        return Physics2D.OverlapCircle(playerFeet.position, 0.2f, passthroughLayer);
    }
    private bool IsGrounded()
    {
        return Physics2D.OverlapCircle(playerFeet.position, 0.2f, groundLayer);
    }

    private Collider2D GrabItemOverlap()
    {
        // The grab radius of 0.5 is wider than the 0.2 ground checks, so objects a little off the
        // feet can still be picked up.
        return Physics2D.OverlapCircle(playerFeet.position, 0.5f, grabLayer);
    }
    private void FixedUpdate()
    {

        if (!isGrounded)
        {
            // The x velocity is overwritten every physics step from input times speed, so the
            // character stops horizontally as soon as input is released.
            rb.velocity = new Vector2(horizontal * flightSpeed, rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(horizontal * walkSpeed, rb.velocity.y);
        }

        //gleiten
        if (Input.GetKey("left shift") & !isGrounded && rb.velocity.y <=0)
        {
           
            anim.SetTrigger("Gliding");
            // When gliding with little horizontal speed, the character drifts in the last pressed
            // direction at 1.2 units per second; lastDirection keeps its value while no key is
            // held.
            if (rb.velocity.x < 2f && rb.velocity.x > -2f )
            {
                rb.velocity = new Vector2(lastDirection*1.2f, rb.velocity.y);
            }
                // Vertical speed is scaled by 0.2 on each physics step while gliding, so a fall of
                // -5 becomes -1 and stays slow.
                rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y * 0.2f);

        }else if(!Input.GetKey("left shift") & !isGrounded && rb.velocity.y <= 0){
            anim.ResetTrigger("Flapping");
            anim.ResetTrigger("Gliding");
        }

        if (itemGrabbed && objectGrabbed != null)
        {
            // The carried object follows half a unit below the player's position.
            objectGrabbed.transform.position= new Vector2(transform.position.x, transform.position.y-0.5f);
        }

        
    }
}
