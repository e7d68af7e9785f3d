// Stand-in for the ad display (GBNHZshow): ShowNow says that an interstitial ad is due and shows
// none; each request is counted.
using UnityEngine;

public class GBNHZshow : MonoBehaviour
{
    public int shown;

    public void ShowNow()
    {
        shown++;
        Debug.Log("Ad: interstitial requested (none is shown here)");
    }
}
