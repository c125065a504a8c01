/*
 * Provides one platform-specific AdsManager, created lazily on first access to Instance, that
 * holds the interstitial ad, video ad and analytics controllers. iOS and Android get AdMob ad
 * controllers with Unity Analytics, and every other platform gets the Pc controllers and a plain
 * AnalyticsController. Callers reach the controllers through Inters, Video and Analytics, and call
 * Init to initialise each one that is set.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public partial class AdsManager
{
	/// <summary>
	/// Nested subclasses can call the private constructor; each one only picks its controllers and
	/// shares all logic with the base.
	/// </summary>
	protected class IosAdsManager : AdsManager
	{
		public IosAdsManager()
		{
			this._intersAdsCtl = new AdmobIntersAdsController();
			this._videoAdsCtl = new AdmobVideoAdsController();
			this._analyticsCtl = new UnityAnalyticsController();
		}
	}

	protected class AndroidAdsManager : AdsManager
	{
		public AndroidAdsManager()
		{
			this._intersAdsCtl = new AdmobIntersAdsController();
			this._videoAdsCtl = new AdmobVideoAdsController();
			this._analyticsCtl = new UnityAnalyticsController();
		}
	}
	/// <summary>
	/// Chosen by the default branch of Instance, so editor and desktop platforms end up here.
	/// </summary>
	protected class PcAdsManager : AdsManager
	{
		public PcAdsManager()
		{
			this._intersAdsCtl = new PcIntersAdsController();
			this._videoAdsCtl = new PcVideoAdsController();
			this._analyticsCtl = new AnalyticsController();
		}
	}
}


public partial class AdsManager
{
	protected IntersAdsController _intersAdsCtl;
	public IntersAdsController Inters { get{ return this._intersAdsCtl; } }

	protected VideoAdsController _videoAdsCtl;
	public VideoAdsController Video { get{ return this._videoAdsCtl; } }

	protected AnalyticsController _analyticsCtl;
	public AnalyticsController Analytics { get{ return this._analyticsCtl; } }


	private static AdsManager _instance = null;
	public static AdsManager Instance
	{
		get
		{
			// The platform is checked only on first access; later calls return the same instance.
			if( _instance == null ) {

				switch( Application.platform ) {

				case RuntimePlatform.IPhonePlayer:
					_instance = new IosAdsManager();
					break;

				case RuntimePlatform.Android:
					_instance = new AndroidAdsManager();
					break;

				default:
					_instance = new PcAdsManager();
					break;
				}
			}
			return _instance;
		}
	}

	private AdsManager()
	{
	}

	public void Init()
	{
		// The null checks let a subclass leave any controller unset.
		if( this._intersAdsCtl != null ) {
			this._intersAdsCtl.Init();
		}
		if( this._videoAdsCtl != null ) {
			this._videoAdsCtl.Init();
		}
		if( this._analyticsCtl != null ) {
			this._analyticsCtl.Init();
		}
	}
}
