/*
 * Decides when to ask for a store rating, using a RatingModel saved as JSON in preferences under
 * the key RatingModel. RecordAppLaunch stamps the first launch date. CheckShouldShowRating
 * compares the days since then with PromptDays[PromptAttempt] and raises the static
 * ShowRatingModal event. NeverRate and RateNow set flags that stop further prompts, and RateNow
 * also raises GoToStorePage. Each method reads the model, changes it and writes it back.
 */
using System;

namespace Melvalio.Shared.Helpers
{
    public class RatingHelper
    {
        /// <summary>
        /// Indexed by PromptAttempt. The last entry, int.MaxValue, can never be exceeded, so after
        /// three prompts the attempt stays at 3 and the index never leaves the array.
        /// </summary>
        public static readonly int[] PromptDays = new int[]
        {
            10, //after 10 days ask the user for a rating
            50, //after 50 days ask the user a second time
            100, //after 100 days as the user a third time
            int.MaxValue //stop asking after that time
        };

        /// <summary>
        /// Static, so these handlers are shared by every instance; when nothing is subscribed, the
        /// invoke does nothing.
        /// </summary>
        public static EventHandler ShowRatingModal { get; set; }
        public static EventHandler GoToStorePage { get; set; }

        public static string RatingMessage
        {
            get
            {
                return "If you enjoy using the app please take a momment to rate it on the store.";
            }
        }

        public static string DontRateButton
        {
            get
            {
                return ("No don't ask again");
            }
        }

        public static string RemindMeLaterButton
        {
            get
            {
                return ("Remind me later");
            }
        }

        public static string RateNowButton
        {
            get
            {
                return ("Rate Now");
            }
        }

        public RatingHelper()
        {
        }

        public void CheckShouldShowRating()
        {
            var model = GetRatingModel();

            // Any one of these stops the check: a missing first-launch date, an opt-out or an
            // earlier rating.
            if (!model.DateFirstLaunchUtc.HasValue || model.ChooseNotToRate || model.HasAlreadyRated) return;

            var timeSinceFirstLaunch = DateTime.UtcNow - model.DateFirstLaunchUtc.Value;
            // Example: the first launch was 12 days ago and the attempt is 0, so the threshold is
            // 10; 12 > 10, so the attempt becomes 1 and the next prompt needs more than 50 days.
            var timeThresholdDays = PromptDays[model.PromptAttempt];

            if (timeSinceFirstLaunch.TotalDays > timeThresholdDays) // only increment the attempt if we actually prompt the user, causes prompt to not come on time if they launch multiple times on a single day
            {
                model.PromptAttempt += 1;
                // The model is saved before the event is raised, so the new attempt stays stored
                // whatever the handler does.
                SaveRatingModel(model);
                ShowRatingModal?.Invoke(this, EventArgs.Empty);
            }
        }

        public void NeverRate()
        {
            var model = GetRatingModel();
            model.ChooseNotToRate = true;

            SaveRatingModel(model);
        }

        public void RemdinMeLater()
        {
        }

        public void RateNow()
        {
            var model = GetRatingModel();
            model.HasAlreadyRated = true;

            SaveRatingModel(model);

            GoToStorePage?.Invoke(this, EventArgs.Empty);
        }

        public void RecordAppLaunch()
        {
            var model = GetRatingModel();
            // An existing first-launch date is kept. Launches are counted here, but the prompt
            // check does not use the count.
            model.DateFirstLaunchUtc = model.DateFirstLaunchUtc ?? DateTime.UtcNow;
            model.NumberOfAppLaunchesSinceFirstLaunch += 1;

            SaveRatingModel(model);
        }

        private RatingModel GetRatingModel()
        {
            RatingModel ratingModel = null;
            try
            {
                // Read or parse failures are swallowed, and a fresh model with the first launch
                // set to now is returned; it is not saved until a later save call.
                ratingModel = PreferencesHelper.GetJson<RatingModel>(nameof(RatingModel), "");
            }
            catch
            {
            }

            ratingModel = ratingModel ?? new RatingModel()
            {
                DateFirstLaunchUtc = DateTime.UtcNow
            };
            return ratingModel;
        }

        private void SaveRatingModel(RatingModel model)
        {
            PreferencesHelper.SetJson(nameof(RatingModel), model);
        }
    }

    public class RatingModel
    {
        public DateTime? DateFirstLaunchUtc { get; set; }
        public int NumberOfAppLaunchesSinceFirstLaunch { get; set; }
        public int PromptAttempt { get; set; } // which prompt opportunity we are on 0, 1, 2, 3, etc..
        public bool ChooseNotToRate { get; set; }
        public bool HasAlreadyRated { get; set; }
    }
}
