/*
 * Lets player one put a trap type into the first free slot of row 0 of GameManager.TrapsPlayers.
 * IndexTrapsPlayers[0] holds the lowest slot still TRAP.NONE, or 4 when the row is full. It is
 * recomputed after each pick and every frame, so slots cleared elsewhere are reused, and a type
 * already in the row is not added twice.
 */
using UnityEngine;

public class ChooseTrap : MonoBehaviour {

	[SerializeField]
	private TRAP typeTrap;
	
	public void TrapChoose()
	{
		if( GameManager.Instance.IndexTrapsPlayers[0] < 4 && !InTabTrap(typeTrap) ){
			GameManager.Instance.TrapsPlayers[0,GameManager.Instance.IndexTrapsPlayers[0]]= typeTrap;
		}
		ReplaceIndex();
	}
	public bool InTabTrap(TRAP typeTrap)
	{
		for(int i=0;i<4;i++){
			if(GameManager.Instance.TrapsPlayers[0,i]== typeTrap){
				return true;
			}
		}
		return false;
	}

	public void ReplaceIndex()
	{
		bool placeFound=false;
		for(int i=0;i<4;i++){
			if(GameManager.Instance.TrapsPlayers[0,i]== TRAP.NONE && !placeFound ){
				GameManager.Instance.IndexTrapsPlayers[0]=i;
				placeFound=true;
			}
		}
		if(!placeFound){
			GameManager.Instance.IndexTrapsPlayers[0]=4;
		}
	}

	void Update(){
		ReplaceIndex();
	}

	public TRAP getTrap()
	{
		return typeTrap;
	}
}
