using System;

/// <summary>
/// Rewarded video ads. OnReward(true) when a video was watched to the end, false when it failed;
/// onClosed of Show is always called.
/// </summary>
public class VideoAdsController : AdsController
{
    public Action<bool> OnReward = (isSuccess) => { };

    public virtual bool IsReady
    {
        get { return false; }
    }

    /// <summary>
    /// Loads a video ahead of Show.
    /// </summary>
    public virtual void PreCache()
    {
    }

    /// <summary>
    /// Shows a video; true if one was shown. Without one, it fails at once.
    /// </summary>
    public virtual bool Show(Action onClosed)
    {
        OnReward(false);
        if (onClosed != null)
        {
            onClosed();
        }
        return false;
    }
}
