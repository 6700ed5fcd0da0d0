/* Stand-in for the ironSource SDK's placement: the name of the placement a rewarded video was shown for. */
public class IronSourcePlacement
{
    private readonly string placementName;

    internal IronSourcePlacement(string placementName)
    {
        this.placementName = placementName;
    }

    public string getPlacementName()
    {
        return placementName;
    }

    public override string ToString()
    {
        return placementName;
    }
}
