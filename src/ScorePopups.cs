/*
 * Takes ScorePopup objects from a pool, places them at a screen point and launches them, then puts
 * each back when it reports completion.
 */
using UnityEngine;

public class ScorePopups : MonoBehaviour
{
	public GameObject prefab;
	public GameInterfaceController gameIC;
	
	GameObjectPool mPool;
	Camera mCamera;
	Transform myTransform;

	void Start ()
	{
		myTransform = transform;
		mPool = new GameObjectPool(prefab);
		
		mCamera = NGUITools.FindCameraForLayer(gameObject.layer);
	}

	public void ShowScorePopup (int score, Vector2 screenPos)
	{
		GameObject popupGO = mPool.GetObject();
		ScorePopup popup = popupGO.GetComponent<ScorePopup>();
		popupGO.transform.parent = myTransform;
		popupGO.transform.localScale = Vector3.one;
		// The screen point becomes a world point through the camera for this layer, then a point
		// local to this object, since the popup is parented here.
		Vector3 worldPos = mCamera.ScreenToWorldPoint(screenPos);
		Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint3x4(worldPos);
		popupGO.transform.localPosition = localPos;
		
		popup.Launch(this,score);
	}

	public void PopupComplete (ScorePopup popup)
	{
		Debug.Log("Popup complete");
		mPool.PutObject(popup.gameObject);
	}
}
