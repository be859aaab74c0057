/*
 * Shrinks a circular safe zone around center from StartingRadDistance to EndingRadDistance over
 * TimeToShrink seconds. How far inside the edge the main camera is sets the blend of fog, sky
 * colour and ambient or radiation audio. The same depth gives a level from 0 to 7 that deals
 * radiation damage once per second through PlayerFunctions and flags the Player component while it
 * applies. It also feeds the radius to the minimap, shows the minutes left and posts a periodic
 * chat warning.
 */
using UnityEngine;

public class RadiationController : MonoBehaviour
{

	public float StartingRadDistance=1500;
	public float EndingRadDistance=50;

	public float TimeToShrink=100;
	public float currentShrinkTime;

	public float fogDistance=500;
	public Vector3 center=new Vector3(1024,0,1024);

    private Transform camTrans;

    public Color noFogColor= new Color32(157,183,192,255);
    public float noFogStart=1000;
    public float noFogEnd=4000;

	public Color fullFogColor= new Color32(241,255,0,255);
	public float fullFogStart=-300;
	public float fullFogEnd=1000;

    public Gradient noFogSkyGradient;
    public Gradient fullFogSkyGradient;
    private TOD_Sky domeSky;

    public float oldCamFogDistance = 9999;
    public float transitionSize = 80;

    private AudioSource camSource;
    public AudioClip[] RadiationSounds;
    public AudioClip dayAmbient;
    private int SoundNumber;

	private float secondsPerDamage=1;
	private float lastDamageTime;

	private float nextWarningTime=2;
	private float warningIntervalTime=1200;



    // Use this for initialization
    void Start()
    {
        camTrans = Camera.main.transform;

        domeSky = GameObject.Find("Sky Dome").GetComponent<TOD_Sky>();
        camSource = Camera.main.GetComponent<AudioSource>();
        _playerManager = GameObject.Find("_PlayerManager").GetComponent<Player>();

		fogDistance=StartingRadDistance;
    }

	private bool wasInRadZone;

	private Player _playerManager;

	public UnityEngine.UI.Text TimeLeftText;

