/*
 * Wraps a few native functions linked into the app binary through the "__Internal" import name:
 * haptic feedback, the OS version, a store rating request and a test hook. In this document only
 * the iOS OSManager subclass calls them.
 */
using System;

using System.Runtime.InteropServices;

public class NativePlugin
{
	[DllImport("__Internal")]
	static protected extern void _RunFeedback(int type);

    [DllImport("__Internal")]
    static protected extern float _GetOSVersion();

    [DllImport("__Internal")]
    static protected extern void _RequestReview();

	[DllImport("__Internal")]
	public static extern void _Test();

	//============================================================

    /// <summary>
    /// 振動、バイブを行う。
    /// </summary>
    /// <param name="type">Type.</param>
	public static void RunFeedback(FeedbackType type)
	{
		// The enum crosses the native boundary as its int value, so the native side must use the
		// same numbering.
		_RunFeedback((int)type);
	}

    /// <summary>
    /// OSのバージョンを取得する。
    /// </summary>
    /// <returns>The OS version.</returns>
    public static float GetOSVersion()
    {
        return _GetOSVersion();
    }

    /// <summary>
    /// レビューを依頼。
    /// </summary>
    public static void RequestReview()
    {
        _RequestReview();
    }

	//============================================================

	public static void Test()
	{
		_Test();
	}
}
