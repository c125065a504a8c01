/*
 * Button handlers for a credits cell: one opens an external web page through Application.OpenURL,
 * the other asks OSManager to open the store page that suits the running platform.
 */
using UnityEngine.UI;

public class CreditScrollerCellControl : ScrollerCellControl
{
    public CreditScrollerCellControl() : base() { }

    public void OnTapOfficial()
    {
        UnityEngine.Application.OpenURL("https://twitter.com/example_studio");
    }

    public void OnTapApp20()
    {
        // iPhone and macOS players pass the Apple store identifier; every other platform gets the
        // package-style identifier.
        if(UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer
            || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer)
        {
            OSManager.Instance.OpenStore("APP_STORE_ID");
        }
        else
        {
            OSManager.Instance.OpenStore("com.example.app");
        }
    }
}
