/// <summary>
/// Pairs a WindowCategory with a float delay; both are set once in the constructor and have private
/// setters.
/// </summary>
public class MemoryManagement
{
	public MemoryManagement(WindowCategory category, float delay)
	{
		Category = category;
		Delay = delay;
	}

	public WindowCategory Category { get; private set; }
	public float Delay { get; private set; }
};
