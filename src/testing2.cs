using UnityEngine;

/// <summary>
/// Calls printThis through the static instance and through the field, and logs both.
/// </summary>
public class testing2 : MonoBehaviour
{
    testing_gameCnotroller ref_testing_gameCnotroller = new testing_gameCnotroller();
	// Use this for initialization
	void Start () {
		// Start runs after every Awake, so instance is set if a testing_gameCnotroller exists in
		// the scene.
		testing_gameCnotroller.instance.printThis("Call by instance");
        ref_testing_gameCnotroller.printThis("call by new instance");
        testing_gameCnotroller.instance.printThis("Call by instance again");
        ref_testing_gameCnotroller.printThis("call by new instance agian");

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
