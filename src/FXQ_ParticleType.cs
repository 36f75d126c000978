/*
 * Serializable pairing of a particle transform with a UI button.
 */
using UnityEngine;

[System.Serializable]
public class FXQ_ParticleType
{

    public Transform m_Particles;
    public UnityEngine.UI.Button m_Buttons;

}
