using UnityEngine;

/// <summary>
/// The character select carousel: the parent of the CharacterModels, which stand 5 apart along z
/// and are wrapped into a loop by their CharacterCircleClamp. A horizontal drag slides the
/// carousel along z; once released it eases until the nearest model stands at the front (world
/// z 0, where SetActiveCharacter puts the current character), and that model is selected. A tap
/// on the selected model asks to play it or to buy it.
/// </summary>
public class Characters : MonoBehaviour
{
	public delegate void TapAction ();
	public static event TapAction OnUnlockedCharacterTapped;
	public static event TapAction OnLockedCharacterTapped;

	private const float frontZ = 0f;

	/// <summary>
	/// Units of z moved by a drag across the whole screen width.
	/// </summary>
	[SerializeField]
	private float dragSpeed = 20f;

	/// <summary>
	/// Share of the remaining gap closed per second while coming to rest.
	/// </summary>
	[SerializeField]
	private float restSpeed = 10f;

	/// <summary>
	/// Camera the models are seen through; the main camera when none is set.
	/// </summary>
	[SerializeField]
	private Camera ModelCamera;

	private CharacterModel[] models;
	private CharacterModel selected;

	private bool isTouching;
	private float dragDistance;
	private Vector2 touchPosition;

	private float minZ;

	/// <summary>
	/// Distance from the first model to the last; the loop is this plus one gap long.
	/// </summary>
	public float MinZ { get { return minZ; } }

	void Awake ()
	{
		models = GetComponentsInChildren<CharacterModel>();
		for (int i = 0; i < models.Length; i++)
		{
			minZ = Mathf.Max(minZ, Mathf.Abs(models[i].transform.localPosition.z - models[0].transform.localPosition.z));
		}
	}

	void Start ()
	{
		if (ModelCamera == null)
			ModelCamera = Camera.main;

		// SetActiveCharacter has already brought the current character to the front.
		Select(FrontModel());
	}

	void Update ()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			if (touch.phase == TouchPhase.Began)
			{
				isTouching = true;
				dragDistance = 0f;
			}
			dragDistance += Mathf.Abs(touch.deltaPosition.x);
			touchPosition = touch.position;
			transform.position += Vector3.forward * (touch.deltaPosition.x / Screen.width * dragSpeed);

			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
				return;
		}

		// A touch that ends, or is gone, after moving less than 2% of the screen width is a tap.
		if (isTouching)
		{
			isTouching = false;
			if (dragDistance < Screen.width * 0.02f)
				Tap(touchPosition);
		}

		ComeToRest();
	}

	void ComeToRest ()
	{
		CharacterModel front = FrontModel();
		float offset = frontZ - front.transform.position.z;

		if (Mathf.Abs(offset) > 0.01f)
		{
			transform.position += Vector3.forward * offset * Mathf.Min(1f, Time.deltaTime * restSpeed);
			return;
		}

		transform.position += Vector3.forward * offset;
		if (front != selected)
			Select(front);
	}

	CharacterModel FrontModel ()
	{
		CharacterModel front = models[0];
		for (int i = 1; i < models.Length; i++)
		{
			if (Mathf.Abs(models[i].transform.position.z - frontZ) < Mathf.Abs(front.transform.position.z - frontZ))
				front = models[i];
		}
		return front;
	}

	void Select (CharacterModel model)
	{
		if (selected != null)
			selected.ScaleDown();
		selected = model;
		model.Select();
	}

	void Tap (Vector2 screenPosition)
	{
		RaycastHit hit;
		if (selected == null || ModelCamera == null || !Physics.Raycast(ModelCamera.ScreenPointToRay(screenPosition), out hit))
			return;
		if (hit.transform.GetComponentInParent<CharacterModel>() != selected)
			return;

		// A gift may have unlocked the model since it was selected: the listeners see it as it is now.
		selected.Select();

		if (selected.IsUnlocked)
		{
			if (OnUnlockedCharacterTapped != null)
				OnUnlockedCharacterTapped();
		}
		else if (OnLockedCharacterTapped != null)
		{
			OnLockedCharacterTapped();
		}
	}
}
