/*
 * Tracks timed coin offers that open when the player first completes a set level. Each OfferData
 * keeps only its start time, which is persisted as a string in GameSave's store under the offer
 * name. An offer is active from Start until delayMinutes later, measured by
 * GameController.timeNow. OffersManager holds the fixed offers in a dictionary, and GameSave calls
 * its Load and Save. It starts a new offer only when none is active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class OfferData
    {
        public string name;
        public float delayMinutes;
        public int needLevel;

        /// <summary>
        /// MinValue marks an offer that was never started; IsStarted tests for it.
        /// </summary>
        DateTime _startDate = DateTime.MinValue;

        public DateTime startedTime
        {
            get
            {
                return _startDate;
            }
        }

        public void Start()
        {
            _startDate = GameController.timeNow;
            Save();
        }

        public bool IsStarted()
        {
            return _startDate != DateTime.MinValue;
        }

        public bool IsDone()
        {
            // Example: started at 10:00 with delayMinutes 720, it is done once the clock passes
            // 22:00. A never-started offer also counts as done, because MinValue plus the delay is
            // long past.
            return GameController.timeNow > _startDate.AddMinutes(delayMinutes);
        }

        public bool IsActive()
        {
            return IsStarted() && !IsDone();
        }

        public DateTime GetTimeComplete()
        {
            return _startDate.AddMinutes(delayMinutes);
        }

        /// <summary>
        /// Negative once the completion time has passed.
        /// </summary>
        public TimeSpan GetSpan()
        {
            return GetTimeComplete() - GameController.timeNow;
        }

        public void Save()
        {
            // Written and read back in the invariant culture; unparsable text resets to not started.
            GameSave.SetData(name, _startDate.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void Load()
        {
			string data = GameSave.GetData(name, string.Empty);
			if (string.IsNullOrEmpty(data) || !DateTime.TryParse(data, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _startDate))
			{
				_startDate = DateTime.MinValue;
			}
        }


    }

    public class OffersManager : MonoBehaviour
    {
        public static OffersManager inst { get; private set; }
        Dictionary<string, OfferData> _offers = new Dictionary<string, OfferData>();

        /// <summary>
        /// Only the first instance registers itself and fills the table. A later duplicate returns
        /// early and stays empty.
        /// </summary>
        void Awake()
        {
            if (inst != null)
            {
                return;
            }

            inst = this;

            // Keys must run coins_offer0, 1, 2 with no gaps, because the loops below stop at the
            // first missing index.
            _offers.Add("coins_offer0", new OfferData { name = "coins_offer0", delayMinutes = 720, needLevel = 20 });
            _offers.Add("coins_offer1", new OfferData { name = "coins_offer1", delayMinutes = 720, needLevel = 40 });
            _offers.Add("coins_offer2", new OfferData { name = "coins_offer2", delayMinutes = 720, needLevel = 60 });
        }

        /// <summary>
        /// Example: completing level 40 starts coins_offer1. Nothing starts while another offer is
        /// active, and an offer that was already started is not restarted.
        /// </summary>
        public void OnLevelComplete(int level)
        {
            if (GetCoinsOffer() != null)
            {
                return;
            }
            int i = 0;
            for (; ; ++i)
            {
                var data = GetOffer("coins_offer" + i);
                if (data == null)
                {
                    break;
                }
                if (data.needLevel == level)
                {
                    if (!data.IsStarted())
                    {
                        data.Start();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the lowest-numbered active offer, or null if none is active.
        /// </summary>
        public OfferData GetCoinsOffer()
        {
            int i = 0;
            for (; ; ++i)
            {
                var data = GetOffer("coins_offer" + i);
                if (data == null)
                {
                    break;
                }
                if (data.IsActive())
                {
                    return data;
                }
            }
            return null;
        }

        public OfferData GetOffer(string offerName)
        {
            OfferData offerData = null;
            if (_offers.TryGetValue(offerName, out offerData))
            {
                return offerData;
            }
            return null;
        }

        /// <summary>
        /// Overwrites every start time from GameSave's string store, so that store must be filled
        /// first.
        /// </summary>
        public void Load()
        {
            foreach (var o in _offers)
            {
                o.Value.Load();
            }
        }

        /// <summary>
        /// Writes into GameSave's store, and GameSave calls this before it serializes.
        /// </summary>
        public void Save()
        {
            foreach (var o in _offers)
            {
                o.Value.Save();
            }
        }
    }
}
