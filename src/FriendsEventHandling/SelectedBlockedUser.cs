/*
 * Shows a confirmation pop-up for a blocked user picked in BlockedUsersListing and sends the
 * unblock. Awake registers CreatePopUp for BlockedUserEvent keyed by BlockedUsersListing and
 * subscribes to add-friend-request results; OnDestroy undoes both. The component's enabled flag
 * marks an open pop-up: CreatePopUp sets it, ClosePopUp clears it, and OnDisable then destroys the
 * pop-up object and forgets the user. The unblock button sends an accept of a friend request for
 * the stored name.
 */
using UnityEngine;

namespace FriendsEventHandling
{
    public class SelectedBlockedUser : IPopUp<BlockedUserEvent>
    {
        [SerializeField]
        private GameObject prefab_blockedUserPopUp;

        private Friend m_friendInfo;
        private BlockedUserPopUp m_popUp;

        protected override void Awake()
        {
            base.Awake();

            // Registered in Awake, not OnEnable, because the component stays disabled while no
            // pop-up is open and must still get events.
            EventManager.RegisterStruct<BlockedUserEvent>(typeof(BlockedUsersListing), CreatePopUp);

            FriendsEventHandler.Instance.onAddFriendRequestResult += HandleAddFriendRequestResult;
        }

        private void OnDestroy()
        {
            EventManager.UnRegisterStruct<BlockedUserEvent>(typeof(BlockedUsersListing), CreatePopUp);

            FriendsEventHandler.Instance.onAddFriendRequestResult -= HandleAddFriendRequestResult;
        }


        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (m_popUp != null)
            {
                NGUITools.DestroyImmediate(m_popUp.gameObject);
            }

            if (m_friendInfo != null)
            {
                m_friendInfo = null;
            }
        }



        protected override void CreatePopUp(ref BlockedUserEvent data)
        {
            // Events that arrive while the pop-up is open are ignored.
            if (enabled)
            {
                return;
            }
            enabled = true;

            m_friendInfo = data.info;

            // The pop-up is built under the base class's m_transTarget.
            GameObject go = CreateUIElement(prefab_blockedUserPopUp, m_transTarget);

            m_popUp = go.GetComponent<BlockedUserPopUp>();
            if (m_popUp != null)
            {
                m_popUp.UnBlockButton.onClick.Add(new EventDelegate(this, "HandleUnBlockResponse"));
                m_popUp.CancelButton.onClick.Add(new EventDelegate(this, "ClosePopUp"));
                m_popUp.CloseButton.onClick.Add(new EventDelegate(this, "ClosePopUp"));
            }
        }

        private void HandleAddFriendRequestResult(ref AccountFriendRequestResult e)
        {
            // Only an unblock asked for here is answered: a message is shown for either outcome,
            // and the pop-up then closes either way.
            if (!enabled)
            {
                return;
            }
            var text = e.successed ? "User is successfully unblocked." : "Unblocking failed.";

            Account.Instance.CreateErrorPopUp(text, string.Empty, true);

            // Calls the base implementation, not this class's ClosePopUp.
            base.ClosePopUp(null);
        }

        public void HandleUnBlockResponse(GameObject go)
        {
            // m_friendInfo is set in CreatePopUp and cleared in OnDisable, so this relies on the
            // pop-up still being open.
            FriendsEventHandler.Instance.AcceptFriendRequest(m_friendInfo.name);
        }

        public void ClosePopUp(GameObject go)
        {
            // Clearing enabled runs OnDisable, which destroys the pop-up and drops the stored
            // user.
            enabled = false;
        }
    }
}
