/// <summary>
/// Unity IAP's generated receipt-key class: holds no key, since none is made for a purchase check here.
/// </summary>
public class AppleTangle
{
    public static byte[] Data()
    {
        return new byte[0];
    }
}
