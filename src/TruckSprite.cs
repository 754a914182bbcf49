using UnityEngine;

/// <summary>
/// The truck's look: the truck_up, truck_down and truck_left skeletons, one shown at a time, in the
/// selected skin and the ice colour. Facing right is truck_left mirrored. The facing follows where the
/// follow node leads the truck.
/// </summary>
public class TruckSprite : FContainer
{
	/// <summary>
	/// The follow node must lead by more than this many units to turn the truck, so it keeps its
	/// facing while standing.
	/// </summary>
	private const float TURN_DISTANCE = 1f;

	private Truck mTruck;
	private FNode mFollowNode;
	private GSpineSprite mUp;
	private GSpineSprite mDown;
	private GSpineSprite mLeft;
	private int mDirection = -1;
	private Color mColor = Futile.white;

	public TruckSprite(Truck truck, FSprite followNode)
	{
		mTruck = truck;
		mFollowNode = followNode;
		mUp = AddSkeleton("truck_up");
		mDown = AddSkeleton("truck_down");
		mLeft = AddSkeleton("truck_left");
		SetDirection(Tile.DIRECTION_SOUTH);
		ListenForUpdate(Update);
	}

	private GSpineSprite AddSkeleton(string name)
	{
		GSpineSprite sprite = new GSpineSprite(name);
		sprite.color = mColor;
		// Skeletons stand on their origin, so it is put at the bottom of the tile.
		sprite.y = -Tile.TILE_SIZE / 2;
		AddChild(sprite);
		return sprite;
	}

	private void Update()
	{
		Vector2 lead = mFollowNode.GetPosition() - mTruck.GetPosition();
		if (lead.magnitude > TURN_DISTANCE)
		{
			if (Mathf.Abs(lead.x) > Mathf.Abs(lead.y))
			{
				SetDirection(lead.x > 0 ? Tile.DIRECTION_EAST : Tile.DIRECTION_WEST);
			}
			else
			{
				SetDirection(lead.y > 0 ? Tile.DIRECTION_NORTH : Tile.DIRECTION_SOUTH);
			}
		}
	}

	private void SetDirection(int direction)
	{
		if (direction != mDirection)
		{
			mDirection = direction;
			mUp.isVisible = direction == Tile.DIRECTION_NORTH;
			mDown.isVisible = direction == Tile.DIRECTION_SOUTH;
			mLeft.isVisible = direction == Tile.DIRECTION_EAST || direction == Tile.DIRECTION_WEST;
			mLeft.scaleX = direction == Tile.DIRECTION_EAST ? -1 : 1;
		}
	}

	/// <summary>
	/// Shows the ice colour in the selected skin, e.g. "skin_fez_blue", or "green" for the first skin.
	/// </summary>
	public void SwitchColor(Ice.Type iceType)
	{
		string skin = Purchases.selectedSkin.skinString() + iceType.colorString();
		mUp.SetSkin(skin);
		mDown.SetSkin(skin);
		mLeft.SetSkin(skin);
	}

	/// <summary>
	/// A short squash as the truck brakes at a building.
	/// </summary>
	public void TruckStopped()
	{
		scaleY = 0.85f;
		Go.to(this, 0.5f, new TweenConfig().floatProp("scaleY", 1f).setEaseType(EaseType.ElasticOut));
	}

	/// <summary>
	/// Facing, in Tile's neighbour order: 0 up, 1 right, 2 down, 3 left.
	/// </summary>
	public int direction
	{
		get { return mDirection; }
	}

	public Vector2 directionVector
	{
		get
		{
			switch (mDirection)
			{
				case Tile.DIRECTION_NORTH: return Vector2.up;
				case Tile.DIRECTION_EAST: return new Vector2(1, 0);
				case Tile.DIRECTION_WEST: return new Vector2(-1, 0);
				default: return -Vector2.up;
			}
		}
	}

	/// <summary>
	/// The truck's touchable rect in its own space: the tile it stands on.
	/// </summary>
	public Rect textureRect
	{
		get { return new Rect(-Tile.TILE_SIZE / 2, -Tile.TILE_SIZE / 2, Tile.TILE_SIZE, Tile.TILE_SIZE); }
	}

	/// <summary>
	/// The tint of all three skeletons; tweened by the turbo pulse.
	/// </summary>
	public Color color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			mUp.color = value;
			mDown.color = value;
			mLeft.color = value;
		}
	}
}
