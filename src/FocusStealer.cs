/// <summary>
/// An empty node on the objects stage: it draws nothing and takes no touches.
/// </summary>
public class FocusStealer : FNode
{
}
