/*
 * On each enable, passes the parent StreetBlock's Development to every BuildingLotSelector below
 * this object; Awake requires the parent to carry a StreetBlock.
 */
using UnityEngine;

public class StreetDevelopment : MonoBehaviour {

    StreetBlock parentStreetBlock;
    BuildingLotSelector[] buildingLots;

    private void Awake () {
        parentStreetBlock = transform.parent.GetComponent<StreetBlock> ();
        buildingLots = GetComponentsInChildren<BuildingLotSelector> ();
    }

    private void OnEnable () {
        for (int i = 0; i < buildingLots.Length; i ++) {
            buildingLots[i].SetDevelopment (parentStreetBlock.Development);
        }
    }
}
