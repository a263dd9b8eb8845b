/// <summary>
/// Returns the GPGS ID as a fixed string.
/// </summary>
public static class GPGSMapping {
	public static string GetGPGSId()
	{
	return "YOUR_GPGS_ID";
	}
}
