/*
 * Component with empty Start and Update methods; it has no behavior.
 */
using UnityEngine;

public class ConnectedOpenHide : MonoBehaviour {

	void Start () {
		
	}
	
	
	void Update () {
		
	}
}
