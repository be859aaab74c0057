/*
 * Shows Unity Ads videos. ShowRewardAd plays the rewardedVideo placement and pays out in
 * FuelRewardCallBack. ShowVideoAd plays a plain video unless the RemovedAds preference is 1. Both
 * go through the general ShowVideoAd overload, which initializes the ad service if needed and
 * shows the ad only when the placement is ready; otherwise nothing is shown and no callback runs.
 * Rewards either add the last game's coins once when IsDoubleCoins is set, or give 500 coins
 * through the Coins object.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class RewardAds : MonoBehaviour
{        
        private string gameID = "YOUR_GAME_ID";

        public void ShowRewardAd()
        {
                // Unlike the plain video, this path does not check RemovedAds, so rewards stay
                // available after ads are removed.
                ShowVideoAd(FuelRewardCallBack, "rewardedVideo");
        }


        public void ShowVideoAd()
        {
                
        if(PlayerPrefs.GetInt("RemovedAds")==1)
        return;
                 ShowVideoAd(null, "video");
        }

        /// shows a video ad if the ad is ready. leaving zone empty defaults to video. callBackAction is null by default.
        public void ShowVideoAd(System.Action<ShowResult> adCallBackAction = null, string zone = "")
        {
                if (string.IsNullOrEmpty(zone))
                {
                        zone = null;
                }

                ShowOptions options = new ShowOptions();

                if (adCallBackAction == null)
                {
                        // Without a callback from the caller, the default handler runs, and it
                        // only resets the time scale.
                        options.resultCallback = DefaultAdCallBackHandler;
                }
                else
                {
                        options.resultCallback = adCallBackAction;
                }             

                if (Advertisement.isInitialized == false)
                {
                        // The second argument turns on test mode.
                        Advertisement.Initialize(gameID, true);
                }

                if (Advertisement.IsReady(zone))
                {
                        Advertisement.Show(zone, options);
                }
                else
                {
 
                }

        }

        private void DefaultAdCallBackHandler(ShowResult result)
        {
                // All three results set normal game speed, so a pause made before the ad is undone
                // whatever the outcome.
                switch (result)
                {
                        case ShowResult.Finished:
                                Time.timeScale = 1;
                                break;
                      
                        case ShowResult.Failed:
                                Time.timeScale = 1;
                                break;
                      
                        case ShowResult.Skipped:
                                Time.timeScale = 1;
                                break;
                }
        }

        /// currently used to stop time and pause audio while ad is showing
        private IEnumerator WaitForAdEditor()
        {
                // The prior time scale is saved so it can be restored once the ad closes.
                float currentTimescale = Time.timeScale;
                Time.timeScale = 0f;
                
                AudioListener.pause = true;

                yield return null;

                while (Advertisement.isShowing)
                {
                        yield return null;
                }

                AudioListener.pause = false;
                // A saved scale of 0 is replaced by 1, so the game is not left paused after the
                // ad.
                if (currentTimescale > 0f)
                {
                        Time.timeScale = currentTimescale;
                }
                else
                {
                        Time.timeScale = 1f;
                }
        }

        /// correct code to use for awarding the player after watching a video. note: this does not include the use of coroutines to stop the game while the ad is displaying
        /// and does not include muting the game audio. forward these to custom functions.
        private void FuelRewardCallBack(ShowResult showResult)
        {       
                switch (showResult)
                {
                        case ShowResult.Finished:
				if(ObscuredPrefs.GetBool("IsDoubleCoins"))
				{
					// The bonus adds LastGameCoins to GameCoins once and then clears the flag; for
					// example, 1200 stored plus 300 from the last game gives 1500.
					int coinsCount = ObscuredPrefs.GetInt("GameCoins")+ObscuredPrefs.GetInt("LastGameCoins");
					ObscuredPrefs.SetInt("GameCoins",coinsCount);
                                	UIFunctions.DoStatusBarWarning("You have been rewarded an extra " + ObscuredPrefs.GetInt("LastGameCoins").ToString() + " coins!");
					ObscuredPrefs.SetBool("IsDoubleCoins",false);
				}else
				{
				UIFunctions.DoStatusBarWarning("You have been rewarded 500 coins.");
				// Needs a scene object named Coins with a CoinsManager, which adds the 500 coins.
				GameObject.Find("Coins").GetComponent<CoinsManager>().AddRemoveCoins(500);
				}

                                break;

                        // Failed or skipped views give no reward.
                        case ShowResult.Failed:
                                break;

                        case ShowResult.Skipped:
                                break;

                        default:
                                break;
                }

        }


}
