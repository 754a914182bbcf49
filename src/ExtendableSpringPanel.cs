using UnityEngine;

/// <summary>
/// Springs a clipped panel toward a target position along the axes of a mask (the other axes stay
/// put), keeping its clip area in place on screen, then calls onFinished.
/// </summary>
public class ExtendableSpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;
	public Vector3 axisMask;
	public System.Action onFinished;

	/// <summary>
	/// Starts the spring on go, the panel's GameObject, or gives the running one a new target.
	/// </summary>
	public static ExtendableSpringPanel Begin(GameObject go, Vector3 pos, float strength, Vector3 axisMask)
	{
		ExtendableSpringPanel sp = go.GetComponent<ExtendableSpringPanel>();
		if (sp == null)
			sp = go.AddComponent<ExtendableSpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.axisMask = axisMask;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 goal = before + Vector3.Scale(target - before, axisMask);
		Vector3 after = Vector3.Lerp(before, goal, strength * Time.deltaTime);
		bool done = (goal - after).magnitude < 0.01f;
		if (done)
			after = goal;
		GetComponent<ExtendableDraggablePanel>().MoveRelative(after - before);

		if (done)
		{
			enabled = false;
			onFinished();
		}
	}
}
