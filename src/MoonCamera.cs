using UnityEngine;

public class MoonCamera : MonoBehaviour {

        public float rad = 6f;
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
                var v2 = (Vector3)(Rotator.AngleVector * rad);
                v2.z = -10;
		transform.position = v2;
	}
}
