/*
 * Handles the rate-the-app prompt's buttons. The review button opens the app's store page and any
 * other button opens a feedback web page; either choice hides the prompt.
 */
using UnityEngine;

public class Rating : MonoBehaviour
{
    public UILabel question;
    string feedbackQ = "Would you like to give us feedback?";
    string storeReviewQ = "Would you like to rate our game?";
    string StoreAddress = "";
    
    #region Button - Message send by UIButtons
    /// <summary>
    /// ButtonDown responds to button press from GUI.
    /// </summary>
    public void ReadInput(GameObject button)
    {
		// Only a sender named exactly StoreReviewButton counts as the review choice; every other
		// button goes to the feedback page.
		bool thisIsReviewButton = button.name == "StoreReviewButton" ? true : false;
        if (thisIsReviewButton)
        {
            ShowAppRatingPage();
            gameObject.SetActive(false);
        }
        else
        {
            Application.OpenURL(@"http://www.gamestudio.example/?page id=163");
            gameObject.SetActive(false);
        }
    }
    #endregion

    #region StoreRating
    void Start()
    {
        // Setting StoreAddress
        StoreAddress = "https://play.google.com/store/apps/details?id=com.examplestudio.game";	
    }

    public void ShowAppRatingPage()
    {
        Application.OpenURL("market://details?id=com.examplestudio.game");
    }
    #endregion
}
