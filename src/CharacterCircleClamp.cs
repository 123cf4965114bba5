/*
 * Keeps this child's world z inside a band that ends at 12.5 and is MinZ + 5 wide, by shifting it
 * a full band width when it passes either end, so that scrolled characters wrap around like a
 * loop.
 */
using UnityEngine;

public class CharacterCircleClamp : MonoBehaviour
{
	private Vector3 position;
	private float movementDistance;

	void Start ()
	{
		Characters parentCharacters = transform.parent.GetComponent<Characters>();
		movementDistance = parentCharacters.MinZ + 5.0f;
		position = transform.position;
	}

	void Update ()
	{
		position = transform.position;
		if (position.z > 12.5f)
		{
			position.z -= movementDistance;
		}
		if (position.z < 12.5f - movementDistance)
		{
			position.z += movementDistance;
		}
		transform.position = position;
	}
}
