/// <summary>
/// Housekeeping after a level is cleared.
/// </summary>
public class Wrapper {
	
	public static void cleanup() {
		System.GC.Collect();
	}
}
