using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds energy, grabbing, food detection and death for the bird.
/// </summary>
public class PlayerMain : MonoBehaviour
{
    [SerializeField]private float energy;
    [SerializeField]public float maxEnergy;

    //Componenets
    [SerializeField]private EnergyBar energyBar; //Sprite
    [SerializeField]private Animator anim;
    [SerializeField]private Transform playerFeet;
    [SerializeField]private LayerMask groundLayer;
    [SerializeField]private LayerMask passthroughLayer;
    [SerializeField]private LayerMask FoodLayer;
    [SerializeField]private GameManager gameManager;
    [SerializeField]private GameObject objectGrabbed;
    [SerializeField]private SpriteRenderer foodIconSprite;

    float startTime;
    [SerializeField]int grabCount;
    bool itemGrabbed;

    // Start is called before the first frame update
    void Start()
    {   
        SetAnimationBool("isGrounded", true);
    }

    // Update is called once per frame
    void Update()
    {
        // Checks if energy is above max, then sets it to max if it is
        if (energy > maxEnergy)
        {
            energy = maxEnergy;
        }

        // Checks if player is on food to refill
        if(Input.GetKey("f") && OnFood() && energy < maxEnergy)
        {
            // Refills 1.5 per second, in addition to Feeding's per-frame gain.
            energy = energy + 1.5f*Time.deltaTime;
        }

        // Updates the energy bar while the fractional part of energy is below 0.5
        if(energy%1<0.5)
        {
            energyBar.setEnergy(energy);
        }

        // Player Grab Function
        if(Input.GetKeyDown(KeyCode.LeftControl) && objectGrabbed != null)
        {            
            GrabObject();
        }

        // Runs in the same frame as the grab, so the same key press does not release the item
        // while grabCount is 0.
        if(itemGrabbed && objectGrabbed != null)
        {
            ObjectGrabbed();
        }
    }

    // Function that triggers when player grabs obj
    void GrabObject()
    {
        itemGrabbed = true;
        // Kinematic with the collider off, so the item follows the bird without pushing against
        // it.
        objectGrabbed.GetComponent<Rigidbody2D>().isKinematic = true;
        objectGrabbed.GetComponent<PolygonCollider2D>().enabled = false;

    }

    // Function to keep obj attatched to player
    void ObjectGrabbed()
    {
        // Held half a unit below the bird's position.
        objectGrabbed.transform.position = new Vector2(transform.position.x, transform.position.y - 0.5f);

        // grabCount must reach at least 1 frame after grabbing before the key can release the
        // item.
        if(Input.GetKeyDown(KeyCode.LeftControl) && itemGrabbed == true && grabCount > 0) // Releases object when grab key is pressed again
        {
            Debug.Log("Somehow Pressed");
            itemGrabbed = false;
            objectGrabbed.GetComponent<Rigidbody2D>().isKinematic = false;
            // A small downward push keeps GrabItem from refreezing the body at zero velocity.
            objectGrabbed.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -0.1f); //Slow down
            objectGrabbed.GetComponent<PolygonCollider2D>().enabled = true;
            // Reset so the next grab waits a frame again before release.
            grabCount = 0;
        }
        else if(grabCount < 2)
        {
            grabCount++;
        }

    }

    // Sets flag for grabObject()
    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Grabbable" && !itemGrabbed)
        {
            // A new Grabbable touch replaces objectGrabbed only while nothing is held.
            objectGrabbed = collision.gameObject;
        }

        if(collision.gameObject.tag == "Hostile")
        {
            Death();
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        // Only the item's own contact ending clears the pending grab while nothing is held.
        if(!itemGrabbed && collision.gameObject == objectGrabbed)
        {
            objectGrabbed = null;
        }
    }

    // Changes energy value and sprite
    public void SetEnergy(float value)
    {
        // Adds value to energy rather than replacing it, so negative values spend energy.
        energy = energy + value;
        energyBar.setEnergy(energy);
    }

    // Returns energy value
    public float GetEnergy()
    {
        return energy;
    }


    void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Food"){
            foodIconSprite.enabled = true;
        }
    }

    /// <summary>
    /// The food icon shows only while inside a Food trigger.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision){
        if(collision.gameObject.tag == "Food"){
            foodIconSprite.enabled = false;
        }
    }

    // Sets animation boolean
    public void SetAnimationBool(string name, bool condition)
    {
        anim.SetBool(name, condition);
    }

    // Checks for food contact
    public bool OnFood()
    {
        // Radius 0.2 at the feet, the same as the ground check.
        return Physics2D.OverlapCircle(playerFeet.position, 0.2f, FoodLayer); // (ORIGIN_POS, RADIUS , Layer)
    }

    // Triggered on hazzard contact, disables player movement and triggers animation
    public void Death()
    {
        Debug.Log("K2");
        // All flight and walk states are cleared so the death animation plays cleanly.
        anim.SetBool("isGrounded", false);
        anim.SetBool("Gliding", false);
        anim.SetBool("Flapping", false);
        anim.SetBool("Walking", false);
        anim.SetBool("isCrashing", false);

        gameObject.GetComponent<PlayerMovement>().enabled = false;
        // Disables input and gives a 10 unit upward pop.
        gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10f);
        // Wait for x amounts of seconds and then go to main menu
        StartCoroutine(WaitSeconds(2));
    }

    /// <summary>
    /// Returns to the main menu after the delay; a paused time scale stops this wait.
    /// </summary>
    IEnumerator WaitSeconds(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        gameManager.GoToMainMenu();
    }
}
