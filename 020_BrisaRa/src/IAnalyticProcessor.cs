/// <summary>
/// Contract for an analytics processor with Start, Update(dt) and End calls.
/// </summary>
public interface IAnalyticProcessor
{
	void Start();

	void Update(float dt);

	void End();
}
