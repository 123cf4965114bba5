// Stand-in for Unity's UI namespace (UnityEngine.UI): the scripts import it and call nothing in it.
namespace UnityEngine.UI
{
	public class Graphic : Behaviour { }
}
