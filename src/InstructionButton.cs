/*
 * Raises the static OnInstructionButton event whenever the ButtonPress message reaches this
 * object.
 */
using UnityEngine;

public class InstructionButton : MonoBehaviour
{
    public delegate void DefaultAction();

    public static event DefaultAction OnInstructionButton;

    private void ButtonPress()
    {
        if (OnInstructionButton != null) OnInstructionButton();
    }
}
