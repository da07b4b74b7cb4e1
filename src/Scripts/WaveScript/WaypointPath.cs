using UnityEngine;

public class WaypointPath : MonoBehaviour {
	public int index; // un pti chiffre chill pour savoir dans quel list mettre le way point
}
