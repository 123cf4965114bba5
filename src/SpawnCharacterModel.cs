using UnityEngine;

public class SpawnCharacterModel : MonoBehaviour
{
	void Awake()
	{
		GameObject CharacterModel = Instantiate(transform.parent.parent.parent.GetComponent<UserInterfaceCamera>().CharacterModel, transform.position, transform.rotation);
		CharacterModel.transform.parent = transform;
		CharacterModel.transform.localScale = Vector3.one;
		CharacterModel.layer = transform.gameObject.layer;
	}
}
