using UnityEngine;
using TMPro;

/// <summary>
/// Guide bird that flies through targetPositions in order after player contact, talking at each
/// stop but the last.
/// </summary>
public class ChunksMain : MonoBehaviour
{
    [SerializeField]private bool moving;
    [SerializeField]private bool dialogueOnContact;
    /// <summary>
    /// The first entry is overwritten with the start position when dialogueOnContact is set.
    /// </summary>
    [SerializeField]private Vector3[] targetPositions;

    // Components
    [SerializeField]private Animator anim;
    [SerializeField]private GameObject dialogueBoxObject;
    [SerializeField]private Dialogue dialogueBox;
    [SerializeField]private GameManager gameManager;
    [SerializeField]private MoveToPosition moveToPosition;

    public string[] dialogueLines;
    private int locationNumber;
    // Start is called before the first frame update
    void Start()
    {
        if(dialogueOnContact)
        {
            anim.SetBool("Flying", false);
            // Index 0 becomes the bird's own spot, so arriving there counts as already reached.
            targetPositions[locationNumber] = transform.position;
        }

        moveToPosition = GetComponent<MoveToPosition>();

    }

    // Update is called once per frame
    void Update()
    {
        // While waiting for contact the bird stays idle.
        if(!dialogueOnContact)
        {
            GoToTarget();
        }
    }

    // Goes to target pos
    void GoToTarget()
    {   
        // If chunks is at target pos and movin = true
        if(targetPositions[locationNumber] == transform.position && moving == true)
        {
            moveToPosition.enabled = false;
            moving = false;

            // Stops flying sprite
            anim.SetBool("Flying", false);

            // Every stop but the last shows dialogue; the last frees the player and removes the
            // bird.
            if(locationNumber + 1 < targetPositions.Length)
            {
                StartChunksDialogue();
            }
            else
            {   // If final pos, removes chunks obj and starts player movement
                gameManager.StartPlayerMovement();
                Destroy(gameObject);
            }
            // Returns so the next leg waits a frame and sees the dialogue box already active.
            return;
        }

        // To allow the object to move onto the next cordinates once it has reach the position
        if(targetPositions[locationNumber] == transform.position && !dialogueBoxObject.activeSelf)
        {
            // On the final stop the object is destroyed first, so this does not index past the
            // array.
            locationNumber += 1;

            if(targetPositions[locationNumber].x > transform.position.x)
            {
                // Only turns to face right; facing is never reset for a leftward leg.
                gameObject.transform.localEulerAngles = new Vector3(0,180,0);
            }
            moveToPosition.enabled = true;
            SetPosition();
            moving = true;
            
            // Starts flying spprite
            anim.SetBool("Flying", true);
        }
    }

    // Starts events for chunks
    void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Player")
        {
            // Freezes the player for the whole sequence; it is freed only at the final stop.
            gameManager.StopPlayerMovement();
            dialogueOnContact = false;
            moving = true;
        }
    }

    // Sets the target pos of the move to position object to the next location
    void SetPosition()
    {
       moveToPosition.SetTargetPosition(targetPositions[locationNumber]);
    }

    // Starts chunks dialogue for player to see
    void StartChunksDialogue()
    {
        dialogueBoxObject.SetActive(true);
        dialogueBox.SetDialogue(dialogueLines);
        dialogueBox.StartDialogue();

    }
}
