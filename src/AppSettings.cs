/*
 * Copies the values set on this component in the editor into PlayerPrefs string keys on Awake, so
 * later code can read them by key. Before that it drops any open Photon connection and turns off
 * automatic scene syncing.
 */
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
	public string TimeServerUrl;
	
	void Awake()
	{
		if(PhotonNetwork.connected)
		PhotonNetwork.Disconnect();
		PhotonNetwork.automaticallySyncScene = false;
		PlayerPrefs.SetString("AppGameName",GameName);
		PlayerPrefs.SetString("AppIsFree",IsFreeGame);
		PlayerPrefs.SetString("AppGameVersion",GameVersion);
		PlayerPrefs.SetString("AppAdsString",AdsString);
		PlayerPrefs.SetString("AppBundleNumber",BundleNumber);
		PlayerPrefs.SetString("AppIsAdmin",IsAdmin);
		PlayerPrefs.SetString("AppPublicKey",AppPublicKey);
		PlayerPrefs.SetString("AppTimeServerUrl",TimeServerUrl);

		// Needs a scene object named VersionText with a GUIText; for example, GameVersion "1.2"
		// shows "v1.2 Alpha".
		GameObject.Find("VersionText").GetComponent<GUIText>().text = "v"+GameVersion+" Alpha";
	}
}
