/*
 * A button that forwards its click to the RedeemPanel tagged "RedeemKeyPanel".
 */
using UnityEngine;

public class RedeemKeyButton : MonoBehaviour {
	
	void ButtonAction () {
		Action();
	}
	
	public void Action(){
		GameObject.FindWithTag("RedeemKeyPanel").GetComponent<RedeemPanel>().SubmitCode();
	}
}
