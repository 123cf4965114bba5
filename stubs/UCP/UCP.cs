// Stand-in for UCP, the publisher's overlay: Hide takes it off the screen (logged; nothing is drawn).
using UnityEngine;

public static class UCP
{
	public static void Hide()
	{
		Debug.Log("UCP: hidden");
	}
}
