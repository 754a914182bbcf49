/*
 * One highscore list row: Init fills the rank, name and score labels, and SetTexture later shows
 * the downloaded avatar.
 */
using UnityEngine;

public class HighscoreEntree : MonoBehaviour
{
	public UILabel posL;
	public UILabel nameL;
	public UILabel scoreL;
	public UITexture texT;

	public HighscoreEntree()
	{
	}

	public void Init(int pos, string name, string score)
	{
		posL.text = pos.ToString();
		nameL.text = name;
		scoreL.text = score;
	}
	
	public void SetTexture (Texture2D tex ) 
	{
		// Each call creates a new material for the avatar.
		texT.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		texT.material.mainTexture = tex;
		texT.MakePixelPerfect();
	}
}
