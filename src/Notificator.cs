/*
 * Schedules Android local notifications when the app is paused, and cancels all of them on resume
 * and at startup, so they fire only while the game is in the background. On pause it queues a
 * lives-full reminder, reminders for two unlock times stored in GameSave, return reminders from 3
 * to 30 days, and warnings before an active coin offer ends. Every delay is raised to at least
 * half an hour.
 */
using System;
using UnityEngine;

using I2.Loc;

public class Notificator : MonoBehaviour
{
	public static Notificator inst { get; private set; }

	/// <summary>
	/// In seconds: 30 minutes.
	/// </summary>
	const double MIN_TIME = 60 * 30;
	void Awake()
	{
		if (inst != null)
			return;

		inst = this;

		Cancel();
	}

	public void ScheduleLocal(double delay, string title, string alertBody)
	{
		if (delay < MIN_TIME)
			delay = MIN_TIME;

		var nParams = new SimpleAndroidNotifications.NotificationParams
		{
			Id = SimpleAndroidNotifications.NotificationIdHandler.GetNotificationId(),
			Delay = TimeSpan.FromSeconds(delay),
			Title = title,
			Message = alertBody,
			Sound = true,
			Vibrate = true,
			Light = true,
			SmallIcon = SimpleAndroidNotifications.NotificationIcon.Return,
			LargeIcon = "app_icon",
			ExecuteMode = SimpleAndroidNotifications.NotificationExecuteMode.Inexact
		};

		SimpleAndroidNotifications.NotificationManager.SendCustom(nParams);
	}

	public void Cancel()
	{
		SimpleAndroidNotifications.NotificationManager.CancelAll();
	}

	private void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (GameSave.inst.isFullLife == false)
			{
				long remainTime = GameSave.inst.timeNextLife - GameSave.GetRealTime();
				// Each life still missing after the next one takes a full period. Example: maxLife
				// 5 with 2 lives and 8 minutes to the next gives 8 + 2 × 20 = 48 minutes.
				int allTime = GameSave.inst.timeGotLife * (GameSave.inst.maxLife - GameSave.inst.numLife - 1);
				
				TimeSpan allTimeSpan = TimeSpan.FromMilliseconds(remainTime + allTime);
				ScheduleLocal(allTimeSpan.TotalSeconds, string.Empty, LocalizationManager.GetTermTranslation("nm_life_full"));
			}


			// These keys hold invariant-culture date strings in GameSave's string store; an empty
			// key schedules nothing.
			AddScheduleBySaveData("rl_time", "nm_roulette");
			AddScheduleBySaveData("bh_time", "nm_chest");

            ScheduleLocal(TimeSpan.FromDays(3).TotalSeconds, string.Empty, GetRandomDayMessage());
            ScheduleLocal(TimeSpan.FromDays(7).TotalSeconds, string.Empty, GetRandomDayMessage());
            ScheduleLocal(TimeSpan.FromDays(14).TotalSeconds, string.Empty, GetRandomDayMessage());
            ScheduleLocal(TimeSpan.FromDays(20).TotalSeconds, string.Empty, GetRandomDayMessage());
            ScheduleLocal(TimeSpan.FromDays(30).TotalSeconds, string.Empty, GetRandomDayMessage());

			if (Game.OffersManager.inst)
			{
				var offerData = Game.OffersManager.inst.GetCoinsOffer();
				if (offerData != null)
				{
					// Warnings go out 1 and 3 hours before the offer ends. Each needs half an hour
					// of lead, because ScheduleLocal would stretch a shorter delay to 30 minutes.
					if(offerData.GetSpan().TotalHours>=1.5)
					{
						AddScheduleWithTranslate(offerData.GetTimeComplete().AddHours(-1), "nm_offer_sale1");
					}
					if (offerData.GetSpan().TotalHours >= 3.5)
					{
						AddScheduleWithTranslate(offerData.GetTimeComplete().AddHours(-3), "nm_offer_sale2");
					}
				}
				
			}
		}
		else
		{
			Cancel();
		}
	}

    string GetRandomDayMessage()
    {
        // Random.Range with int bounds excludes the upper one, so the key ends in 0, 1 or 2.
        string key = "nm_day" + UnityEngine.Random.Range(0, 3);
        return LocalizationManager.GetTermTranslation(key);
    }

	void AddScheduleBySaveData(string key, string messge)
	{
		string saveStr = GameSave.GetData(key, string.Empty);
		if (!string.IsNullOrEmpty(saveStr))
		{
			AddScheduleWithTranslate(DateTime.Parse(saveStr, System.Globalization.CultureInfo.InvariantCulture), messge);
		}
	}

	void AddScheduleWithTranslate(DateTime unlockDataTime, string messge)
	{
		DateTime nowDataTime = GameController.timeNow;
		// Unlock times at or before now are dropped.
		if (unlockDataTime > nowDataTime)
		{
			TimeSpan timeToUnlock = unlockDataTime - nowDataTime;
			ScheduleLocal(timeToUnlock.TotalSeconds, string.Empty, LocalizationManager.GetTermTranslation(messge));
		}
	}
}
