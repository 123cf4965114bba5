//#region libraries

using UnityEngine;

// Spawns a pooled delivery Citizen at our position.
public class SpawnDeliveryCitizen : MonoBehaviour
{
	//#region methods
    // Called when this GameObject gets enabled.
    private void OnEnable ()
    {
            // Get an inactive Citizen from our ObjectPools.
            GameObject citizen = ObjectPools.CurrentObjectPool.DeliveryCitizenPool.GetPooledObject ();
            
            // Check if we found an object.
            if (citizen != null)
            {
            
                // Move our Citizen to this position.
                citizen.transform.position = transform.position;
                // The delivery citizen spawns every time, with no random skip and no extra yaw.
                citizen.transform.rotation = transform.rotation;
                
                // Display our Citizen.
                citizen.SetActive (true);
            }
    }
	//#endregion methods
}
