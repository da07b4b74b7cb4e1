using UnityEngine;

/// <summary>
/// Porte des ennemis : ouverte (retirée) au début d'une vague, refermée à la fin (WaveManager garde sa référence).
/// </summary>
public class GestionPortes : MonoBehaviour
{
    public void Ouverture()
    {
        gameObject.SetActive(false);
    }

    public void Fermeture()
    {
        gameObject.SetActive(true);
    }
}
