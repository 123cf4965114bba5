/*
 * Instantiates the CharacterModel of the UserInterfaceCamera three parents up, parenting it here
 * at unit scale and on this object's layer.
 */
using UnityEngine;

public class SpawnCharacterModel : MonoBehaviour
{
	void Awake()
	{
		GameObject characterModel = Instantiate(transform.parent.parent.parent.GetComponent<UserInterfaceCamera>().CharacterModel, transform.position, transform.rotation);
		characterModel.transform.parent = transform;
		characterModel.transform.localScale = Vector3.one;
		characterModel.layer = transform.gameObject.layer;
	}
}
