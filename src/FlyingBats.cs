/*
 * Keeps the object at least 20 units ahead of the player on z, holding x and y at their starting
 * values.
 */
using UnityEngine;

public class FlyingBats : MonoBehaviour 
{
  private const float minimumDistance = 20;
  private Transform player;
  private float distance;
  private Vector3 position;

  // Use this for initialization
  void Start () 
  {
    player = GameObject.FindGameObjectWithTag("Player").transform;
    position = transform.position;
  }

  // Update is called once per frame
  void Update () 
  {
    distance = position.z - player.position.z;

    if (distance < minimumDistance)
    {
      // The cached z only ever moves forward.
      position.z = player.position.z + minimumDistance;
    }
    
    transform.position = position;
  }
}
