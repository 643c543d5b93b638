/*
 * Screens chat text before it is sent and refuses it with a reason. FilterText rejects everything
 * once banned, then drops empty or over-long text, then adds up points from three checks that each
 * keep their own state: a flood counter, a window of recent texts, and the grey and black word
 * lists. Any points block the message and add to a total that only grows; the total sets banned
 * once it reaches maxPoints, and onSpamErrorReceived reports the error type and the flood wait
 * left. Update runs the flood timer every frame, and Instance finds the component in the scene or
 * creates one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace AntiSpamSystem
{
    /// <summary>
    /// Points each check adds: State2 is for a repeated text and State3 for each grey word. Banned
    /// equals the default maxPoints, so one black word bans at once.
    /// </summary>
    public class SpammingPoints
    {
        static readonly public int NoEffect = 0;
        static readonly public int State1 = 1;
        static readonly public int State2 = 5;
        static readonly public int State3 = 10;
        static readonly public int Banned = 20;
    }
}


namespace AntiSpamSystem
{
    public class AntiSpamErrorEvent : System.EventArgs
    {
        public SpammingType errorType;
        public float waitTime;
    }

    public class AntiSpamFilter : MonoBehaviour
    {
        #region Singleton implementation

        private static AntiSpamFilter instance;
        #endregion


        #region Private Attributes

        // player state
        bool banned;



        float deltaTime;


        /// <summary>
        /// Sum of the points of every blocked message; nothing lowers it, and reaching maxPoints
        /// sets banned, which is never cleared.
        /// </summary>
        int filterPoints;
        int maxPoints;
        int maxMsgLenght;
        /// <summary>
        /// Seconds left in the current flood window. FloodFilterUpdate recomputes it each frame and
        /// zeroes it when the window closes, and every error event reports it.
        /// </summary>
        float waitTimeInSeconds;
        float lastMsgDelay;



        int maxMsgCount, currMsgCount;
        float defaultWaitTime;
        /// <summary>
        /// Extra seconds the flood window gains from messages beyond maxMsgCount.
        /// </summary>
        float extraWaitInTotal;
        float extraWaitIncrement;
        float floodFilterTimer;
        int maxSameCount;
        float similarityFilterTimer;

        /// <summary>
        /// The last maxSameCount texts, oldest first, compared by SimilarityFilter. A text counts
        /// when it contains any greyList or blackList entry as a case-sensitive substring.
        /// </summary>
        List<string> lastMessages;
        List<string> greyList;
        List<string> blackList;



        /// <summary>
        /// With these defaults, three messages open a 15-second flood window (3 × 5). A fourth
        /// inside it scores 2 points and stretches the window to 4 × 5 + 5 = 25 seconds.
        /// </summary>
        AntiSpamFilter()
        {
            maxPoints = 20;

            maxMsgLenght = 32; // same as UIInput limit. (UIInput did not work)

            maxMsgCount = 3;
            defaultWaitTime = 5.0f;
            extraWaitIncrement = 5.0f;
            maxSameCount = 3;

            lastMessages = new List<string>();

            greyList = new List<string>() { "http://" };
            blackList = new List<string>();
        }
        #endregion Private Attributes


        #region Events


        public event EventHandler<AntiSpamErrorEvent> onSpamErrorReceived;

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler removed between
        /// the check and the call cannot lead to a null invocation.
        /// </summary>
        protected virtual void OnSpamErrorReceived(AntiSpamErrorEvent e)
        {
            Debug.Log("OnChatSubscriptionUpdateEvent");

            EventHandler<AntiSpamErrorEvent> handler = onSpamErrorReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }


        /// <summary>
        /// The wait sent is whatever waitTimeInSeconds holds now, so a word or repeat error reports
        /// zero unless a flood window is open.
        /// </summary>
        private void RaiseTheSpamErrorReceivedEvent(SpammingType _errorType)
        {
            Debug.Log("RaiseTheChannelUsersUpdatedEvent");
            AntiSpamErrorEvent e = new AntiSpamErrorEvent();

            e.errorType = _errorType;
            e.waitTime = waitTimeInSeconds;
            OnSpamErrorReceived(e);
        }
        #endregion Events

        #region API Methods

        /// <summary>
        /// The filter is resolved on first use: an AntiSpamFilter already in the scene is reused,
        /// otherwise a new GameObject is created to host one. Later calls return the cached
        /// reference.
        /// </summary>
        internal static AntiSpamFilter Instance
        {
            get
            {
                if (instance == null)
                {
                    AntiSpamFilter spamFilter = (AntiSpamFilter) FindObjectOfType(typeof (AntiSpamFilter));
                    if (spamFilter == null)
                    {
                        GameObject obj = new GameObject {name = "AntiSpamFilter"};
                        instance = obj.AddComponent<AntiSpamFilter>();
                    }
                    else
                    {
                        instance = spamFilter;
                    }
                }
                return instance;
            }
        }


        #endregion API Methods




        // Debug
        void Awake()
        {
            blackList.Add("Shit");
        }

        /// <summary>
        /// The flood timer advances every frame, even when nothing is sent, so the wait counts down
        /// in real time.
        /// </summary>
        void Update()
        {
            deltaTime = Time.deltaTime;

            FloodFilterUpdate(deltaTime);
        }


        #region Filter Methods

        /// <summary>
        /// Called by UIInput OnSubmit event to 
        /// </summary>
        public bool FilterText(string text)
        {
            Debug.Log(GetType().ToString() + ":FilterText(" + text + ")");

            // The ban is checked first, so a banned player's text reaches no check and raises no
            // event.
            if (banned)
            {
                Debug.Log("you're banned");
                return false;
            }

            if (!DefaultFilter(text))
                return false;

            // All three checks run on every text that passes DefaultFilter, so each updates its
            // state (message count, recent texts) even when the message ends up blocked.
            int flood = FloodFilter();
            int similarity = SimilarityFilter(text);
            int words = WordFilter(text);
            int points = flood + similarity + words;

            // Example: the same text sent five times inside the flood window scores 0, 0, 5, 7
            // (flood 2 + repeat 5) and 8 (flood 3 + repeat 5). The total reaches 20 on the fifth
            // text and bans the player.
            if (points > 0)
            {
                filterPoints += points;

                Debug.Log("new points : " + points);

                if (filterPoints >= maxPoints)
                {
                    // reached banned point count
                    banned = true;
                }

                // Any points block the message, and points accumulate without ever decaying. The
                // player is told of the weightiest offence.
                RaiseTheSpamErrorReceivedEvent(words >= SpammingPoints.Banned ? SpammingType.BlackWordError
                    : words > 0 ? SpammingType.GreyWordError
                    : similarity > 0 ? SpammingType.SimilarityError : SpammingType.FloodError);
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Refuses without points or an event: empty text, or text longer than maxMsgLenght
        /// characters.
        /// </summary>
        bool DefaultFilter(string text)
        {
            if (text == string.Empty)
            {
                // No empty messages!            
                Debug.Log("text field is empty");
                return false;
            }


            if (text.Length > maxMsgLenght)
            {
                // When message is longer than maxMessageLength, UIInput should be limit it anyway.
                Debug.Log("text can be longer than, UIInput should be limit it anyway.");
                return false;
            }

            return true;
        }

        void FloodFilterUpdate(float deltaTime)
        {
            if (currMsgCount > 0)
            {
                // if there are reviously received messages

                floodFilterTimer += deltaTime;
                // The window is currMsgCount × defaultWaitTime + extraWaitInTotal seconds.
                // Example: two messages give a 10-second window; 4 seconds in, waitTimeInSeconds
                // is 6. When the timer passes the window, all flood state returns to zero.
                if (floodFilterTimer > (currMsgCount * defaultWaitTime + extraWaitInTotal))
                {
                    // reset filter values
                    waitTimeInSeconds = 0.0f;

                    currMsgCount = 0;
                    extraWaitInTotal = 0.0f;
                    floodFilterTimer = 0.0f;
                }
                else
                {
                    waitTimeInSeconds = (currMsgCount * defaultWaitTime + extraWaitInTotal) - floodFilterTimer;
                }
            }
        }


        /// <summary>
        /// Scores nothing until currMsgCount reaches maxMsgCount. After that, each message widens
        /// the window by extraWaitIncrement per excess message and scores one more point than the
        /// one before: 2, 3, 4… with the default limit of 3.
        /// </summary>
        int FloodFilter()
        {
            if (currMsgCount >= maxMsgCount)
            {
                // reached maxMessageCount that was set in scene.

                extraWaitInTotal = (currMsgCount - maxMsgCount + 1) * extraWaitIncrement;
                waitTimeInSeconds = (currMsgCount * defaultWaitTime + extraWaitInTotal) - floodFilterTimer;

                currMsgCount++;
                return ((currMsgCount - maxMsgCount) + 1);
            }
            else
            {
                currMsgCount++;

                return SpammingPoints.NoEffect;
            }
        }

        void OnGUI()
        {

        }


        // 3 Messages in a rows are the same Messages
        int SimilarityFilter(string text)
        {
            // Keeps a sliding window of at most maxSameCount texts by dropping the oldest before
            // adding the new one.
            if (lastMessages.Count >= maxSameCount)
            {
                lastMessages.RemoveAt(0);
                lastMessages.Add(text);
            }
            else
            {
                lastMessages.Add(text);
            }

            // check list for the three messages
            if (lastMessages.Count >= maxSameCount && lastMessages.TrueForAll(x => (x == lastMessages[0])))
            {
                Debug.Log("3 messages are the same");
                // A text scores only when the window is full and every entry equals the first.
                // With the default of three, the third identical text in a row is the first to
                // score.
                return SpammingPoints.State2;
            }

            return SpammingPoints.NoEffect;
        }

        int WordFilter(string text)
        {
            int points = 0;

            // check for grey words
            for (int i = 0; i < greyList.Count; i++)
            {
                if (text.Contains(greyList[i]))
                {
                    // text contains grey words
                    Debug.Log(
                        "You will be banned next time if trying again, because you used grey word.");
                    points += SpammingPoints.State3;
                }
            }

            // check for pure black words
            for (int i = 0; i < blackList.Count; i++)
            {
                if (text.Contains(blackList[i]))
                {
                    // text contains black words  
                    Debug.Log("You're banned because you used black word.");
                    return SpammingPoints.Banned;
                }
            }

            return points;
        }

        #endregion Filter Methods

    }
}
