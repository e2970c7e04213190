/// <summary>
/// Are objects that support using the dynamicobjectmeter
/// </summary>
public interface IMeterable {
	float MaxValue { get; set; }
	float CurrentValue { get; set; }

	void StartCounting();
	
	void StopCounting();

	/// <summary>
	/// Takes a fraction, not a percent: XRayOverlapZone passes 1/count, such as 0.25.
	/// </summary>
	void CountToAddedPercentage(float percentage);
}
