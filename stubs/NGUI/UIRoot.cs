// Stand-in for the NGUI UI toolkit (2.x): the root of the UI, which gives it a fixed height in virtual pixels.
using UnityEngine;

/// <summary>
/// The UI is activeHeight virtual pixels high on any screen. The root scales itself by 2 / activeHeight, so under a
/// UI camera of orthographic size 1 one UI unit is one virtual pixel.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	void Update()
	{
		float s = 2f / activeHeight;
		transform.localScale = new Vector3(s, s, s);
	}
}
