/*
 * Player two's trap picker: writes typeTrap into the lowest TRAP.NONE slot of row 1, tracked by
 * IndexTrapsPlayers[1], which reads 4 once all four slots are taken. A type already in the row is
 * ignored, and the index is rescanned every frame.
 */
using UnityEngine;

public class ChooseTrap2 : MonoBehaviour {

	[SerializeField]
	private TRAP typeTrap;
	
	public void TrapChoose()
	{
		if( GameManager.Instance.IndexTrapsPlayers[1] < 4 && !InTabTrap(typeTrap) ){
			GameManager.Instance.TrapsPlayers[1,GameManager.Instance.IndexTrapsPlayers[1]]= typeTrap;
		}
		ReplaceIndex();
	}
	private bool InTabTrap(TRAP typeTrap)
	{
		for(int i=0;i<4;i++){
			if(GameManager.Instance.TrapsPlayers[1,i]== typeTrap){
				return true;
			}
		}
		return false;
	}

	void ReplaceIndex()
	{
		bool placeFound=false;
		for(int i=0;i<4;i++){
			if(GameManager.Instance.TrapsPlayers[1,i]== TRAP.NONE && !placeFound ){
				GameManager.Instance.IndexTrapsPlayers[1]=i;
				placeFound=true;
			}
		}
		if(!placeFound){
			GameManager.Instance.IndexTrapsPlayers[1]=4;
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
