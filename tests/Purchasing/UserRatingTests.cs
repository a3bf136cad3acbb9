/*
 * Drives the rating prompt through native alerts that are recorded as Java calls, pressing buttons
 * by sending messages to the alert object. The tests check which alerts appear, which URL opens
 * and the ReviewShown preference that stops further prompts. They also check that only one
 * instance of the component survives.
 */
using System.Linq;
using DRARITEC.UserRating;
using UnityEngine;
using Xunit;

namespace Game.Tests.Purchasing
{
    public class UserRatingTests : EngineTest
    {
        private readonly UserRatingMain _rating;

        public UserRatingTests()
        {
            // The store page URL asserted in the first test is built from this identifier.
            Application.identifier = "com.example.game";
            _rating = new GameObject("UserRating").AddComponent<UserRatingMain>();
        }

        private static string[] Alerts() => AndroidJavaObject.Calls
            .Where(c => c.ClassName == "com.imult.AlertManager").Select(c => c.Method).ToArray();

        private static void Press(string button) => GameObject.Find("AndroidAlert").SendMessage("On" + button + "ButtonPressed");

        [Fact]
        public void LikedGameLeadsToTheStorePageOnce()
        {
            UserRatingMain.Instance.TryToShow();
            Press("Ok");
            Press("Ok");
            // Liking the game moves from the two-button alert to the three-button one, and its Ok
            // opens the store page. After that a new TryToShow shows nothing and ReviewShown is 1.
            Assert.Equal(new[] { "ShowAlertOkCancel", "ShowAlertOkCancelNeutral" }, Alerts());
            Assert.Equal(new[] { "market://details?id=com.example.game" }, Application.OpenedUrls);

            UserRatingMain.Instance.TryToShow();
            Assert.Equal(2, Alerts().Length);
            Assert.Equal(1, PlayerPrefs.GetInt(UserRatingMain.ReviewShown, 0));
        }

        [Fact]
        public void DislikeOffersFeedbackAndLaterAsksAgain()
        {
            UserRatingMain.Instance.TryToShow();
            Press("Cancel");
            // Cancel then Neutral declines feedback without setting ReviewShown, so the prompt
            // returns. Cancel then Ok opens the mail link and sets the preference, which makes two
            // alerts per round.
            Press("Neutral");
            Assert.Equal(0, PlayerPrefs.GetInt(UserRatingMain.ReviewShown, 0));

            UserRatingMain.Instance.TryToShow();
            Press("Cancel");
            Press("Ok");
            Assert.Equal(new[] { "mailto:support@studio.example" }, Application.OpenedUrls);
            Assert.Equal(1, PlayerPrefs.GetInt(UserRatingMain.ReviewShown, 0));
            Assert.Equal(4, Alerts().Length);
        }

        [Fact]
        public void SecondCopyRemovesItselfAndDestroyClearsTheInstance()
        {
            var copy = new GameObject("Copy").AddComponent<UserRatingMain>();
            EngineDriver.Step();
            // Unity's overloaded equality reports a destroyed component as null, which is how the
            // removed copy is detected after one step.
            Assert.True(copy == null);
            Assert.Same(_rating, UserRatingMain.Instance);

            Object.Destroy(_rating.gameObject);
            EngineDriver.Step();
            Assert.Null(UserRatingMain.Instance);
        }
    }
}
