/// <summary>
/// Something the town's ice heap asks how much ice it holds and how much it could take, per type.
/// </summary>
public interface IIceReporter
{
	int GetIceAmount(Ice.Type iceType);

	int CanConsumeIce(Ice.Type iceType);
}
