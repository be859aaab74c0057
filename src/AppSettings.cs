using UnityEngine;

public class AppSettings : MonoBehaviour
{
	public string GameName;
	public string IsFreeGame;
	public string GameVersion;
	public string AdsString;
	public string BundleNumber;
	public string IsAdmin;
	public string AppPublicKey;
	
	/// <summary>
	/// Drops any leftover connection and disables scene sync before settings are stored for other
	/// scripts to read.
	/// </summary>
	void Awake()
	{
		if(PhotonNetwork.connected)
		PhotonNetwork.Disconnect();
		PhotonNetwork.automaticallySyncScene = false;
		PlayerPrefs.SetString("AppGameName",GameName);
		// Always stored as "0" regardless of the IsFreeGame field.
		PlayerPrefs.SetString("AppIsFree","0");
		PlayerPrefs.SetString("AppGameVersion",GameVersion);
		// Stores GameName, not AdsString, under this key.
		PlayerPrefs.SetString("AppAdsString",GameName);
		PlayerPrefs.SetString("AppBundleNumber",BundleNumber);
		PlayerPrefs.SetString("AppIsAdmin",IsAdmin);
		PlayerPrefs.SetString("AppPublicKey",AppPublicKey);

		// Requires a "VersionText" object with a GUIText, otherwise Awake throws.
		GameObject.Find("VersionText").GetComponent<GUIText>().text = "v"+GameVersion+" Alpha";
	}
}
