using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SetNameOfTextInEditor : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Runs in edit mode too, renaming the parent after this Text's contents.
        gameObject.transform.parent.name = gameObject.GetComponent<Text>().text;
    }
}
