using UnityEngine;

/// <summary>
/// A test script for the key value variable finder script.
/// This script is used to test simple float variable updates.
/// </summary>
public class EVMovementTest : MonoBehaviour {

  [SerializeField]
  private Vector3 vectorRotation;
  public float rotX;
  public float rotY;
  public float rotW;
  public float rotZ;

  // Update is called once per frame
  void Update() {
    // Degrees per frame, not per second, so speed follows frame rate.
    transform.Rotate(vectorRotation);
    // Quaternion components in -1..1, not angles.
    rotX = transform.rotation.x;
    rotY = transform.rotation.y;
    rotW = transform.rotation.w;
    rotZ = transform.rotation.z;
  }


}
