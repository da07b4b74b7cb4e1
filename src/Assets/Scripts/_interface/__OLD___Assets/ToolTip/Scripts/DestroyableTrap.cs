/*
 * Gives a trap hit points and shows its damaged state. Update polls Life every frame: at zero or
 * below it spawns a pooled explosion and destroys the trap's parent object. Otherwise the
 * feedbackRepairOn flag works as a latch, so FeedbackRepair runs once when life falls below
 * lifeMax and RestoreMaterial runs once when it reaches lifeMax again. Only barricades, identified
 * through TrapManager, get their "Socle" and "Holo" materials swapped, while the damaged FX object
 * is toggled for every trap type.
 */
using System;
using UnityEngine;

public class DestroyableTrap : MonoBehaviour
{
    [SerializeField]
    private int lifeMax;

    /// <summary>
    /// The inspector limits this to 0–200, but the Life setter stores any value without clamping it
    /// against lifeMax.
    /// </summary>
    [SerializeField]
    [Range(0, 200)]
    private int life;

    /// <summary>
    /// True while the damaged look is applied; Update reads it so the material swap isn't redone
    /// every frame.
    /// </summary>
    private bool feedbackRepairOn;

    [SerializeField]
    [Header("MATERIAL FOR BARRICADE")]
    private Material matFullLife;
    [SerializeField]
    private Material matRepair;
    [SerializeField]
    private Material matHoloFullLife;
    [SerializeField]
    private Material matHoloRepair;

    [SerializeField]
    [Header("FX'S")]
    private GameObject FX_Piege_Abime;

    #region PROPERTIES

    public int Life
    {
        get
        {
            return life;
        }

        set
        {
            life = value;
        }
    }

    public int LifeMax
    {
        get
        {
            return lifeMax;
        }

        set
        {
            lifeMax = value;
        }
    }
    public bool FeedbackRepairOn
    {
        get
        {
            return feedbackRepairOn;
        }

        set
        {
            feedbackRepairOn = value;
        }
    }
    public Material MatFullLife
    {
        get
        {
            return matFullLife;
        }

        set
        {
            matFullLife = value;
        }
    }
    public Material MatHoloFullLife
    {
        get
        {
            return matHoloFullLife;
        }

        set
        {
            matHoloFullLife = value;
        }
    }
    public Material MatRepair
    {
        get
        {
            return matRepair;
        }

        set
        {
            matRepair = value;
        }
    }
    public Material MatHoloRepair
    {
        get
        {
            return matHoloRepair;
        }

        set
        {
            matHoloRepair = value;
        }
    }
    #endregion

    private void Start()
    {
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so the repair checks below still run on
    /// the frame the trap dies.
    /// </summary>
    private void Update()
    {
        if (Life <= 0)
        {
            // The explosion goes back to the pool after 1.5 s and sits one unit above the trap.
            GameObject explosion = PoolManager.Instance.GetObjectFromPool("ExplosionTrapParticles");
            explosion.GetComponent<ParticleSystem>().Clear();
            explosion.GetComponent<ParticleSystem>().Play();
            explosion.GetComponent<PoolData>().GoBackToPool(1.5f);
            explosion.transform.position = transform.position + Vector3.up;

            Destroy(transform.parent.gameObject);
        }

        // A trap with life 40 and lifeMax 100 enters the damaged look once; it leaves it only when
        // life is at least 100 again.
        if (life < lifeMax && !feedbackRepairOn)
        {
            FeedbackRepair();
        }
        else if (feedbackRepairOn && life >= lifeMax)
        {
            RestoreMaterial();
        }
    }

    /// <summary>
    /// The flag is set before the type check, so non-barricade traps also latch and only get the FX
    /// toggled.
    /// </summary>
    private void FeedbackRepair()
    {
        feedbackRepairOn = true;

        if (TrapManager.Instance.TypeTrap(transform.parent.gameObject) == TRAP.BARRICADE)
        {
            MeshRenderer[] meshSocle = transform.FindChild("Socle").GetComponentsInChildren<MeshRenderer>();
            MeshRenderer[] meshHolo = transform.FindChild("Holo").GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshSocle.Length; ++i)
            {
                meshSocle[i].material = MatRepair;
            }
            for (int i = 0; i < meshHolo.Length; ++i)
            {
                meshHolo[i].material = MatHoloRepair;
            }
        }

        FX_Piege_Abime.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each renderer gets a fresh Material copied from the full-life asset, so the shared assets
    /// are not edited. The shader then comes from the player's HighlightingTrap, "color" is set to
    /// 1.5 on every channel, and _MainTex is reassigned from the new material's own main texture.
    /// </summary>
    private void RestoreMaterial()
    {
        feedbackRepairOn = false;

        if (TrapManager.Instance.TypeTrap(transform.parent.gameObject) == TRAP.BARRICADE)
        {
            MeshRenderer[] meshSocle = transform.FindChild("Socle").GetComponentsInChildren<MeshRenderer>();
            MeshRenderer[] meshHolo = transform.FindChild("Holo").GetComponentsInChildren<MeshRenderer>();

            for (int i = 0; i < meshSocle.Length; ++i)
            {
                meshSocle[i].material = new Material(MatFullLife);
                meshSocle[i].material.shader = GameObject.FindGameObjectWithTag("Player").GetComponent<HighlightingTrap>().HighlightColored;
                meshSocle[i].material.SetColor("color", new Color(1.5f, 1.5f, 1.5f, 1.5f));
                meshSocle[i].material.SetTexture("_MainTex", meshSocle[i].material.mainTexture);
            }

            for (int i = 0; i < meshHolo.Length; ++i)
            {
                meshHolo[i].material = new Material(MatHoloFullLife);
                meshHolo[i].material.shader = GameObject.FindGameObjectWithTag("Player").GetComponent<HighlightingTrap>().HighlightColored;
                meshHolo[i].material.SetColor("color", new Color(1.5f, 1.5f, 1.5f, 1.5f));
                meshHolo[i].material.SetTexture("_MainTex", meshHolo[i].material.mainTexture);
            }
        }

        FX_Piege_Abime.gameObject.SetActive(false);
    }
}
