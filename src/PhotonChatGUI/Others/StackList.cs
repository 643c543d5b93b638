using System.Collections.Generic;

namespace PhotonChatGUI.Others
{
    /// <summary>
    /// A list also used as a stack: Push adds at the end, Peek and Pop take the last item.
    /// </summary>
    public class StackList<T> : List<T>
    {
        public void Push(T item)
        {
            Add(item);
        }

        public T Peek()
        {
            return this[Count - 1];
        }

        public T Pop()
        {
            T item = this[Count - 1];
            RemoveAt(Count - 1);
            return item;
        }
    }
}
