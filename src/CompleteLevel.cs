/*
 * Loads scene index 0 when a Player-tagged object collides after IncreaseCompletedObjectives has
 * been called at least totalObjectives times.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class CompleteLevel : MonoBehaviour
{
    private int completeObjectives;
    [SerializeField] private int totalObjectives;

    public void NextLevel()
    {
        SceneManager.LoadScene(0);
    }

    public void IncreaseCompletedObjectives()
    {
        completeObjectives++;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // With totalObjectives at zero, the first player contact is enough.
        if (collision.gameObject.tag == "Player" && completeObjectives >= totalObjectives)
        {
            NextLevel();
        }
    }
}
