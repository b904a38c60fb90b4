using UnityEngine;

/// <summary>
/// Handles walking, flapping, gliding and facing from input; flapping in the air costs 1 energy.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [SerializeField] private float jumpingPower = 16f;

    float horizontal;
    float lastDirection;
    bool isGrounded = true;
    private float attackCooldown;

    [SerializeField] private float flightSpeed; 
    [SerializeField] private float walkSpeed;

    // Components
    [SerializeField] public PlayerMain playerMain; // Handles anim,energy,death
    [SerializeField]private Rigidbody2D rb; // Movement Physics
    [SerializeField]private Animator anim; // Animation bools and triggers
    [SerializeField]private Transform playerFeet; // Ground check pos
    [SerializeField]private LayerMask groundLayer; // Ground check layer
    [SerializeField]private LayerMask passthroughLayer; // Passthrough layer
    [SerializeField]private LayerMask grabLayer; // Grab layer
    // Start is called before the first frame update
    void Start()
    {
    
    }

    // Update is called once per frame
    void Update()
    {
        // Raw axis gives -1, 0 or 1, which FaceHorizontelDirection relies on.
        horizontal = Input.GetAxisRaw("Horizontal"); // A, D, <-, ->

        CheckIfGrounded(); // Check if grounded

        // If player is pressing a horizontal movement key
        if(horizontal!=0){
            FaceHorizontelDirection(horizontal); 

            if(isGrounded){
                playerMain.SetAnimationBool("Walking", true);
            }
            else{
                playerMain.SetAnimationBool("Walking", false);
            }

        }
        else{
            playerMain.SetAnimationBool("Walking", false);
        }

        // If player is pressing jump key (or W,Up)
        if(Input.GetButtonDown("Jump")){
            // If player is in the air and has energy
            if(!isGrounded && playerMain.GetEnergy() >= 1f){
                playerMain.SetEnergy(-1f);
                FlapWings();
            }
            else if(isGrounded){
                FlapWings();
            }
        }

        // Start falling; read here, as a button release lasts one frame
        if(Input.GetButtonUp("Jump") && rb.velocity.y > 0f)
        {
            rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y*0.5f);
        }
    }

    void CheckIfGrounded()
    {
        // A passthrough platform counts as ground for walking and flapping.
        if (IsGrounded() || OnPassthrough())
        {
            isGrounded = true;
            playerMain.SetAnimationBool("isGrounded", true);

        }
        else
        {
            isGrounded = false;
            playerMain.SetAnimationBool("isGrounded", false);
        }
    }

    // Called every physics step, used for MovePlayer() calls
    void FixedUpdate()
    {
        // Air and ground use separate horizontal speeds.
        if(!isGrounded)
        {
            MovePlayer(horizontal, flightSpeed);
        }
        else
        {
            MovePlayer(horizontal, walkSpeed);
        }

        

        //Checks if shift is clicked, then starts gliding if is falling
        if(Input.GetKey("left shift") & !isGrounded && rb.velocity.y <= 0f)
        {
            playerMain.SetAnimationBool("Gliding",true);
            playerMain.SetAnimationBool("Flapping", false);
            
            // Recalculate
            if(rb.velocity.x < 2f && rb.velocity.x > -2f)
            {
                rb.velocity = new Vector2(lastDirection * 1.2f, rb.velocity.y); // Constant speed when falling, recalculates if stopped
            }
            
            // Falling speed is cut to a fifth every physics step while gliding.
            rb.velocity = new Vector2(rb.velocity.x, rb.velocity.y*0.2f); // Reduces alititude while maintaining x speed
        }
        else if(!Input.GetKey("left shift") & !isGrounded && rb.velocity.y <= 0f)
        {
            playerMain.SetAnimationBool("Flapping", false);
            playerMain.SetAnimationBool("Gliding",false);
        }
    }

    // Moves player horizontally 
    void MovePlayer(float horizontal, float speed){
        rb.velocity = new Vector2(horizontal*speed, rb.velocity.y);
    }

    // FLips player accordingly
    void FaceHorizontelDirection(float horizontal){
        // lastDirection stays at the last nonzero input, giving glide direction.
        lastDirection = horizontal; 

        if(horizontal == -1){

            // Facing left means rotation 0, facing right 180.
            if(gameObject.transform.localRotation.eulerAngles.y == 180){
                gameObject.transform.localEulerAngles = new Vector3(0,0,0);
            }
        }
        else if(horizontal == 1){
            if(gameObject.transform.localRotation.eulerAngles.y == 0){
                gameObject.transform.localEulerAngles = new Vector3(0,180,0);
            }
        }
    }

    bool OnPassthrough()
    {
        return Physics2D.OverlapCircle(playerFeet.position, 0.2f, passthroughLayer); // (ORIGIN_POS, RADIUS , Layer)
    }

    // Checks for ground contact
    bool IsGrounded()
    {
        return Physics2D.OverlapCircle(playerFeet.position, 0.2f, groundLayer); // (ORIGIN_POS, RADIUS , Layer)
    }

    /// <summary>
    /// A wider 0.5 radius on grabLayer; nothing here calls it.
    /// </summary>
    bool GrabItemOverlap()
    {
        return Physics2D.OverlapCircle(playerFeet.position, 0.5f, grabLayer); // (ORIGIN_POS, RADIUS , Layer)
    }

    // Changes animation and physics for player
    void FlapWings()
    {
        // Reset then set so the trigger restarts on rapid repeated flaps.
        anim.ResetTrigger("Flapping"); // Resets trigger so player can keep jumping rapidley for flapping to keep working
        rb.velocity = new Vector2(rb.velocity.x, jumpingPower); 
        // Set at once so a second press in the same frame counts as in the air.
        isGrounded = false;
        anim.SetTrigger("Flapping");
    }
}
