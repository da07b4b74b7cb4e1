/*
 * Tints the models of traps this player aims at or is placing by swapping their renderers' shader,
 * then puts saved materials back when that state ends. Each frame Update reads the targeted trap
 * and the placement object from the PlayerController on the same GameObject. While nothing is
 * highlighted it picks one of them, copies every renderer's material into defaultMaterial and
 * applies the tint. Once highlighted it only watches for the target or placement state to change,
 * then restores materials and clears the flags so the next frame can highlight again.
 */
using System;
using UnityEngine;

public class HighlightingTrap : MonoBehaviour
{
    [SerializeField]
    private Shader highlightColored;

    private PlayerController pc;
    /// <summary>
    /// Renderers currently tinted; entry i pairs with defaultMaterial[i], the material copy taken
    /// before tinting.
    /// </summary>
    private Renderer[] r;
    private Material[] repairedMaterialsBarricade = new Material[2];
    private Material[] damagedMaterialsBarricade = new Material[2];
    private Material[] defaultMaterial;
    private Renderer[] tempSocleRenderersBarricade;
    private Renderer[] tempHoloRenderersBarricade;
    private GameObject trapTargeted;
    private GameObject trapPlaced;

    /// <summary>
    /// While true, Update only checks whether to undo the tint, so materials are copied once per
    /// highlight rather than every frame.
    /// </summary>
    private bool isHighlighted;
    private bool isInPlacement;
    private bool isTargeted;
    /// <summary>
    /// Placement validity (CanPlaceTrap and HasEnoughGold) when the tint was chosen; a later
    /// mismatch undoes the tint so the next frame repaints green or red.
    /// </summary>
    private bool currentCanPlaceTrap;

    public Shader HighlightColored
    {
        set
        {
            highlightColored = value;
        }

        get
        {
            return highlightColored;
        }
    }

    void Start()
    {
        pc = GetComponent<PlayerController>();
    }

