/*
 * Restores the saved character on load. It marks the default character unlocked, finds the child
 * CharacterModel whose Name equals the saved name, sets this object's z to the negative of that
 * child's z, and raises OnCurrentCharacterAction for it.
 */
using UnityEngine;
using Prime31;

public class SetActiveCharacter : MonoBehaviour
{
    public delegate void CurrentCharacterAction(CharacterModel firstCharacter);
    public static event CurrentCharacterAction OnCurrentCharacterAction;

    CharacterModel[] Characters;

    void Awake()
    {
		P31Prefs.SetInt("Delivery Dude Unlocked", 1);
        string currentCharacter = P31Prefs.GetString("CurrentCharacter", "Delivery Dude");

        Characters = GetComponentsInChildren<CharacterModel>();
        for (int i = 0; i < Characters.Length; i++)
        {
            // A name that matches several children moves this object and raises the event once per
            // match.
            if (currentCharacter == Characters[i].Name)
            {
				this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -Characters[i].transform.position.z);

                if (OnCurrentCharacterAction != null)
                {
                    OnCurrentCharacterAction(Characters[i]);
                }
            }
        }
    }
}
