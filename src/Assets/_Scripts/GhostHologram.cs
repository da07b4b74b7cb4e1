/*
 * Switches the first child renderer's material to a serialized shader while keeping the texture it
 * had before, and reapplies that texture every frame.
 */
using UnityEngine;

public class GhostHologram : MonoBehaviour {

    [SerializeField]
    Shader ghostHologramShader;
    Material ghostHologramMaterial;
    Texture ghostHologramTexture;

	// Use this for initialization
	void Start ()
    {
        // Reading .material gives this renderer its own copy of the material.
        ghostHologramMaterial = GetComponentInChildren<Renderer>().material;
        ghostHologramTexture = ghostHologramMaterial.mainTexture;
        ghostHologramMaterial.shader = ghostHologramShader;   
	}
	
	// Update is called once per frame
	void Update () {
        ghostHologramMaterial.SetTexture("_MainTex", ghostHologramTexture);
	}
}
