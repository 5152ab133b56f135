/*
 * Test component that, on start, loads a fixed VAST tag and logs whether loading succeeded and the
 * root document's version.
 */
using UnityEngine;
using SyreRia;

public class VastTest : MonoBehaviour {
    void Start () {
		string url = "http://adserver.example/v/1.0/av?auid=000000";

		VastLoader loader = new VastLoader (url);
		loader.Load (delegate (bool success, Vast vast) {
			Debug.Log ("Vast load complete: Success: " + success);

			if (success) {
				Debug.Log ("Data: " + vast.Version);
			}
		});
	}
}
