/*
 * Switches a mesh between an unchosen material (index 0) and a chosen material (index 1); the
 * array needs at least two entries.
 */
using UnityEngine;

public class PickupRender : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public Material[] materials;

    public void SetChosen()
    {
        meshRenderer.material = materials[1];
    }

    public void SetUnchosen()
    {
        meshRenderer.material = materials[0];
    }
}
