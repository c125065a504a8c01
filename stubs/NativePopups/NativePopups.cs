// Stand-in for Stan's Assets native pop-ups (IOS Native / Android Native): plain, only what the game calls; nothing is shown, no answer comes.
using System;

#pragma warning disable 67

public enum IOSDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED
}

public enum AndroidDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
    CLOSED
}

public class IOSDialog
{
    public event Action<IOSDialogResult> OnComplete;

    public static IOSDialog Create(string title, string message, string yes, string no)
    {
        return new IOSDialog();
    }
}

public class IOSRateUsPopUp
{
    public event Action<IOSDialogResult> OnComplete;

    public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined)
    {
        return new IOSRateUsPopUp();
    }
}

public class IOSMessage
{
    public event Action OnComplete;

    public static IOSMessage Create(string title, string message, string ok)
    {
        return new IOSMessage();
    }
}

public class AndroidDialog
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        return new AndroidDialog();
    }
}

public class AndroidRateUsPopUp
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        return new AndroidRateUsPopUp();
    }
}

public class AndroidMessage
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidMessage Create(string title, string message, string ok)
    {
        return new AndroidMessage();
    }
}
