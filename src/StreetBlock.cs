/*
 * Exposes the parent StreetBlockGenerator's current Development to children; Awake requires the
 * parent to carry that component.
 */
using UnityEngine;

public class StreetBlock : MonoBehaviour {
    float development;

    public float Development {
        get {
            return parentStreetBlockGenerator.Development;
        }
    }

    StreetBlockGenerator parentStreetBlockGenerator;

    [SerializeField]
    GameObject StreetLeft;

    [SerializeField]
    GameObject StreetRight;

    public void Awake () {
        parentStreetBlockGenerator = transform.parent.GetComponent<StreetBlockGenerator> ();
    }
}
