/*
 * Every frame, reads one slot of the parent MobTofight's tabEnum and sets this object's Image to
 * the matching icon from SpriteManager, so the icon follows later changes to that slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateIconMob : MonoBehaviour
{
    /// <summary>
    /// The inspector limits this to 0–5, so tabEnum needs at least six entries.
    /// </summary>
    [SerializeField, Range(0, 5)]
    private int  index;

	void Update ()
    {

        // The checks are mutually exclusive; e.g. tank selects sprite 3, and an unlisted type
        // leaves the sprite unchanged.
        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.volant)
        {
            

            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[0];
        }

        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.basic)
        {

            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[1];
        }

        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.basicUp)
        {

            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[2];
        }

        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.tank)
        {

            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[3];
        }

        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.rapide)
        {

            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[4];
        }

        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.boss)
        {

            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[5];
        }

        if (GetComponentInParent<MobTofight>().tabEnum[index] == MobTofight.typeofmob.none)
        {

            // The none type uses index 6, so SpriteMobIcon needs seven sprites.
            GetComponent<Image>().sprite = SpriteManager.Instance.SpriteMobIcon[6];
        }
    }
}
