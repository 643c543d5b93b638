/*
 * Shows the blocked entries of the friends list as a grid of items, each with an unblock button.
 * On enable it queries the friends list, keeps only entries whose state is Blocked, and rebuilds
 * the grid. While enabled, each friends update from the FriendsEventHandler singleton repeats the
 * filter and the rebuild. Pressing an item's button does not unblock directly: it raises a
 * BlockedUserEvent carrying that item's user, keyed by this type, for a listener to act on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FriendsEventHandling
{
    public class BlockedUsersListing : ICreateUIElement
    {
        [SerializeField]
        private UIGrid m_grid;
        [SerializeField]
        private UIScrollView m_scrollView;
        [SerializeField]
        private GameObject prefab_blockedUserItem;
        [SerializeField]
        private float m_offsetX = 8;

        private List<Friend> m_blockedUsers = new List<Friend>();
        private List<BlockedUserItem> m_items = new List<BlockedUserItem>();

        private bool m_initializedOnce = false;

        void Start()
        {

        }

        void OnEnable()
        {
            // Removed again in OnDisable; keep the two paired so no listener stays on the
            // singleton.
            FriendsEventHandler.Instance.onFriendsUpdated += ListenFriendsUpdated;

            // The query result is used directly, so the grid is filled at once instead of waiting
            // for the next update event.
            GetBlockedUsers(QueryManager.SendStruct<Friends>(new Friends()).friends);

            // Must run before UpdateGrid, because it swaps the prefab reference for the sized
            // template that CreateBlockedUsersList copies.
            InitializeGridAndItems();
            UpdateGrid();
        }

        void OnDisable()
        {
            FriendsEventHandler.Instance.onFriendsUpdated -= ListenFriendsUpdated;
        }

        public void ListenFriendsUpdated(ref Friends e)
        {
            GetBlockedUsers(e.friends);
            UpdateGrid();
        }

        public void OnClickUnBlock(GameObject go)
        {
            if (UIButton.current != null)
            {
                // UIButton.current is the button being handled, so the item comes from it and the
                // go argument plays no part.
                var item = UIButton.current.GetComponentInParent<BlockedUserItem>();
                if (item != null)
                {
                    // SelectedBlockedUser opens the pop-up that asks before unblocking.
                    BlockedUserEvent e;
                    e.info = item.UserInfo;
                    EventManager.HandleStruct<BlockedUserEvent>(typeof(BlockedUsersListing), e);
                }
            }
        }




        private void UnBlockUser(string name)
        {
            FriendsEventHandler.Instance.AcceptFriendRequest(name);
        }
        private void GetBlockedUsers(List<Friend> friends)
        {
            m_blockedUsers.Clear();
            // An empty list leaves no blocked users, so the next rebuild empties the grid.
            for (int i = 0; i < friends.Count; i++)
            {
                if (friends[i].friendState == FriendState.Blocked)
                {
                    m_blockedUsers.Add(friends[i]);
                }
            }
        }

        private void UpdateGrid()
        {
            CreateBlockedUsersList();
            m_grid.Reposition();
            m_scrollView.UpdateScrollbars();
        }

        private void CreateBlockedUsersList()
        {
            // The items of the last update are replaced.
            for (int i = 0; i < m_items.Count; i++)
            {
                // Destroying at once takes the old items out of the grid before Reposition runs in
                // the same call; a deferred destroy would leave them as children until the frame
                // ends.
                NGUITools.DestroyImmediate(m_items[i].gameObject);
            }
            m_items.Clear();
            for (int i = 0; i < m_blockedUsers.Count; i++)
            {
                var element = CreateUIElement(prefab_blockedUserItem, m_grid.transform);
                // The template is inactive, so each copy must be activated or hideInactive would
                // leave it out of the layout.
                element.SetActive(true);

                BlockedUserItem item = element.GetComponent<BlockedUserItem>();

                item.UserInfo = m_blockedUsers[i];

                item.UnBlockButton.onClick.Add(new EventDelegate(this, "OnClickUnBlock"));

                element.GetComponent<UIDragScrollView>().scrollView = m_scrollView;

                m_items.Add(item);
            }
        }

        private void InitializeGridAndItems()
        {
            m_grid.maxPerLine = 3;
            m_grid.hideInactive = true;

            // Only the first enable builds the template; later enables reuse it, as
            // prefab_blockedUserItem already points at the copy in the grid.
            if (!m_initializedOnce)
            {
                var c = CreateUIElement(prefab_blockedUserItem, m_grid.transform);

                // Sizes three items per line: for a grid widget 600 wide each item gets 600 / 3 -
                // 8 = 192.
                c.GetComponent<UIWidget>().width = m_grid.GetComponent<UIWidget>().width / 3 - 8;

                // The sized copy stays in the grid, inactive, as the template of the items.
                prefab_blockedUserItem = c;

                c.SetActive(false);
                m_initializedOnce = true;
            }
        }
    }
}
