// Stand-in for the ad network wrapper that StartGame calls, not the network: it fetches and draws
// nothing and keeps what would be on screen, for the example's show. No rewarded video ever loads.
public class AdsManager
{
	public static AdsManager Instance = new AdsManager();
	public bool banner, nativeLarge, nativeMiddle;
	public int interstitials;

	public void ShowBannerAtTop() => banner = true;
	public void HideBanner() => banner = false;
	public void ShowInterstitial() => interstitials++;
	public void nativeaddLarge() => nativeLarge = true;
	public void Nativealargedestroy() => nativeLarge = false;
	public void nativeaddLargeMiddle() => nativeMiddle = true;
	public void NativealargedestroyMiddle() => nativeMiddle = false;

	public override string ToString() =>
		$"banner {banner}, large native ad {nativeLarge}, middle native ad {nativeMiddle}, interstitials shown {interstitials}";
}
