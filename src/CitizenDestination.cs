using UnityEngine;

/// <summary>
/// Base class for citizens that react when the player delivers near them. Each instance despawns
/// once the camera is 20 units past it in z.
/// </summary>
public class CitizenDestination : MonoBehaviour
{
    //#region constants
    // Our constant distance a Citizen-Destination should remain in our camera's view.
    const float screenDistance = 20.0f;
    //#endregion constants
    
    
    //#region members
    // True if we have emit our love heart, false otherwise.
    protected bool hasEmitHeart;
    //#endregion members
    
    
    //#region methods
    // Called when it is active.
    protected virtual void OnEnable ()
    {
        // We haven't emit a love heart yet.
        hasEmitHeart = false;
        
        // Subscribe to our delegate.
        Player.OnDeliveredGood += EmitHeart;
    }

    // Called right before it is disabled.
    protected virtual void OnDisable ()
    {
        // Unsubscribe to our delegate.
        Player.OnDeliveredGood -= EmitHeart;
        
        // Stop all coroutines.
        StopAllCoroutines ();
    }
    
    // Call this method to have our Citizen emit a love heart.
    protected virtual void EmitHeart (Vector3 destinationPosition)
    {
        // Check if our Player is near to our Citizen-Destination, else ignore.
        if ((transform.position - destinationPosition).sqrMagnitude < 3.0f)
        {
            // Animate our Citizen to move when emitting heart.
            Animate ();
            
            // Check if we have not emit a love heart yet.
            if (hasEmitHeart == false)
            {
                // Check our object pooled Heart.
                GameObject heart = ObjectPools.CurrentObjectPool.HeartPool.GetPooledObject ();
                
                // Check if found object.
                if (heart != null)
                {
                    // Match our Citizen's position and rotation to our particle emitter.
                    heart.transform.position = transform.position + transform.up;
                    // The rotation is fixed and does not follow the citizen's facing.
                    heart.transform.rotation = Quaternion.Euler (0.0f, 90.0f, 0.0f);
                    
                    // Show our particle emitter.
                    heart.SetActive (true);
                }
            
                // We'll make sure it is only performed once.
                hasEmitHeart = true;
            }
        }
    }

    // Call this method to perform Citizen movement animation.
    protected virtual void Animate ()
    {
        // Do nothing.
    }

    // Update is called once per frame.
    private void Update ()
    {
        // Get our camera Main position.
        Vector3 cameraPosition = Camera.main.transform.position;
        
        // Check if our Player had pass the Citizen, despawn our Citizen.
        if (cameraPosition.z > (transform.position.z + screenDistance))
        {
            // Deactivate ourselves.
            gameObject.SetActive (false);
        }
    }
    //#endregion methods
}
