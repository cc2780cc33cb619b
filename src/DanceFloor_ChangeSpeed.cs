using UnityEngine;

/// <summary>
/// Changes the floor panels, the MeshRenderers of this object and its children: a new random emission
/// colour on each heartbeat, and the tramp texture on request.
/// </summary>
public class DanceFloor_ChangeSpeed : MonoBehaviour
{
    public void Heartbeat()
    {
        foreach (MeshRenderer panel in GetComponentsInChildren<MeshRenderer>())
        {
            // Full saturation and value, so only the hue changes.
            panel.material.SetColor("_EmissionColor", Color.HSVToRGB(Random.Range(0f, 1f), 1f, 1f));
        }
    }

    public void SetTextureToTramp()
    {
        foreach (MeshRenderer panel in GetComponentsInChildren<MeshRenderer>())
        {
            panel.material.SetTexture("_MainTex", GlobalInterface.danceFloorTrampTextureStatic);
        }
    }
}
