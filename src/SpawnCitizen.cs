//#region libraries

using UnityEngine;

// Spawns a pooled walking Citizen at our position.
public class SpawnCitizen : MonoBehaviour
{
	//#region methods
    // Called when this GameObject gets enabled.
    private void OnEnable ()
    {
        // Spawn only 2 out of the 3 times.
        if (Random.Range (0, 3) < 2)
        {
            // Get an inactive Citizen from our ObjectPools.
            GameObject citizen = ObjectPools.CurrentObjectPool.WalkingCitizenPool.GetPooledObject ();
            
            // Check if we found an object.
            if (citizen != null)
            {
            
                // Move our Citizen to this position.
                citizen.transform.position = transform.position;
                // Starts from the spawner's rotation and then adds a random yaw on top.
                citizen.transform.rotation = transform.rotation;
                
                // Apply a random rotation to our Citizen.
                citizen.transform.Rotate (0.0f, Random.Range (0.0f, 360.0f), 0.0f);
                
                // Display our Citizen.
                citizen.SetActive (true);
            }
        }
    }
	//#endregion methods
}
