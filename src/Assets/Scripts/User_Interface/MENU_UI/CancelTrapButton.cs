/*
 * Clears one slot of the shared GameManager.TrapsPlayers grid. numPlayer picks the row (1 gives
 * row 0, 2 gives row 1) and PosTab picks the column.
 */
using UnityEngine;

public class CancelTrapButton : MonoBehaviour {

	[SerializeField] [Range(0,3)]
	private int PosTab;
	
	[Range(1,2)]
	[SerializeField]
	private int numPlayer=1;

	public void ClickOn()
	{
		if (numPlayer == 1 && GameManager.Instance.TrapsPlayers[0,PosTab] != TRAP.NONE)
		{
			GameManager.Instance.TrapsPlayers[0,PosTab]=TRAP.NONE;
		}
		else if (numPlayer == 2 && GameManager.Instance.TrapsPlayers[1,PosTab] != TRAP.NONE)
		{
			GameManager.Instance.TrapsPlayers[1,PosTab]=TRAP.NONE;
		}
	}
}
