/*
 * Spins the object about its local z axis at 180 degrees per second, independent of frame rate.
 */
using UnityEngine;

public class CoinRotator : MonoBehaviour {

	void Update () {
        transform.Rotate(new Vector3(0, 0, 90) * 2 * Time.deltaTime);
    }
}
