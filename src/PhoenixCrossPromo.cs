/*
 * Shows a cross-promotion banner for one randomly picked game from a JSON list stored under the
 * "KCrossPromo" key, and launches or installs that game when the banner is tapped.
 * ShowCrossPromoUI hides the banner, parses the JSON into the shared static
 * PhoenixCrossPromoData.crossList once, then starts WaitForAllDownloadComplete. That coroutine
 * picks an entry, starts its icon download through DownLoadImage and polls until the entry is
 * flagged as downloaded before it reveals the UI. PromoClick uses the bundle or store link the
 * coroutine stored in instance fields, so it acts on whichever game was picked last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using WebP;

public class PhoenixCrossPromo : MonoBehaviour {
	//public static
	public static PhoenixCrossPromo Instance;

	public RawImage rawImage;
	public Text playNowText;

	//private
	private string CurrentPlatformBundle = string.Empty;
	/// <summary>
	/// Filled together with CurrentPlatformBundle when an iOS-style entry is picked; both stay
	/// empty until then, so an earlier click passes an empty string.
	/// </summary>
	private string iOSStoreLink = string.Empty;

	public Text GameNameText;
	public GameObject GamePadImage;
	/// <summary>
	/// Position for AdjustmentObject while the banner is hidden; UpdatePos is applied once an entry
	/// has been picked.
	/// </summary>
	public Vector3 InitPos;
	public Vector3 UpdatePos;

	public GameObject[] AdjustmentObject;

	/// <summary>
	/// Resets to the same hidden layout as Awake first, so the banner stays hidden when there is no
	/// network or the stored value is empty.
	/// </summary>
	public void ShowCrossPromoUI(){
		for(int a=0; a<AdjustmentObject.Length;a++){
			AdjustmentObject[a].transform.localPosition = InitPos;
		}
		GetComponent<Image>().enabled = false;
		rawImage.enabled = false;
		playNowText.gameObject.SetActive (false);
		GamePadImage.SetActive (false);

		if (GameNameText != null)
			GameNameText.gameObject.SetActive (false);

		GetComponent<Button>().enabled=false;


		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;


		string KCrossPromo_ = DatabaseScript.GetDataWithoutKey ("KCrossPromo");

		if (KCrossPromo_ != string.Empty) {

			// The static list is filled only while empty, so later calls reuse the parsed entries
			// and any icons already downloaded. Only the current platform's array is copied.
			if (PhoenixCrossPromoData.crossList.Count == 0) {
				PhoenixCrossPromoData.RootCrossPromoGames p = JsonUtility.FromJson<PhoenixCrossPromoData.RootCrossPromoGames> (KCrossPromo_);

				// Every non-Android platform, the editor included, takes the iOS entries.
				if (Application.platform == RuntimePlatform.Android) {
					for (int a = 0; a < p.AndroidGames.Length; a++) {
						PhoenixCrossPromoData.crossList.Add (new PhoenixCrossPromoData.CrossPromoGamesList {
							Name = p.AndroidGames [a].Name, Bundle = p.AndroidGames [a].Bundle, 
							ic_Android = p.AndroidGames[a].ic_Android
						});
					}
				} else {
					for (int a = 0; a < p.iOSGames.Length; a++) {
						PhoenixCrossPromoData.crossList.Add (new PhoenixCrossPromoData.CrossPromoGamesList {
							Name = p.iOSGames [a].Name, iOSStorelink = p.iOSGames [a].iOSStorelink, 
							urlschema_iOS = p.iOSGames [a].urlschema_iOS, ic_iOS = p.iOSGames[a].ic_iOS
						});
					}
				}
			}
			StartCoroutine (WaitForAllDownloadComplete ());
		}
	}

	public void PromoClick(){
		if (Application.platform == RuntimePlatform.Android) {
			// An installed package is launched directly. If getting its launch intent throws, or
			// the package is not installed, the store page for the bundle opens instead.
			if(checkPackageAppIsPresent(CurrentPlatformBundle)){
				bool exceptionFound = false;
				var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				var ca = cls.GetStatic<AndroidJavaObject>("currentActivity");
				var pm = ca.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject intent = null;

				try{
					intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", CurrentPlatformBundle);
				}catch{
					exceptionFound = true;
				}

				if (exceptionFound) {
					Application.OpenURL("https://play.google.com/store/apps/details?id="+CurrentPlatformBundle);
				}else{
					ca.Call("startActivity", intent);
				}

				// Releases the Java references; intent is still null when the lookup threw.
				cls.Dispose();
				ca.Dispose();
				pm.Dispose();
				intent?.Dispose ();

			}else{
				Application.OpenURL("https://play.google.com/store/apps/details?id="+CurrentPlatformBundle);
			}
		} else if (Application.isEditor) {
			Application.OpenURL (iOSStoreLink);
		}else{
			Application.OpenURL (iOSStoreLink);
		}

	}

	/// <summary>
	/// Walks the full installed-package list and returns on the first packageName for which
	/// CompareTo gives 0. Off Android it always returns false, so the label there always reads
	/// "Install".
	/// </summary>
	internal static bool checkPackageAppIsPresent(string package){
		if (Application.platform == RuntimePlatform.Android) { 
			using AndroidJavaClass cls = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			using AndroidJavaObject ca = cls.GetStatic<AndroidJavaObject> ("currentActivity");
			using AndroidJavaObject pm = ca.Call<AndroidJavaObject> ("getPackageManager");
			using AndroidJavaObject list = pm.Call<AndroidJavaObject> ("getInstalledPackages", 0);

			int count = list.Call<int> ("size");

			for(int i = 0; i < count; i++) {
				using AndroidJavaObject pkg = list.Call<AndroidJavaObject> ("get", i);
				String pkgName = pkg.Get<String> ("packageName");

				if (pkgName.CompareTo (package) == 0)
					return true;
				else {
				}
			}
		} else if(Application.platform == RuntimePlatform.WindowsEditor){
			return false;
		}else{
			return false;
		}

		return false;
	}

	/// <summary>
	/// Starts hidden so nothing shows before ShowCrossPromoUI has an entry ready.
	/// </summary>
	void Awake() {
		Instance = this;

		for(int a=0; a<AdjustmentObject.Length;a++){
			AdjustmentObject[a].transform.localPosition = InitPos;
		}
		GetComponent<Image>().enabled = false;
		rawImage.enabled = false;
		playNowText.gameObject.SetActive (false);
		GamePadImage.SetActive (false);

		if (GameNameText != null)
			GameNameText.gameObject.SetActive (false);

		GetComponent<Button>().enabled=false;
	}

	IEnumerator WaitForAllDownloadComplete(){
		yield return new WaitForSeconds (0.1f);

		rawImage.gameObject.SetActive (false);

		if (PhoenixCrossPromoData.crossList.Count > 0) {

			// The upper bound is exclusive: with 3 entries Rnd is 0, 1 or 2.
			int Rnd = UnityEngine.Random.Range (0, PhoenixCrossPromoData.crossList.Count);
			if (Application.platform == RuntimePlatform.Android) {
				CurrentPlatformBundle = PhoenixCrossPromoData.crossList [Rnd].Bundle;
			} else {
				CurrentPlatformBundle = PhoenixCrossPromoData.crossList [Rnd].urlschema_iOS;
				iOSStoreLink = PhoenixCrossPromoData.crossList [Rnd].iOSStorelink;
			}

			for(int a=0; a<AdjustmentObject.Length;a++){
				AdjustmentObject[a].transform.localPosition = UpdatePos;
			}

			// Downloads only once per entry; a repeat pick reuses the cached Icon.
			if (!PhoenixCrossPromoData.crossList [Rnd].IsDownloaded) {
				if (Application.platform == RuntimePlatform.Android)
					DownLoadImage (PhoenixCrossPromoData.crossList [Rnd], PhoenixCrossPromoData.crossList [Rnd].ic_Android,RuntimePlatform.Android);
				else
					DownLoadImage (PhoenixCrossPromoData.crossList [Rnd], PhoenixCrossPromoData.crossList [Rnd].ic_iOS,RuntimePlatform.IPhonePlayer);
			}

			// Polls every frame. The match is by Name, so another entry with the same name that is
			// already flagged also ends the wait.
			while(!CheckCurrentImageDownloaded (PhoenixCrossPromoData.crossList [Rnd].Name)) {
				yield return null;
			}

			GetComponent<Image>().enabled = true;
			rawImage.enabled = true;
			playNowText.gameObject.SetActive (true);
			if (GameNameText != null) {
				if (checkPackageAppIsPresent (CurrentPlatformBundle)) {
					GameNameText.text = PhoenixCrossPromoData.crossList [Rnd].Name + "\n Play Now"; 
				} else {
					GameNameText.text = PhoenixCrossPromoData.crossList [Rnd].Name + "\n Install"; 
				}
				
				GameNameText.gameObject.SetActive (true);
			}
			GamePadImage.SetActive (true);
			GetComponent<Button>().enabled=true;
			// Icon can be null here when a WebP decode failed, because the entry is flagged either
			// way.
			rawImage.texture = PhoenixCrossPromoData.crossList [Rnd].Icon;
			rawImage.gameObject.SetActive (true);

		}

	}

	/// <summary>
	/// Also returns true for an empty list.
	/// </summary>
	private bool CheckAllImageDownloaded(){
		List<PhoenixCrossPromoData.CrossPromoGamesList> items = PhoenixCrossPromoData.crossList.Where (a => a.IsDownloaded == false).ToList ();
		if (items.Count == 0)
			return true;
		else
			return false;

	}

	private bool CheckCurrentImageDownloaded(string gameName){
		List<PhoenixCrossPromoData.CrossPromoGamesList> items = PhoenixCrossPromoData.crossList.Where (a => a.IsDownloaded == true && a.Name == gameName).ToList ();
		if (items.Count > 0)
			return true;
		else
			return false;

	}

	public void DownLoadImage(PhoenixCrossPromoData.CrossPromoGamesList items,string link,RuntimePlatform plt){
		if (plt == RuntimePlatform.Android) {
			StartCoroutine (StartWebPDownload (items, link));
		} else {
			StartCoroutine (StartNormalImageDownload (items, link));
		}
	}

	IEnumerator StartNormalImageDownload(PhoenixCrossPromoData.CrossPromoGamesList items,string link){
		// LoadImageIntoTexture replaces this texture's size and contents with the downloaded
		// image.
		items.Icon = new Texture2D (4, 4, TextureFormat.DXT1, false);

		using (WWW www = new WWW (link)) {
			yield return www;
			www.LoadImageIntoTexture (items.Icon);
		}

		// Set whether or not the request succeeded, so the polling loop in
		// WaitForAllDownloadComplete always ends.
		items.IsDownloaded = true;
	}

	IEnumerator StartWebPDownload(PhoenixCrossPromoData.CrossPromoGamesList items,string link){
		using WWW lWebStream = new WWW (link);
		yield return lWebStream;

		Error lError;
		Texture2D lTexture =
			Texture2DExt.CreateTexture2DFromWebP (lWebStream.bytes, lMipmaps: true, lLinear: true, lError: out lError);

		// On a decode error Icon keeps its previous value, null for a new entry, yet the flag is
		// still set.
		if (lError == Error.Success) {
			items.Icon = lTexture;
		}

		items.IsDownloaded = true;
	}

}
