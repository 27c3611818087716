// Stand-in for the ads manager. No ad network or store page is reached; it logs what was asked.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void RateUs()
    {
        Debug.Log("AdsManager: rate us asked, no store page here");
    }
}