    // Update is called once per frame
    void Update()
    {
		currentShrinkTime+=Time.deltaTime;
		// The clamp holds the radius at EndingRadDistance after TimeToShrink; with the defaults
		// 1500, 50 and 100 s, the radius at 50 s is 775.
		fogDistance=Mathf.Lerp(StartingRadDistance,EndingRadDistance,Mathf.Clamp01(currentShrinkTime/TimeToShrink));

		Minimap.instance.radiationRadius = fogDistance;

        Vector3 camWithoutY = new Vector3(camTrans.position.x, 0, camTrans.position.z);

        float distanceFromRadCenter = (center-camWithoutY).magnitude;

        // A positive value is the depth inside the zone; zero or less means the camera is in the
        // fog.
        float differenceDistance = fogDistance - distanceFromRadCenter;

        if (differenceDistance > transitionSize) {

            RenderSettings.fogColor = noFogColor;
            RenderSettings.fogStartDistance = noFogStart;
            RenderSettings.fogEndDistance = noFogEnd;
			camSource.clip=dayAmbient;
			if(!camSource.isPlaying)
			{
				camSource.Play();
			}
        }
        else if (differenceDistance <= 0)
        {
            RenderSettings.fogColor = fullFogColor;
            RenderSettings.fogStartDistance = fullFogStart;
            RenderSettings.fogEndDistance = fullFogEnd;
            SoundNumber = 7;
        }
        else
        {
            // In the band, t = differenceDistance / transitionSize runs from 0 at the edge to 1 on
            // the inner side. For example, 40 units inside with a size of 80 gives t = 0.5,
            // halfway between the full-fog and clear colours and distances.
            RenderSettings.fogColor = Color32.Lerp(fullFogColor, noFogColor, differenceDistance / transitionSize);
        
            GradientColorKey[] newColorKeys = new GradientColorKey[2];
            newColorKeys[0].color = Color32.Lerp(fullFogSkyGradient.colorKeys[0].color,noFogSkyGradient.colorKeys[0].color,differenceDistance / transitionSize);
            newColorKeys[0].time = 0.0f;
            newColorKeys[1].color = Color32.Lerp(fullFogSkyGradient.colorKeys[1].color, noFogSkyGradient.colorKeys[1].color, differenceDistance / transitionSize);
            newColorKeys[1].time = 1.0f;

			GradientAlphaKey[] newAlphaKeys = new GradientAlphaKey[2];
            newAlphaKeys[0].alpha = 1.0f;
            newAlphaKeys[0].time = 0.0f;
            newAlphaKeys[1].alpha = 1.0f;
            newAlphaKeys[1].time = 1.0f;

            domeSky.Day.SkyColor.SetKeys(newColorKeys, newAlphaKeys);

			RenderSettings.fogStartDistance=Mathf.Lerp(fullFogStart,noFogStart,differenceDistance / transitionSize);
			RenderSettings.fogEndDistance=Mathf.Lerp(fullFogEnd,noFogEnd,differenceDistance / transitionSize);


			// 1.66667 / 0.125 is about 13.33, so with a size of 80 the scaled depth is depth / 6.
			// Depth 3 gives ceil(0.5) - 1 = 0, so level 7; depth 40 gives ceil(6.67) - 1 = 6, so
			// level 1; depth 45 clamps to 7, so level 0.
			SoundNumber=7-Mathf.Clamp(Mathf.CeilToInt(differenceDistance*1.66667f/(transitionSize*0.125f))-1,0,7);
			// Levels 5 to 7 use the matching radiation clip; below 5, the day ambient plays at 0.5
			// volume.
			if(SoundNumber>=5)
			{
				camSource.clip=RadiationSounds[SoundNumber];
			}

			camSource.volume=0.2f;

			if(SoundNumber<5)
			{
				camSource.clip=dayAmbient;
				camSource.volume=0.5f;
				if(!camSource.isPlaying)
				{
					camSource.Play();
				}
			}
			else
			{
				if(!camSource.isPlaying)
				{

					// A stopped radiation clip restarts only within 60% of the band from the edge,
					// which is 48 units with the default size.
					if(differenceDistance<transitionSize*0.6f)
					{
						camSource.volume=0.2f;
						camSource.Play();
					}
				}
			}

        }

		if (this.TimeLeftText!=null)
		{
			// Whole minutes, rounded down and never below 0; for example, 150 s remaining shows as
			// 2.
			int minutesLeft=Mathf.Max(0,(int)((TimeToShrink-currentShrinkTime)/60.0f));
			this.TimeLeftText.text="Time remaining: "+minutesLeft.ToString()+" mins";
		}



		// damage player if in the radiation zone
		if (this.lastDamageTime < Time.time){
			// get amount of dmg to do 

			int dmgAmt = 0;
			// Levels 3 and 4 deal 1 damage, levels 5 and 6 deal 2, and level 7 deals 5; levels 0
			// to 2 deal none.
			if (this.SoundNumber == 3 && SoundNumber < 5){
				dmgAmt = 1;
			}
			else if (this.SoundNumber == 4){
				dmgAmt = 1;
			}
			else if (this.SoundNumber == 5){
				dmgAmt = 2;
			}
			else if (this.SoundNumber == 6){
				dmgAmt = 2;
			}
			else if (this.SoundNumber == 7){
				dmgAmt = 5;
			}
			
			// well.. damage ourselves ;)
			if ( dmgAmt > 0 &&  playerDied==false ){

				PlayerFunctions.AddPlayerRadiation(-dmgAmt);

				// Because && short-circuits, health is reduced only once radiation is below 1.
				// After playerDied is set, no further radiation damage is dealt.
				if ( PlayerFunctions.GetPlayerRadiation () < 1 && PlayerFunctions.AddPlayerHealth (-dmgAmt, "radiation") < 1){
					playerDied=true;
				}

				this.wasInRadZone = true;
				this._playerManager.IsInRadiation = true;
			}
			else{
				if (this.wasInRadZone) this._playerManager.IsInRadiation = false;
			}

			lastDamageTime = Time.time + secondsPerDamage;
		}



		// Crossing the 60% mark inward starts the first radiation clip, and crossing it outward
		// pauses the audio. oldCamFogDistance holds the previous frame's depth so the crossing can
		// be detected.
		if (oldCamFogDistance> transitionSize*0.6f && differenceDistance<=transitionSize*0.6f)
		{
			camSource.clip=RadiationSounds[0];
			if(!camSource.isPlaying)
			{
				camSource.Play();
			}
		}
		else if(oldCamFogDistance<=transitionSize*0.6f && differenceDistance> transitionSize*0.6f)
		{
			if(camSource.isPlaying)
			{
				camSource.Pause();
			}
		}

		oldCamFogDistance=differenceDistance;

		// show warning message periodically
		if ( Time.time > this.nextWarningTime){
			ChatFunctions.AddChatMessage("system", "WARNING: The radiation fog is approaching..");
			this.nextWarningTime = Time.time + this.warningIntervalTime;
		}

    }

    bool playerDied = false;


}
