/*
 * Drives the player's Animator on the same GameObject by setting movement, jump, landing, death,
 * trap-placement and dance parameters. Start caches the Animator and clears the Landing flag one
 * second after startup. Other code then calls the public setters on input or game events.
 */
using UnityEngine;

public class PlayerStandardAnim : MonoBehaviour
{
    Animator anim;

    // Use this for initialization
    void Start()
    {

        // Without an Animator, anim stays null, and PlacementTrap is the only setter that checks
        // for that.
        if (GetComponent<Animator>())
        {
            anim = GetComponent<Animator>();
        }
        else
        {
            Debug.LogError("Manque un composant animator au personnage !");
        }

        // Invoke finds EndLanding by its name string, so renaming that method stops this call from
        // running.
        Invoke("EndLanding", 1);

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Jump()
    {
        // A trigger is reset once a transition uses it, unlike the bool parameters, which stay set
        // until cleared.
        anim.SetTrigger("Jump");
    }

    public void Idle(bool value)
    {
        anim.SetBool("Idle", value);
    }

    public void StartLanding()
    {
        anim.SetBool("Landing", true);
    }

    public void EndLanding()
    {
        anim.SetBool("Landing", false);
    }

    public void MoveFront(bool value)
    {
        anim.SetBool("MoveFront", value);
    }

    public void MoveBack(bool value)
    {
        anim.SetBool("MoveBack", value);
    }

    public void MoveRight(bool value)
    {
        anim.SetBool("MoveRight", value);
    }

    public void MoveLeft(bool value)
    {
        anim.SetBool("MoveLeft", value);
    }

    public void Move(float horizontal, float vertical, bool value)
    {
        anim.SetBool("Move", value);
        // These two parameter names are lowercase, and must match the Animator Controller's names
        // exactly.
        anim.SetFloat("horizontal", horizontal);
        anim.SetFloat("vertical", vertical);
    }

    public void Death(bool value)
    {
        anim.SetBool("Death", value);
    }

    public void PlacementTrap(bool value)
    {
        if (anim != null)
        {
            anim.SetBool("PlacementTrap", value);
        }
    }

    public void Dance(bool value)
    {
        anim.SetBool("Dance", value);
    }
}
