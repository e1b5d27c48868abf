using UnityEngine;

public class Pins : MonoBehaviour {
    public bool hasFallen;
    public float standingRequirement = 3f;

	// Use this for initialization
	private void Awake () {
        // Change center of mass to help with rolling over
        Rigidbody body = this.GetComponent<Rigidbody>();
        // Lowers the centre of mass by 4 units; x and z are set to 0.
        Vector3 center = new Vector3(0, (body.centerOfMass.y - 4.0f), 0);
        body.centerOfMass = center;
    }

	// Check whether the pin is still upright
	public bool IsStanding () {
        // These are quaternion components, not angles. With the default requirement of 3, the
        // limit on each is 0.005 × 3 = 0.015.
        float tiltInX = Mathf.Abs(transform.rotation.x);
        float tiltInZ = Mathf.Abs(transform.rotation.z);
        const double tiltInXMax = .005;
        const double tiltInZMax = .005;

        if (tiltInX < tiltInXMax * standingRequirement && tiltInZ < tiltInZMax * standingRequirement)
        {
            return true;
        }
        return false;
    }
}
