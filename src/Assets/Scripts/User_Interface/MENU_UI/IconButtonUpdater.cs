/*
 * Each frame copies one trap slot from GameManager.TrapsPlayers into typeTrap and shows the
 * matching menu sprite, so the icon follows changes made by the trap buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconButtonUpdater : MonoBehaviour {

	[SerializeField]
	[Range(1,4)]
	private int index ;
	private TRAP typeTrap;
	[SerializeField]
	private Player player;
	[SerializeField]
	private Image icon;
	
	public TRAP TypeTrap{
		get{return typeTrap;}
		set{typeTrap=value;}
	}
	void Start()
    {
		typeTrap=TRAP.NONE;
	}
	void Update(){
		// The player enum cast to int is the row, and the 1-based index gives the column, so index
		// 4 reads slot 3.
		typeTrap = GameManager.Instance.TrapsPlayers[(int)player, (index-1)];
		UpdateIcon();
	}
	void UpdateIcon(){
		// Uses SpriteTrapsMenu entries 0 to 7, with 7 for an empty slot; any other TRAP value
		// leaves the sprite unchanged.
		switch(typeTrap){
			case TRAP.BARRICADE:
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[0];
			break;
			case TRAP.TURRET:
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[1];
			break;
			case TRAP.ACID:
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[2];
			break;
			case TRAP.WALLDAMAGE:
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[3];
			break;
			case TRAP.ELECTRICK:
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[4];
			break;
			case TRAP.WALL_TURRET :
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[5];
			break;
			case TRAP.FLAME :
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[6];
			break;
			case TRAP.NONE:
			icon.sprite=SpriteManager.Instance.SpriteTrapsMenu[7];
			break;
		}
	}
}
