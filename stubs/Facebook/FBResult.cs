// Stand-in for the Facebook SDK for Unity: the answer to a request.
public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }

	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public override string ToString()
	{
		return "FBResult " + (Error ?? Text);
	}
}
