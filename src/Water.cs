using UnityEngine;

/// <summary>
/// Any player touch reloads the current scene.
/// </summary>
public class Water : MonoBehaviour
{
    // Checks for player contact, if so restart scene (funny)
    void OnTriggerEnter2D(Collider2D collision){
        if(collision.gameObject.tag == "Player"){
            Application.LoadLevel(Application.loadedLevel);
        }
    }
}
