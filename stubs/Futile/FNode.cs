// Stand-in for the Futile 2D scene graph: the base node, with its transform, the local <-> global <-> screen
// conversions and the per-frame callbacks. Rendering and sound are not rebuilt.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FNode
{
	public float x { get; set; }
	public float y { get; set; }
	public float scaleX { get; set; } = 1f;
	public float scaleY { get; set; } = 1f;
	/// <summary>Degrees, clockwise.</summary>
	public float rotation { get; set; }
	public float alpha { get; set; } = 1f;
	public bool isVisible { get; set; } = true;
	/// <summary>Draw order among the children of a container that sorts by z: higher is in front.</summary>
	public float sortZ { get; set; }
	public object data { get; set; }
	public FContainer container { get; internal set; }

	internal Futile.FutileUpdateDelegate mUpdate;
	internal Futile.FutileUpdateDelegate mFixedUpdate;

	public float scale
	{
		get { return scaleX; }
		set { scaleX = value; scaleY = value; }
	}

	public void SetPosition(Vector2 position)
	{
		x = position.x;
		y = position.y;
	}

	public void SetPosition(float x, float y)
	{
		this.x = x;
		this.y = y;
	}

	public Vector2 GetPosition()
	{
		return new Vector2(x, y);
	}

	/// <summary>Through this node and every container above it; a node on no container stops at itself.</summary>
	public Vector2 LocalToGlobal(Vector2 local)
	{
		for (FNode node = this; node != null; node = node.container)
			local = node.ToParent(local);
		return local;
	}

	public Vector2 GlobalToLocal(Vector2 global)
	{
		return FromParent(container == null ? global : container.GlobalToLocal(global));
	}

	/// <summary>Screen pixels, as Futile's camera shows the point.</summary>
	public Vector2 LocalToScreen(Vector2 local)
	{
		return Futile.screen.GlobalToScreen(LocalToGlobal(local));
	}

	/// <summary>Called each frame while the node is on a stage.</summary>
	public void ListenForUpdate(Futile.FutileUpdateDelegate callback)
	{
		mUpdate = callback;
	}

	public void RemoveListenForUpdate()
	{
		mUpdate = null;
	}

	/// <summary>Called each fixed step while the node is on a stage.</summary>
	public void ListenForFixedUpdate(Futile.FutileUpdateDelegate callback)
	{
		mFixedUpdate = callback;
	}

	private Vector2 ToParent(Vector2 p)
	{
		float px = p.x * scaleX, py = p.y * scaleY;
		if (rotation != 0f)
		{
			double r = rotation * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
			float rx = (float)(px * c + py * s);
			py = (float)(py * c - px * s);
			px = rx;
		}
		return new Vector2(px + x, py + y);
	}

	private Vector2 FromParent(Vector2 p)
	{
		float px = p.x - x, py = p.y - y;
		if (rotation != 0f)
		{
			double r = rotation * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
			float rx = (float)(px * c - py * s);
			py = (float)(px * s + py * c);
			px = rx;
		}
		return new Vector2(px / scaleX, py / scaleY);
	}

	/// <summary>True while the node hangs under a stage that Futile shows.</summary>
	internal bool isOnStage
	{
		get
		{
			FNode root = this;
			while (root.container != null)
				root = root.container;
			FStage stage = root as FStage;
			return stage != null && stage.mIsAdded;
		}
	}

	/// <summary>Adds this node and everything under it: back to front, or in the order added.</summary>
	internal virtual void Collect(List<FNode> nodes, bool inDrawOrder)
	{
		nodes.Add(this);
	}
}
