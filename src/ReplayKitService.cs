/*
 * Declares an empty MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using Prime31;
using I2.Loc;

public class ReplayKitService : MonoBehaviour
{
}
