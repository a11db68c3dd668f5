using UnityEngine;


public class PlayerPositionSwitcher : MonoBehaviour {

	//that will switch the player to different place on load of game
	public Transform[] randomPoints;

	void Awake(){
		// The maximum for an int range is exclusive, so this picks 0 to Length-1. At least one
		// point is required.
		int rand = Random.Range(0,randomPoints.Length);
		this.transform.position = randomPoints[rand].position;
		this.transform.localEulerAngles = randomPoints[rand].localEulerAngles;
	}
}
