using UnityEngine;

/// <summary>
/// The rating prompt and the store page.
/// </summary>
public static class RateManager
{
    const string StoreUrl = "market://details?id=";

    public static void ShowPrompt()
    {
        EasyMobile.StoreReview.RequestRating();
    }

    public static void OpenStore()
    {
        Application.OpenURL(StoreUrl + Application.identifier);
    }
}
