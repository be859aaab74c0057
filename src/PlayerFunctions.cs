/*
 * Static helpers keep the player's vital stats in MultiplayerMemory.instance, the shared store
 * that every getter, setter and adder here reads and writes. Each Add method adds the change to
 * the stored value, clamps the sum and writes it back. Health is also copied into the tagged
 * Player's PlayerCombat, and when it reaches zero it drives the death path through chat,
 * PlayerPrefs and PlayerDeath.
 */
using UnityEngine;

public class PlayerFunctions : MonoBehaviour 
{
	public static string GetPlayerGender()
	{
		return MultiplayerMemory.instance.playerCharacter;
	}
	
	public static int GetPlayerHealth()
	{
		return MultiplayerMemory.instance.HealthAmount;
	}

	public static int SetPlayerHealth(int _amt)
	{
		MultiplayerMemory.instance.HealthAmount = _amt;
		// The value is written as given, with no 0 to 100 clamp, and copied to PlayerCombat on the
		// object tagged Player.
		GameObject.FindWithTag("Player").GetComponent<PlayerCombat>().Health = _amt;
		return _amt;
	}
	
	public static int AddPlayerHealth(int amt, string dmgBy)
	{
		// Once dead or won, no more harm
		if(amt < 0 && GameController.instance.PlayerDead)
			return MultiplayerMemory.instance.HealthAmount;
		
		// Example: health 10 with amt -15 gives -5, which the clamp below turns into 0 and so
		// triggers the death branch; 95 plus 20 is capped at 100.
		int r = MultiplayerMemory.instance.HealthAmount + amt;
		
		
		if(r < 1)
			r = 0;
		
		if(r > 100)
			r = 100;
		
		MultiplayerMemory.instance.HealthAmount = r;
		// The Player object may be absent, so the stored value is updated either way and the
		// component only when the object is found.
		if(GameObject.FindWithTag("Player") != null){
			GameObject.FindWithTag("Player").GetComponent<PlayerCombat>().Health = r;
		}
		if(r < 1)
		{
			
			// Only fire and radiation deaths post to local and server chat; every other cause
			// still records KilledByName and runs PlayerDeath.
			if(dmgBy == "fire" || dmgBy == "radiation")
			{
				ChatFunctions.AddChatMessage("game", "You died from " + dmgBy + "!");
				ChatFunctions.AddChatMessageToServer(PhotonNetwork.player.NickName+" has been killed by " + dmgBy + "!");
			}
			
			
			PlayerPrefs.SetString("KilledByName", dmgBy);
			
			PlayerDeath();
		}		
		// This runs after any death handling, so the bars show the clamped value, even zero.
		UIFunctions.UpdatePlayerProgressBars();
		return r;
	}
	
	public static int GetPlayerHunger()
	{
		return MultiplayerMemory.instance.HungerAmount;
	}

	public static int SetPlayerHunger(int _amt)
	{
		MultiplayerMemory.instance.HungerAmount = _amt;
		return _amt;
	}
	
	public static float AddPlayerHunger(int amt)
	{
		// The sum is clamped to 0 to 100 and returned as a float, while the stored value stays an
		// int.
		int r = MultiplayerMemory.instance.HungerAmount + amt;
		
		if(r < 1)
			r = 0;
		else if(r > 100)
			r = 100;
		
		MultiplayerMemory.instance.HungerAmount = r;
		return r;
	}

	public static int GetPlayerThirst()
	{
		return MultiplayerMemory.instance.ThirstAmount;
	}

	public static int SetPlayerThirst(int _amt)
	{
		MultiplayerMemory.instance.ThirstAmount = _amt;
		return _amt;
	}
		
	public static float AddPlayerThirst(int amt)
	{
		int r = MultiplayerMemory.instance.ThirstAmount + amt;
		
		if(r < 1)
			r = 0;
		else if(r > 100)
			r = 100;
		
		MultiplayerMemory.instance.ThirstAmount = r;
		return r;
	}
	
	public static int GetPlayerStamina()
	{
		return MultiplayerMemory.instance.StaminaAmount;
	}
	
	public static int SetPlayerStamina(int _amt)
	{
		MultiplayerMemory.instance.StaminaAmount = _amt;
		return _amt;
	}
	
	public static float AddPlayerStamina(int amt)
	{
		int r = MultiplayerMemory.instance.StaminaAmount + amt;
		
		if(r < 1)
			r = 0;
		else if(r > 100)
			r = 100;
		
		MultiplayerMemory.instance.StaminaAmount = r;
		return r;
	}
	
	public static int GetPlayerTemperature()
	{
		return MultiplayerMemory.instance.TemperatureAmount;
	}

	public static int SetPlayerTemperature(int _amt)
	{
		MultiplayerMemory.instance.TemperatureAmount = _amt;
		return _amt;
	}
	
	public static float AddPlayerTemperature(int amt, bool isInHotArea = false)
	{
		// With isInHotArea the range becomes 100 to 200, except that a sum below 1 still hits the
		// first branch and becomes 0. For example, 90 + 5 in a hot area gives 95, which is raised
		// to 100, and 250 drops to 200.
		int r = MultiplayerMemory.instance.TemperatureAmount + amt;
		
		if(r < 1)
			r = 0;
		else if(r > 100 && isInHotArea == false)
			r = 100;
		else if(r > 200 && isInHotArea == true)
			r = 200;
		else if(r < 100 && isInHotArea == true)
			r = 100;
		
		MultiplayerMemory.instance.TemperatureAmount = r;
		return r;
	}
	
	public static int GetPlayerRadiation()
	{
		return MultiplayerMemory.instance.RadiationAmount;
	}

	public static int SetPlayerRadiation(int _amt)
	{
		MultiplayerMemory.instance.RadiationAmount = _amt;
		return _amt;
	}
	
	public static float AddPlayerRadiation(int amt)
	{
		int r = MultiplayerMemory.instance.RadiationAmount + amt;
		
		if(r < 1)
			r = 0;
		else if(r > 100)
			r = 100;
		
		MultiplayerMemory.instance.RadiationAmount = r;
		return r;
	}
	
	
	
	public static void PlayerDeath()
	{
		AudioClip deathSound;
		
		// Any value other than "male" selects the female clip.
		if(GetPlayerGender()=="male")
		{
			deathSound = Resources.Load("Sounds/Player/ManDie") as AudioClip;
		}else{
			deathSound = Resources.Load("Sounds/Player/FemaleDie") as AudioClip;
		}
		AudioSource.PlayClipAtPoint(deathSound, Camera.main.transform.position);
		
		// Sets GameController's pausedInput flag, then asks MainMenuManager on the _Manager object
		// to show the Death window panel.
		GameController.instance.pausedInput=true;
		GameObject.Find("_Manager").GetComponent<MainMenuManager>().ToggleWindowPanel(string.Empty,string.Empty,"Death",string.Empty);
	}
}
