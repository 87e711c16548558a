/*
 * Reports gameplay, purchase, ad and social events to two analytics backends. Each Send method
 * packs its arguments into a dictionary of named parameters and passes it to SendEvent, which logs
 * the same event name and parameters to Flurry and then to Unity Analytics. Awake claims the
 * static inst slot and, when IsEnabled allows, starts the Flurry session. The static Send methods
 * don't use inst and call Flurry.Instance directly. Some buy methods also call d2dInAppPurchase
 * before the event and skip that call when ads is true.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;
using FlurryAnalytics;

public class GameAnalytics : MonoBehaviour {
    /// <summary>
    /// Set once by the first component to wake; a second component leaves it unchanged and skips
    /// the Flurry setup.
    /// </summary>
    public static GameAnalytics inst { get; private set; }
    void Awake()
    {
        // Returning early here keeps a second component from starting another Flurry session.
        if (inst != null) return;
        inst = this;
        if(IsEnabled())
        {
            InitializeFlurry();
            InitializeDev2Dev();
        }
        
    }

    void InitializeFlurry()
    {
        // When Flurry.Instance is missing, only an error is logged and no session is started.
        if(Flurry.Instance)
        {
            Flurry.Instance.StartSession(
                "FLURRY_IOS_API_KEY", //iOS
                "FLURRY_ANDROID_API_KEY" //Android
                );
        }
        else
        {
            Debug.LogError("FlurryAnalytics.Flurry.Instance == null");
        }
    }

    void InitializeDev2Dev()
    {
        
    }

    /// <summary>
    /// This is the single gate read by Awake, both SendEvent overloads and d2dCompleteTutorial.
    /// Returning false stops every call to Flurry and Unity Analytics in this class, including the
    /// session start.
    /// </summary>
    static bool IsEnabled()
    {
        return true;
    }

    //
    // -= EVENTS =-
    // 

    public static void SendStartLevel(int levelNum, int tryCount, int day, int orientation)
    {
        // One level start yields two separate events: LEVEL_START carries the try count and
        // orientation, and LEVEL_DAY pairs the level with day.
        SendEvent("LEVEL_START", new Dictionary<string, object> {
            { "Level", levelNum },
            { "TryCount", tryCount },
	        { "orientation", orientation }
        });
        SendEvent("LEVEL_DAY", new Dictionary<string, object> {
            { "Level", levelNum },
            {"Day", day}
        });
    }

    public static void SendQuitLevel(int levelNum, int tryCount, int stepsCount, int countMovesBuy)
    {
        SendEvent("LEVEL_QUIT", new Dictionary<string, object> {
            { "Level", levelNum },
            { "TryCount", tryCount },
            { "StepsCount", stepsCount },
            { "CountMovesBuy", countMovesBuy }
        });
    }

    public static void SendCompleteLevel(int levelNum, int tryCount, int stepsCount, int leftSteps, int countMovesBuy, int moneysUsed, int totalMoneys, int orientation)
    {
        // LEVEL_COMPLETE carries eight parameters. orientation appears here and on LEVEL_START but
        // not on LEVEL_QUIT or LEVEL_LOSE.
        SendEvent("LEVEL_COMPLETE", new Dictionary<string, object> {
            { "Level", levelNum },
            { "TryCount", tryCount },
			{ "StepsCount", stepsCount },
            { "LeftSteps", leftSteps },
            { "CountMovesBuy", countMovesBuy },
            { "MoneysUsed", moneysUsed },
			{ "TotalMoneys", totalMoneys },
			{ "orientation", orientation }
        });
    }

    public static void SendLoseLevel(int levelNum, int tryCount, int stepsCount, int leftGoalsTotal, int countMovesBuy, int moneysUsed,int totalMoneys) {
		// LEVEL_LOSE reports LeftGoalsTotal where the complete event reports LeftSteps, and it has
		// no orientation.
		SendEvent("LEVEL_LOSE", new Dictionary<string, object>{
			{ "Level", levelNum },
			{ "TryCount", tryCount },
			{ "StepsCount", stepsCount },
			{ "LeftGoalsTotal", leftGoalsTotal },
			{ "CountMovesBuy", countMovesBuy },
			{ "MoneysUsed", moneysUsed },
			{ "TotalMoneys", totalMoneys }
		});
    }

    public static void SendBuyMoves(int levelNum, int tryCount, int stepsCount, int countMovesBuy, int price)
    {
        // The purchase hook gets stepsCount as the amount bought and "coins" as the currency. The
        // event itself records countMovesBuy as a separate parameter.
        d2dInAppPurchase("moves", "moves", stepsCount, price, "coins");
        SendEvent("BUY_MOVES", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "TryCount", tryCount },
            { "StepsCount", stepsCount },
            { "Price", price },
            { "CountMovesBuy", countMovesBuy }
        });
	}

    public static void SendUseStartBonus(int levelNum, int tryCount, string bonusName)
    {
        SendEvent("USE_START_BONUS", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "TryCount", tryCount },
            { "BonusName", bonusName }
        });
    }

    public static void SendUseBonus(int levelNum, int tryCount, int stepsCount, string bonusName)
    {
        SendEvent("USE_BONUS", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "TryCount", tryCount },
			{ "StepsCount", stepsCount },
            { "BonusName", bonusName }
        });
    }

    public static void SendBuyLifes(int level,int lifes,int price, bool ads = false) {
        // When ads is true, the purchase hook is skipped, but BUY_LIFES is still sent with Ads set
        // to true, so both paths share one event name.
        if(ads == false)
        {
            d2dInAppPurchase("lifes", "lifes", lifes, price, "coins");
        }
        SendEvent("BUY_LIFES", new Dictionary<string, object>{
            {"Level",level},
            {"Lifes",lifes},
            {"Price",price},
            {"Ads",ads}
        });
    }

	public static void SendBuyBonus(int levelNum, int tryCount, int stepsCount, string bonusName, int bonusCount, int price, bool ads)
    {
        // bonusName serves as the purchase id and "bonus" as its type. bonusCount reaches the hook
        // but is not among the BUY_BONUS parameters.
        if (ads == false)
        {
            d2dInAppPurchase(bonusName, "bonus", bonusCount, price, "coins");
        }
		SendEvent("BUY_BONUS", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "TryCount", tryCount },
			{ "StepsCount", stepsCount },
            { "BonusName", bonusName },
            { "Price", price },
			{ "Ads", ads }
        });
    }

	public static void SendBuyCoins(int levelNum, int tryCount, int stepsCount, int countCoins, float price, bool ads = false)
	{
		// Coin purchases report under PURCHASE_SUCCESS rather than a BUY_ name. Price is a float
		// here, while the other methods take int prices.
		SendEvent("PURCHASE_SUCCESS", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "TryCount", tryCount },
			{ "StepsCount", stepsCount },
			{ "Coins", countCoins },
			{ "Price", price },
			{ "Ads", ads }
		});
	}

	public static void SendRewardCoins(int levelNum, int tryCount, int stepsCount, int countCoins) {
		SendEvent("REWARDED_COIN", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "TryCount", tryCount },
			{ "StepsCount", stepsCount },
			{ "Coins", countCoins }
		});
	}

	public static void SendRewardSteps(int levelNum, int loseStep, int totalMoney) {
		SendEvent("REWARDED_STEPS", new Dictionary<string, object> {
			{ "Level", levelNum },
			{ "LoseStep", loseStep },
			{ "TotalMoney", totalMoney }
		});
	}

    public static void SendUseRoulette(int level,int price) {
        SendEvent("USE_ROULETTE", new Dictionary<string, object> {
			{ "Level", level },
            { "Price", price }
        });
    }

    public static void SendUseMagicBox(int level,int price) {
        SendEvent("USE_MAGIC_BOX", new Dictionary<string, object> {
			{ "Level", level },
            { "Price", price }
        });
    }

    public static void SendRate(int rate) {
        SendEvent("SEND_RATE", new Dictionary<string, object> {
            { "Rate", rate }
        });
    }

    public static void SendFBLogin(int complete,int offer) {
        SendEvent("FB_LOGIN", new Dictionary<string, object> {
            {"complete",complete},
            {"offer",offer}
        });
    }

	public static void SendFBInvite(int friends, int offer)
	{
		SendEvent("FB_INVITE", new Dictionary<string, object> {
			{ "friends", friends },
			{ "offer", offer }
		});
	}

	public static void SendFBShare(int offer)
	{
		SendEvent("FB_SHARE", new Dictionary<string, object> {
			{ "offer", offer }
		});
	}

	public static void SendVKShare(int offer) {
		SendEvent("VK_SHARE", new Dictionary<string, object> {
			{ "offer", offer }
		});
	}

    public static void SendRateLater()
    {
        // This is the only event in the class sent with no parameters, through the one-argument
        // SendEvent.
        SendEvent("RATE_LATER");
    }

    public static void SendIOSNotification(int Alert,int Badge,int Sound)
    {
        // The three flags collapse into one boolean that is true if any of them is nonzero; for
        // example, (0, 0, 1) gives true and (0, 0, 0) gives false.
        SendEvent("IOS_NOTIFICATION", new Dictionary<string, object> {
            { "enabled", (Alert != 0 || Badge != 0 || Sound != 0) }
        });
    }

    public static void SendIOSNotificationSecond(bool enabled)
    {
        // Here enabled is sent as the int 1 or 0, whereas IOS_NOTIFICATION sends a bool.
        SendEvent("IOS_NOTIFICATION_SECOND", new Dictionary<string, object> {
            { "enabled", enabled?1:0 }
        });
    }
	
	public static void SendInterstitialAdStart(int level) {
		SendEvent("INTERSTITIAL_AD_START", new Dictionary<string, object> {
			{ "level", level }
		});
	}

	public static void SendInterstitialAdComplete(int level) {
		SendEvent("INTERSTITIAL_AD_COMPLETE", new Dictionary<string, object> {
			{ "level", level }
		});
	}

	public static void SendTakePrize(string prize) {
		SendEvent("TAKE_PRIZE", new Dictionary<string, object> {
			{ "Prize", prize }
		});
	}

	public static void SendTakeTaskReward(int level, string reward, string taskName, int taskLevel, int totalMoney) {
		SendEvent("TAKE_TASK_REWARD", new Dictionary<string, object> {
			{ "Level", level },
			{ "Reward", reward },
			{ "Task", taskName },
			{ "TaskLevel", taskLevel },
			{ "TotalMoney", totalMoney }
		});
	}

    public static void SendShowAd(int isHasAd, string adType) {
        SendEvent("SHOW_AD", new Dictionary<string, object> {
            {"isHasAd", isHasAd},
            {"adType", adType}
        });
    }

    public static void SendAdEarn(int count, string type) {
        SendEvent("AD_EARN", new Dictionary<string, object> {
            {"count", count},
            {"type", type}
        });
    }

    /// <summary>
    /// PURCHASE_START and PURCHASE_FAIL carry productID. The success event from SendBuyCoins
    /// carries coin count and price instead.
    /// </summary>
    public static void SendPurchaseStart(int level, string productID) {
        SendEvent("PURCHASE_START", new Dictionary<string, object> {
            {"level", level},
            {"productID", productID}
        });
    }

    public static void SendPurchaseFail(int level, string productID) {
        SendEvent("PURCHASE_FAIL", new Dictionary<string, object> {
            {"level", level},
            {"productID", productID}
        });
    }

    public static void SendPurchaseRestoreStart(int level) {
        SendEvent("PURCHASE_RESTORE_START", new Dictionary<string, object> {
            {"level", level},
        });
    }

    public static void SendPurchaseRestoreSuccess(int level) {
        SendEvent("PURCHASE_RESTORE_SUCCESS", new Dictionary<string, object> {
            {"level", level},
        });
    }

    public static void SendPurchaseRestoreFail(int level) {
        SendEvent("PURCHASE_RESTORE_FAIL", new Dictionary<string, object> {
            {"level", level},
        });
    }

    public static void SendPurchaseValidateFail(int level) {
        SendEvent("PURCHASE_VALIDATE_FAIL", new Dictionary<string, object> {
            {"level", level},
        });
    }

    //
    // -= CUSTOM EVENTS =-
    //

    public static void SendEvent(string eventName)
    {
        // Both backends receive the same event name, Flurry first and then Unity Analytics.
        if (!IsEnabled()) return;
        Flurry.Instance.LogEvent(eventName);
        Analytics.CustomEvent(eventName);
    }

    public static void SendEvent(string eventName, Dictionary<string, object> parameters)
    {
        if (!IsEnabled()) return;
        // A null dictionary falls back to the bare event instead of being passed on to either
        // backend.
        if (parameters == null)
        {
            SendEvent(eventName);
            return;
        }
        Flurry.Instance.LogEvent(eventName, parameters);
        Analytics.CustomEvent(eventName, parameters);
    }

    // =-= Device2Device =-= 

    public static void d2dLevelUp(int newLevelNum, string currencyName, int currencyValue)
    {
    }

    public static void d2dCurrencyAccrual(int amount, string currencyName, bool purchased)
    {
    }

    public static void d2dInAppPurchase(string purchaseId, string purchaseType, int purchaseAmount, int purchasePrice, string purchaseCurrency)
    {
    }

    public static void d2dRealPayment(string paymentId, float inAppPrice, string inAppName, string inAppCurrencyISOCode)
    {
    }

    public static void d2dCompleteTutorial(int tutorialStep)
    {
        if (IsEnabled())
        {
            // Tutorial completion goes to Flurry only, not to Unity Analytics. It bypasses
            // SendEvent, so it checks IsEnabled itself.
            Flurry.Instance.LogEvent("COMPLETE_TUTORIAL", new Dictionary<string, object> {
            { "step", tutorialStep }
            });
        }
    }
}
