// Stand-in for the Futile 2D scene graph: a stage, the root container Futile shows in the order stages are added.
// Rendering and sound are not rebuilt.
public class FStage : FContainer
{
	/// <summary>Set while Futile shows the stage.</summary>
	internal bool mIsAdded;

	public FStage(string name)
	{
	}
}
