/*
 * Holds tuning values for ads, prices, timing and unlock levels, reached through the static inst.
 * Awake registers the first instance and hooks Start to RemoteSettings updates. As a result, the
 * ad values are overwritten on start and again on each update.
 */
using UnityEngine;

public class Params : MonoBehaviour
{
	public static Params inst { get; private set; }

	public int rouletteTimeSpinFree;

	[Header("Ad")]	public int videoAdCoins;
	public int videoAdLimit;
	public int interstitialAdLimit;

    [Header("Anim Curve")]	public AnimationCurve doubleBubbleCurve;

	public int priceSteps = 10;
	public int priceStepsNext = 5;
	public int stepsAddOfBuy = 3;
    public int addStepsByBonus = 5;
    public float fadingSoundTimeFx = 1;
	public int priceFirstUnlock = 30;
	public int priceUnlockNext = 10;
	public int chestTimeSpawnFree = 30;
	public int interstitialLoseCan = 20;
	public int interstitialLoseRest = 2;

	[Header("Game")]
	public float swapTimeFX = 0.2f;
	public float startFallAccel = 5;
	public float fallAccel = 25;
	public float fallSpeedMax = 15;
	public float hintTime = 3;
	public float summaryShowDelay = 1.75f;
    public float spillFieldDelay = 0.5f;
	public float showOutStepDelay = 0.3f;
	public float startBonusDelay = 0.3f;
	public float startBonusBeetwinDelay = 0.3f;
	
	[Header("Map")]
	public float startSelectLevelDelay = 1;
	public float newLevelFxDelay = 0.5f;
	public float mapMoveFxTime = 0.5f;
	
	[Header("Comics")]
	public float comicsTimeSlideNext = 3;

	[Header("Tutorial")]
	public float tutorialLockScreenDelay = 1;

	[Header("Unlock")]
	public int unlockLevelRoulette = 22;
	public int unlockLevelChest = 22;

	void Awake()
	{
		// Later instances leave inst untouched and do not subscribe.
		if( inst != null )
			return;

		inst = this;

		RemoteSettings.Updated += Start;
	}

	public int GetPriceSteps( int tryCount )
	{
		// The price grows linearly with tries: the defaults give 10, 15 and 20 for tries 0, 1 and
		// 2.
		return priceSteps + tryCount * priceStepsNext;
	}

    void Start()
    {
		// Each current value is the fallback, so keys absent from remote settings keep the
		// inspector value.
		videoAdCoins = RemoteSettings.GetInt("videoAdCoins", videoAdCoins);
		videoAdLimit = RemoteSettings.GetInt("videoAdLimit", videoAdLimit);
		interstitialAdLimit = RemoteSettings.GetInt("interstitialAdLimit", interstitialAdLimit);
		
		interstitialLoseCan = RemoteSettings.GetInt("interstitialLoseCan", interstitialLoseCan);
		interstitialLoseRest = RemoteSettings.GetInt("interstitialLoseRest", interstitialLoseRest);
    }
}
