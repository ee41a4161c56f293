/*
 * Component whose Start is empty, so it adds no behaviour at runtime.
 */
using UnityEngine;

public class BaseGroundManager : MonoBehaviour {


	public void Start () {
	
	}

}
