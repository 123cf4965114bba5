//#region libraries

using UnityEngine;

// To activate a table with food when our Player reached our destination.
public class FoodTable : CitizenDestination
{
    //#region members
    // Our food GameObject.
    [SerializeField]
    private GameObject Food;
    //#endregion members
    
    
    //#region methods
    // Called when it is active.
    protected override void OnEnable ()
    {
        // Allow base script to perform operation as well.
        base.OnEnable ();
        
        // Activate food.
        Food.SetActive (true);
    }

    // Called when our Player enters or exits.
    protected override void Animate ()
    {
        // Deactivate food.
        Food.SetActive (false);
    }
    //#endregion methods
}
