using UnityEngine;
using System.Collections.Generic;

public class CosmeticsHolder : MonoBehaviour {

	// outfitString: item names separated by ','; the children named in it are shown, the rest hidden
	public void DoVisualClothing (string gender, string outfitString, bool isMine) {
		List<string> outfit = new List<string>(outfitString.Split(','));
		for (int i = 0; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			child.gameObject.SetActive(outfit.Contains(child.name));
		}
	}
}
