using UnityEngine;

// Player owning a trap roulette
public class EnumRoulette : MonoBehaviour
{
    public Player player;
}
