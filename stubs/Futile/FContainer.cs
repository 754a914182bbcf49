// Stand-in for the Futile 2D scene graph: a node holding child nodes, optionally ordered by sortZ. Rendering and
// sound are not rebuilt.
using System.Collections.Generic;
using System.Linq;

public class FContainer : FNode
{
	private List<FNode> mChildren = new List<FNode>();

	/// <summary>Children draw in ascending sortZ (ties in the order added) instead of the order added.</summary>
	public bool shouldSortByZ { get; set; }

	/// <summary>A child already in a container moves here, on top.</summary>
	public void AddChild(FNode node)
	{
		if (node.container != null)
			node.container.RemoveChild(node);
		mChildren.Add(node);
		node.container = this;
	}

	public void RemoveChild(FNode node)
	{
		if (mChildren.Remove(node))
			node.container = null;
	}

	internal override void Collect(List<FNode> nodes, bool inDrawOrder)
	{
		nodes.Add(this);
		foreach (FNode child in inDrawOrder && shouldSortByZ ? mChildren.OrderBy(c => c.sortZ) : (IEnumerable<FNode>)mChildren)
			child.Collect(nodes, inDrawOrder);
	}
}
