/*
 * On Start, raises OnAssignShoppingMusic once with the serialized clip; only listeners subscribed
 * before Start receive it.
 */
using UnityEngine;

public class LoadShoppingMusic : MonoBehaviour
{
    public delegate void AssignMusicAction(AudioClip music);
    public static event AssignMusicAction OnAssignShoppingMusic;

	[SerializeField] AudioClip ShoppingMusic;

    void Start()
    {
        if (OnAssignShoppingMusic != null) 
        {
            OnAssignShoppingMusic(ShoppingMusic);
        }
	}
}
