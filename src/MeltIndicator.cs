/*
 * Shows how melted the ice is as a slider fill, a colour blended across five thresholds and a
 * temperature label. Freeze and UnFreeze play and reverse a frost effect that uses per-graphic
 * tweens and a full-screen panel.
 */
using UnityEngine;

public class MeltIndicator : MonoBehaviour {
	public static int minTemp = -50;

	public UISlider slider;
	public UISprite fillSprite;
	public GameObject freezeGraphicParent;
	public GameObject[] freezeGraphics;
	public GameObject screenFreezeGraphic;
	public UILabel temperatureLabel;

	public IceHeap heap;

	private UIPanel screenFreezePanel;
	private Color[] mColors;
	/// <summary>
	/// Five evenly spaced breakpoints, paired one to one with mColors; the first two colours are
	/// identical, so the bottom quarter has a single colour.
	/// </summary>
	private float[] mThresholds = {0.0f, 0.25f, 0.5f, 0.75f, 1.0f};
	private float mVisualFill = 1.0f;

	private TweenConfig mFreezeTC;
	private TweenConfig[] mFreezeTweenConfigs;
	private TweenConfig mUnFreezeTC, mUnFreezeGraphicTC;

	private void Awake() {
		mColors = new Color[]{
			new Color32(38, 198, 217, 255), 
			new Color32(38, 198, 217, 255),
			new Color32(255, 213, 67, 255),
			new Color32(255, 125, 67, 255),
			new Color32(216, 30, 30, 255)
		};

		mFreezeTweenConfigs = new TweenConfig[freezeGraphics.Length];
		for(int i=0; i<freezeGraphics.Length; ++i) {
			// Each graphic's scale at Awake becomes its target, so Freeze grows it back to that
			// size; the delays of 0.05s times the index stagger them.
			mFreezeTweenConfigs[i] = new TweenConfig().vector3Prop("localScale", freezeGraphics[i].transform.localScale, false);
			mFreezeTweenConfigs[i].setDelay(0.05f * i);
		}

		screenFreezePanel = screenFreezeGraphic.GetComponent<UIPanel>();

		mFreezeTC = new TweenConfig().vector3Prop("localScale", Vector3.one, false);
		mFreezeTC.easeType = EaseType.CubicOut;

		mUnFreezeTC = new TweenConfig().floatProp("alpha", 0, false);
		mUnFreezeTC.easeType = EaseType.CubicOut;
		mUnFreezeGraphicTC = new TweenConfig().vector3Prop("localScale", Vector3.one*0.01f, false);
		mUnFreezeGraphicTC.easeType = EaseType.CubicOut;
	}

	public float visualFill {
		get { return mVisualFill; }
		set {
			mVisualFill = Mathf.Clamp01(value);

			temperatureLabel.text = "- " + Mathf.Round((1-value)*minTemp).ToString();

			slider.sliderValue = mVisualFill;

			Color from = mColors[0];
			Color to = mColors[1];
			float lerp = 0;
			// The last segment whose lower bound is reached wins. Example: 0.6 ends on segment 0.5
			// to 0.75, so lerp = (0.6 - 0.5) * 4 = 0.4 between colours 2 and 3; 1.0 gives lerp 1
			// on the last segment.
			for(int i=1; i<mThresholds.Length; ++i) {
				if(mVisualFill >=  mThresholds[i-1]){
					from = mColors[i-1];
					to = mColors[i];

					float segmentRange = mThresholds[i] - mThresholds[i-1];
					float deltaScale = 1/segmentRange;
					lerp = (mVisualFill - mThresholds[i-1]) * deltaScale;
				}
			}
			fillSprite.color = Color.Lerp(from, to, lerp);
		}
	}

	public void Freeze() {
		freezeGraphicParent.SetActive(true);
		for(int i=0; i<freezeGraphics.Length; ++i) {
			Transform t = freezeGraphics[i].transform;
			t.localScale = Vector3.one * 0.01f;
			Go.to(t, 0.2f, mFreezeTweenConfigs[i]);
		}

		// Alpha is reset here because UnFreeze fades the panel to 0.
		screenFreezePanel.alpha = 1;
		screenFreezeGraphic.transform.localScale = Vector3.one*0.01f;
		screenFreezeGraphic.SetActive(true);
		Go.to(screenFreezeGraphic.transform, 0.3f, mFreezeTC);
	}

	public void UnFreeze() {
		for(int i=0; i<freezeGraphics.Length; ++i) {
			// The shrink tweens have no delay and the same length, so the last one's handler fires
			// when all of them are done; with no graphics, no handler is set.
			Tween t = Go.to(freezeGraphics[i].transform, 0.2f, mUnFreezeGraphicTC);
			if(i == freezeGraphics.Length-1) {
				t.setOnCompleteHandler(UnFreezeComplete);
			}
		}

		Go.to(screenFreezePanel, 0.3f, mUnFreezeTC).setOnCompleteHandler(UnFreezeAnimationComplete);
	}

	public void UnFreezeComplete(AbstractTween tween) {
		freezeGraphicParent.SetActive(false);
	}

	public void UnFreezeAnimationComplete(AbstractTween tween) {
		screenFreezeGraphic.SetActive(false);
	}
}
