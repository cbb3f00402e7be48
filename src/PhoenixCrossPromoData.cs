/*
 * Holds the shared cross-promo list and the types used to fill it. JsonUtility parses
 * RootCrossPromoGames, and its per-platform structs are copied into CrossPromoGamesList entries in
 * the static crossList. The banner code later stores each entry's icon and download flag there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class PhoenixCrossPromoData: MonoBehaviour {

	internal static List<CrossPromoGamesList> crossList = new List<CrossPromoGamesList>();

	public class CrossPromoGamesList {
		public string Name { get; set; }
		public string Bundle { get; set; }
		public string iOSStorelink { get; set; }
		public string urlschema_iOS { get; set; }
		public string ic_Android { get; set; }
		public string ic_iOS { get; set; }
		public Texture2D Icon { get; set; }
		public bool IsDownloaded { get; set; }

	}

	[Serializable]
	public struct CrossPromoAndroidGame{
		public string Name;
		public string Bundle;
		public string ic_Android;

	}

	[Serializable]
	public struct CrossPromoIOSGame{
		public string Name;
		public string iOSStorelink;
		public string urlschema_iOS;
		public string ic_iOS;
	}

	/// <summary>
	/// Field names must match the JSON keys for JsonUtility to fill them.
	/// </summary>
	[Serializable]
	public struct RootCrossPromoGames{
		public CrossPromoAndroidGame[] AndroidGames;
		public CrossPromoIOSGame[] iOSGames;
	}
}
