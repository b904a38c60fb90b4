/*
 * While f is held, the player stands on food and energy is below 100, adds one energy each frame.
 */
using UnityEngine;

public class Feeding : MonoBehaviour
{
    [SerializeField]public PlayerMain playerMain;

    // Update is called once per frame
    void Update()
    {
        float energy = playerMain.GetEnergy();
        if(Input.GetKey("f") && playerMain.OnFood() && energy < 100)
        {
            Debug.Log("Feeding");
            playerMain.SetEnergy(1);
        }
    }
}
