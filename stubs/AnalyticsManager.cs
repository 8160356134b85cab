// Stand-in for the analytics service, which is not on these machines: it logs each event with its
// values instead of sending it.
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
    public void RecordExhibitionEnd(int score)
    {
        Debug.Log("[Analytics] exhibition end: score " + score);
    }

    public void RecordTournamentEnd(int season, int country, int opponent, int wins)
    {
        Debug.Log("[Analytics] tournament end: season " + season + ", country " + country + ", opponent " + opponent + ", wins " + wins);
    }
}
