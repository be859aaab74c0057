/*
 * Checks a redeem code against the online Unix time and a fixed list of codes. On success it
 * grants unlimited play time until the expiry timestamp.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class RedeemPanel : MonoBehaviour {
	public UnityEngine.UI.Text RedeemCodeText;
	public UnityEngine.UI.InputField RedeemCodeTextField;
	public GameObject RedeemHolder;
	public GameObject FinishHolder;
	public GUIText FinishMessageText;
	private string code1 = "ALPHA1";
	private string code2 = "YOUTUBE3481";
	private int expiryDate = 1506660790;
	
	public void SubmitCode() {
		// Upper-casing the input makes the code check case-insensitive.
		string code = RedeemCodeTextField.text.ToUpper();
		bool validCode = false;
		string message = string.Empty;
		long onlineTime = TimeOnlineFunctions.GetOnlineUnixTime();
		// The checks run in order: no online time (-1), then an expired key, then a code match. An
		// offline or expired case fails even when the code is right.
		if (onlineTime == -1) {
			message = "Failed.  No internet access.";
			validCode = false;
		} else if (onlineTime > expiryDate) {
			message = "Failed.  Expired key.";
			validCode = false;
		} else if (code == code1 || code == code2) {
			message = "Success.  Free unlimited plays until 29th Septemember!";
			validCode = true;
		} else {
			message = "Failed.  Invalid key.";
			validCode = false;
		}
		RedeemHolder.SetActive(false);
		FinishHolder.SetActive(true);
		FinishMessageText.text = message;
		if (validCode) {
			// The expiry timestamp itself is stored, so unlimited play lasts until that Unix time.
			ObscuredPrefs.SetInt("UnlimitedPlayTime", expiryDate);
		}
	}
}
