// Stand-in for Unity Standard Assets' Grayscale image effect (UnityStandardAssets.ImageEffects):
// a component switched on and off through Behaviour.enabled; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Grayscale : MonoBehaviour
	{
	}
}
