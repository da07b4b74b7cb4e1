using UnityEngine;

/// <summary>
/// Nexus à défendre (objet tagué "Nexus") : chaque ennemi qui entre dans son trigger lui coûte de la vie et quitte le jeu ; à 0, défaite.
/// </summary>
public class Nexus : MonoBehaviour
{
    #region VARIABLES

    [SerializeField]
    private int lifeNexusMax = 100;

    [Tooltip("Vie perdue par le nexus pour chaque ennemi qui l'atteint")]
    [SerializeField]
    private int damageByEnemy = 1;

    private int lifeNexus;
    private bool isDefeat;

    #endregion

    #region PROPERTIES

    public int Life_Nexus
    {
        get
        {
            return lifeNexus;
        }

        set
        {
            lifeNexus = value;
            if (lifeNexus <= 0 && !isDefeat)
            {
                isDefeat = true;
                SceneController.Instance.Defeat();
            }
        }
    }

    public int LifeNexusMax
    {
        get
        {
            return lifeNexusMax;
        }
    }

    #endregion

    #region FUNCTIONS

    private void Awake()
    {
        lifeNexus = lifeNexusMax;
    }

    private void Start()
    {
        GameManager.Instance.SetNexusRef(gameObject);
    }

    // Un ennemi atteint le nexus
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemys"))
        {
            EntityBasicStats enemy = other.GetComponentInParent<EntityBasicStats>();
            if (enemy != null && !enemy.IsDead)
            {
                Life_Nexus = Mathf.Max(lifeNexus - damageByEnemy, 0);
                Destroy(enemy.gameObject);
            }
        }
    }

    #endregion
}
