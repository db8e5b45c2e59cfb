/*
 * Shows a particle effect whose color-over-lifetime tint marks a state: waitingColor on Open,
 * restColor from Resting and moveColor from Moving; Close only hides it.
 */
using UnityEngine;

public class IndicatorObject : MonoBehaviour
{
    public Color waitingColor = Color.white;
    public Color moveColor = Color.red;
    public Color restColor = Color.green;

    public ParticleSystem particle;
    public void Open()
    {
        gameObject.SetActive(true);
        AdjustColor(waitingColor);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void Resting()
    {
        AdjustColor(restColor);
    }

    public void Moving()
    {
        AdjustColor(moveColor);
    }

    void AdjustColor(Color color)
    {
        // The module is a struct handle onto the particle system, so assigning its color changes
        // the live system.
        ParticleSystem.ColorOverLifetimeModule colorOverLifetimeModule 
            = particle.colorOverLifetime;
        colorOverLifetimeModule.color = color;
        
    }
}
