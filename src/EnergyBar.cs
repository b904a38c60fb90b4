/*
 * Shows an energy value on a UI slider; SetMaxEnergy sets the range and fills it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    public Slider slider;

    public void SetMaxEnergy(float maxEnergy)
    {
        slider.maxValue = maxEnergy;
        slider.value = maxEnergy;
    }

    public void setEnergy(float energy)
    {
        slider.value = energy;
    }
}
