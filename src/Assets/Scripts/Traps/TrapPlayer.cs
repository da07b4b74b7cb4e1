/*
 * Stores a PlayerConfig for a trap. Turret reads Config.Player from it to credit trap damage.
 */
using UnityEngine;

public class TrapPlayer : MonoBehaviour
{
    private PlayerConfig                    config;

    public PlayerConfig Config
    {
        get 
        { 
            return config; 
        }
        set 
        { 
            config = value; 
        }
    }


}
