/*
 * Component that switches its own GameObject off as soon as it starts.
 */
using UnityEngine;

public class ControlUIForIphoneX : MonoBehaviour
{
	#region Variables

	#endregion

	#region Mono Behaviors
	void Start()
	{
		gameObject.SetActive(false);
	}
	#endregion

	#region Implements

	#endregion
}
