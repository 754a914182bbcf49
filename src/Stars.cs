using UnityEngine;

/// <summary>
/// A row of stars for one stat on the city screen: levels bought are filled, levels the bought
/// cities unlock are empty, and the rest are locked.
/// </summary>
public class Stars : MonoBehaviour {

	private UISprite[] mStars;

	/// <summary>
	/// Makes count stars under this object, side by side at the prefab's width.
	/// </summary>
	public void Spawn(GameObject starPrefab, int count)
	{
		mStars = new UISprite[count];
		Vector3 size = starPrefab.transform.localScale;
		for (int i = 0; i < count; i++)
		{
			GameObject star = Instantiate(starPrefab, transform.position, transform.rotation) as GameObject;
			star.transform.parent = transform;
			// NGUI keeps a widget's size in its scale, so the prefab's scale is put back after
			// reparenting.
			star.transform.localScale = size;
			star.transform.localPosition = new Vector3(i * size.x, 0, 0);
			mStars[i] = star.GetComponent<UISprite>();
		}
	}

	public void Fill(int rank, int maxRank)
	{
		for (int i = 0; i < mStars.Length; i++)
		{
			if (i < rank)
				mStars[i].spriteName = "star_filled";
			else if (i < maxRank)
				mStars[i].spriteName = "star_empty";
			else
				mStars[i].spriteName = "star_locked";
		}
	}
}
