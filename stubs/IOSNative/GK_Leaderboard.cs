/* Stand-in for the iOS native plugin's GameKit leaderboard: its id and the score lists loaded per time span and player scope. */
using System.Collections.Generic;

public class GK_Leaderboard
{
    private readonly Dictionary<(GK_TimeSpan, GK_CollectionType), List<GK_Score>> scores = new Dictionary<(GK_TimeSpan, GK_CollectionType), List<GK_Score>>();

    public GK_Leaderboard(string id)
    {
        Id = id;
    }

    public string Id { get; }

    public List<GK_Score> GetScoresList(GK_TimeSpan timeSpan, GK_CollectionType collection)
    {
        if (!scores.TryGetValue((timeSpan, collection), out List<GK_Score> list))
            scores[(timeSpan, collection)] = list = new List<GK_Score>();
        return list;
    }
}
