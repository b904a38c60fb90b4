using UnityEngine;

public class StartPigeonDialogue : MonoBehaviour
{
    [SerializeField]private GameManager gameManager;
    [SerializeField]private GameObject dialogueBoxObject;
    [SerializeField]private Dialogue dialogueBox;

    public string[] dialogueLines;
    bool checkActive;

    /// <summary>
    /// Freezes the player and shows the dialogue once; turning off the trigger collider stops a
    /// repeat.
    /// </summary>
    public void StartPigeonDialogueFunction() //triggered on trigger enter
    {
        // Stops player movement and disables circle collider trigger
        gameManager.StopPlayerMovement();
        gameObject.GetComponent<CircleCollider2D>().enabled = false;


        // Set dialogue box and strts printing lines
        dialogueBoxObject.SetActive(true); 

        // The flag makes Update release the player only after this dialogue, not before it starts.
        checkActive = true;

        dialogueBox.SetDialogue(dialogueLines);
        dialogueBox.StartDialogue();
    }

    // Starts the dialogue when the player enters the trigger
    void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Player")
        {
            StartPigeonDialogueFunction();
        }
    }

    void Update()
    {
        // Checks if dialogue boz is active, and checkActive is true (starts false)
        if(!dialogueBoxObject.activeSelf && checkActive)
        {
            // Starts player movement and resets the flag
            gameManager.StartPlayerMovement();
            checkActive = false;
        }
    }
}
