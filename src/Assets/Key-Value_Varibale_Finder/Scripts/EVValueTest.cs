using UnityEngine;

/// <summary>
/// A test script for the key value variable finder script.
/// This script is used to test just about all facets of the finder component.
/// </summary>
public class EVValueTest : MonoBehaviour {

  public GameObject someObject;
  public Transform someTransform;
  public bool someBool;
  public Vector3 someVector = new Vector3(0, 1, 2);
  public float someFloat = 1f;
  public int someInt = 1;
  public string someString = "Hello World!";
  public double someDouble = 1;
  /// <summary>
  /// Static, so shared by all instances and not serialized.
  /// </summary>
  public static float staticScale = 1f;


  // Update is called once per frame
  void Update() {
    someFloat = UnityEngine.Random.Range(0f, 1f);
    // Integer max is exclusive, so steps run -5 to 4 and drift downward.
    someInt += UnityEngine.Random.Range(-5, 5);
    transform.localScale = Vector3.one * staticScale;
  }
}