    void Update()
    {
        if (!isHighlighted)
        {
            trapTargeted = pc.GetTrap();
            trapPlaced = pc.Trap_modePlacement;

            // Only traps owned by this player are highlighted, and not while placement mode is on;
            // ownership compares TrapPlayer.Config.Player with this object's PlayerConfig.Player.
            if (trapTargeted != null && !pc.GetModePlacementTrap && trapTargeted.GetComponentInChildren<TrapPlayer>().Config.Player == gameObject.GetComponent<PlayerConfig>().Player)
            {
				// Wall turrets only take MeshRenderers under Model; other traps take every
				// Renderer type.
				if (TrapManager.Instance.TypeTrap (trapTargeted) == TRAP.WALL_TURRET) {
					r = trapTargeted.transform.FindChild ("Model").GetComponentsInChildren<MeshRenderer> ();
				} else {
					r = trapTargeted.transform.FindChild("Model").GetComponentsInChildren<Renderer>();
				}
                defaultMaterial = new Material[r.Length];

                // Applique le set de matériaux highlight dans l'odre 0,1,2, etc...
                for (int i = 0; i < r.Length; i++)
                {
                    // The copy is taken before the shader change because r[i].material is edited
                    // in place below, and this copy is what gets restored.
                    defaultMaterial[i] = new Material(r[i].material);
                    r[i].material.shader = HighlightColored;
                    r[i].material.SetColor("color", new Color(1.5f, 1.5f, 1.5f, 1.5f));
                    r[i].material.SetTexture("_MainTex", r[i].material.mainTexture);
                }

                isHighlighted = true;
                isTargeted = true;
            }
            else if (trapPlaced != null && trapPlaced.tag != "Player")
            {
                // Placement preview; an object tagged Player in the placement slot is skipped. The
                // tint is green when the trap can be placed and gold suffices, red otherwise.
                r = trapPlaced.transform.FindChild("Model").GetComponentsInChildren<Renderer>();
                defaultMaterial = new Material[r.Length];

                isHighlighted = true;
                isInPlacement = true;
                currentCanPlaceTrap = pc.CanPlaceTrap && pc.HasEnoughGold;

                if (currentCanPlaceTrap)
                {
                    for (int i = 0; i < r.Length; i++)
                    {
                        defaultMaterial[i] = new Material(r[i].material);
                        r[i].material.shader = HighlightColored;
                        r[i].material.SetColor("color", Color.green);
                        r[i].material.SetTexture("_MainTex", r[i].material.mainTexture);
                    }
                }
                else if (!currentCanPlaceTrap)
                {
                    for (int i = 0; i < r.Length; i++)
                    {
                        defaultMaterial[i] = new Material(r[i].material);
                        r[i].material.shader = HighlightColored;
                        r[i].material.SetColor("color", Color.red);
                        r[i].material.SetTexture("_MainTex", r[i].material.mainTexture);
                    }
                }

            }

        }
        else
        {
            if (isHighlighted && isTargeted && (pc.GetTrap() == null || pc.GetTrap() != trapTargeted))
            {
                if (trapTargeted != null && (trapTargeted.tag == "Barricade"))
                {
                    // Barricades get life-based materials instead of the saved copies, applied
                    // separately to the Socle and Holo children. Example: Life 40 with LifeMax 100
                    // gives the repair materials, while Life 100 gives the full-life ones. Because
                    // the flags are cleared here, the generic restore below is skipped for
                    // barricades.
                    repairedMaterialsBarricade[0] = new Material(trapTargeted.GetComponentInChildren<DestroyableTrap>().MatFullLife);
                    repairedMaterialsBarricade[1] = new Material(trapTargeted.GetComponentInChildren<DestroyableTrap>().MatHoloFullLife);

                    damagedMaterialsBarricade[0] = new Material(trapTargeted.GetComponentInChildren<DestroyableTrap>().MatRepair);
                    damagedMaterialsBarricade[1] = new Material(trapTargeted.GetComponentInChildren<DestroyableTrap>().MatHoloRepair);

                    foreach (Renderer renderer in trapTargeted.transform.FindChild("Model").FindChild("Socle").GetComponentsInChildren<Renderer>())
                    {
                        if (trapTargeted.GetComponentInChildren<DestroyableTrap>().Life >= trapTargeted.GetComponentInChildren<DestroyableTrap>().LifeMax)
                        {
                            renderer.material = new Material(repairedMaterialsBarricade[0]);
                        }
                        else
                        {
                            renderer.material = new Material(damagedMaterialsBarricade[0]);
                        }
                    }

                    foreach (Renderer renderer in trapTargeted.transform.FindChild("Model").FindChild("Holo").GetComponentsInChildren<Renderer>())
                    {
                        if (trapTargeted.GetComponentInChildren<DestroyableTrap>().Life >= trapTargeted.GetComponentInChildren<DestroyableTrap>().LifeMax)
                        {
                            renderer.material = new Material(repairedMaterialsBarricade[1]);
                        }
                        else
                        {
                            renderer.material = new Material(damagedMaterialsBarricade[1]);
                        }
                    }
					Array.Clear (r, 0, r.Length);
					Array.Clear (defaultMaterial, 0, defaultMaterial.Length);

                    isHighlighted = false;
                    isTargeted = false;
                    isInPlacement = false;
                }

            }

            // The tint is undone when the target is lost, or during placement when the slot holds
            // the player, holds another object, or validity flipped. Example: gold drops below
            // cost under a green preview, so the stored true differs from the new false, materials
            // are restored and the next frame tints red.
            if ((isHighlighted && isTargeted && (pc.GetTrap() == null || pc.GetTrap() != trapTargeted)) || 
                (isHighlighted && isInPlacement && (pc.Trap_modePlacement.tag == "Player" || 
                    pc.Trap_modePlacement != trapPlaced || currentCanPlaceTrap != (pc.CanPlaceTrap && pc.HasEnoughGold))))
            {
                for (int i = 0; i < r.Length; i++)
                {
                    // Renderers destroyed since tinting compare equal to null in Unity and are
                    // skipped.
                    if (r[i] != null)
                    {
                        r[i].material = new Material(defaultMaterial[i]);
                    }
                }

				// Array.Clear nulls the entries but keeps the array lengths.
				Array.Clear (r, 0, r.Length);
				Array.Clear (defaultMaterial, 0, defaultMaterial.Length);

                isHighlighted = false;
                isTargeted = false;
                isInPlacement = false;
            }


        }
    }
}
