/// <summary>
/// Shows a short burst of nom icons. Nom picks one of three colour pairs and sets a count to emit.
/// Update then emits one pooled sprite roughly every 0.4 seconds until the count is reached, each
/// 20 units further right, rising, rotating and pulsing through its tween chain. When a chain
/// completes, OnComplete removes the sprite from this container and returns its holder to the pool
/// for reuse.
/// </summary>
public class Nommer : FContainer
{
	public static int noms = 0;

	private const float TIME_BETWEEN_PARTICLES = 0.4f;

	private ObjectPool<NomHolder> mPool;
	private int mCurrentElementBase;
	private float mTimer;
	private float mTime = TIME_BETWEEN_PARTICLES;
	private int mToEmit;
	private int mEmitted;
	/// <summary>
	/// Colour i uses index 2*i for its first variant and 2*i+1 for its second.
	/// </summary>
	private FAtlasElement[] mElements = new FAtlasElement[6];

	public Nommer(House house)
	{
		mPool = new ObjectPool<NomHolder>();
		mPool.Preload(2);

		string[] colors = {
			"blue", "orange", "roze"
		};

		for(int i = 0; i < colors.Length; i++) {
			int index = i*2;
			mElements[index] = Futile.atlasManager.GetElementWithName("gui/nom_"+colors[i]+"1");
			mElements[index+1] = Futile.atlasManager.GetElementWithName("gui/nom_"+colors[i]+"2");
		}

		ListenForUpdate(Update);
	}
	
	public void Nom(int toEmit)
	{
		// The base is 0, 2 or 4, the first element of a colour pair. Calling Nom again restarts
		// the count mid-burst.
		mCurrentElementBase = UnityEngine.Random.Range(0,3)*2;
		mToEmit = toEmit;
		mEmitted = 0;
	}

	public void Update()
	{
		if(mEmitted < mToEmit) {

			mTimer += UnityEngine.Time.deltaTime;

			// mTimer is zeroed at each emission and only advances during a burst, so each burst's
			// first sprite appears just over 0.4 seconds after Nom.
			if(mTimer > mTime) {
				NomHolder holder = mPool.GetObject();
				FAtlasElement element = mElements[mCurrentElementBase+(UnityEngine.Random.value > .5f ? 1 : 0)];
				
				// The first three sprites sit at x offsets -10, 10 and 30.
				int xOffset = mEmitted*20 - 10;
				
				holder.Play(this, element, xOffset);
				AddChild(holder.sprite);
				mTimer = 0;
				mEmitted++;
			}

		}
	}

	private void OnComplete(NomHolder holder)
	{
		RemoveChild(holder.sprite);
		mPool.PutObject(holder);
	}

	public class NomHolder
	{
		public FSprite sprite;
		public TweenChain chain;

		public NomHolder()
		{
			sprite = new FSprite(Futile.whiteElement);
			BuildChain();
			sprite.data = this;
		}

		public void BuildChain()
		{
			// The chain is built once, so a reused holder replays the same tweens instead of
			// creating new ones.
			if(chain == null) {
				chain = new TweenChain();

				Tween scaleOut = new Tween(sprite, .33f, new TweenConfig().floatProp("scale", 1).setEaseType(EaseType.QuadOut));
				Tween scaleInxA = new Tween(sprite, .2f, new TweenConfig().floatProp("scale", .6f).setEaseType(EaseType.SineInOut));
				Tween scaleOutxA = new Tween(sprite, .2f, new TweenConfig().floatProp("scale", 1).setEaseType(EaseType.QuadIn));
				Tween scaleInxB = new Tween(sprite, .2f, new TweenConfig().floatProp("scale", .6f).setEaseType(EaseType.QuadIn));
				Tween fadeOut = new Tween(sprite, .2f, new TweenConfig().floatProp("alpha", 0).setEaseType(EaseType.SineIn));

				chain.append(scaleOut);
				chain.append(scaleInxA);
				chain.append(scaleOutxA);
				chain.append(scaleInxB);
				chain.append(fadeOut);
			}
		}

		public void Play(Nommer nommer, FAtlasElement element, int xOffset)
		{
			sprite.scale = 0;
			sprite.alpha = 0;
			sprite.x = xOffset;
			sprite.y = 0;
			sprite.rotation = 0;

			// The rotation target is twice the x offset, for example -20 for the first sprite.
			int finalRotateTo = xOffset*2;
			sprite.element = element;
			
			chain.timeScale = 1.5f;

			// Rise and rotation durations follow the chain's total duration at its time scale so
			// they finish with it.
			Go.to(sprite, chain.totalDuration / chain.timeScale, new TweenConfig().floatProp("y", 100).setEaseType(EaseType.SineOut));
			Go.to(sprite, .2f, new TweenConfig().floatProp("alpha", 1).setEaseType(EaseType.SineOut));
			Go.to(sprite, chain.totalDuration*.8f / chain.timeScale, new TweenConfig().floatProp("rotation", finalRotateTo).setEaseType(EaseType.SineOut));

			// Rewinding lets a pooled holder restart its chain from the beginning. The completion
			// handler is set again on every play so it refers to the current Nommer.
			chain.rewind();
			chain.play();
			chain.setOnCompleteHandler(obj=>{
				nommer.OnComplete(this);
			});
		}
	}

}
