/*
 * Static observer registries keyed by integer message types, in versions for handlers with zero,
 * one and two parameters. Each closed generic type, such as MessageKit<int> or MessageKit<string>,
 * has its own static table, so handlers with different parameter types never meet even when they
 * share a message number. AddObserver stores a handler once per message type, and Post calls the
 * handlers from the newest to the oldest. Registrations last until they are removed or their table
 * is cleared.
 */
using System.Collections.Generic;

namespace ZenraNia
{
    public static class MessageKit
    {
        /// <summary>
        /// A list is created the first time a message type gets an observer; it stays in the table
        /// even after all its handlers are removed.
        /// </summary>
        private static Dictionary<int,List<System.Action>> observersList = new Dictionary<int,List<System.Action>>();

        public static void AddObserver (int messageType, System.Action handler)
        {
            List<System.Action> messageObservers = null;

            if (!observersList.TryGetValue(messageType,out messageObservers)) {
                messageObservers = new List<System.Action>();
                observersList.Add(messageType, messageObservers);
            }

            // Delegate equality applies here: the same method on the same target counts as a
            // duplicate, so registering it again does nothing.
            if (!messageObservers.Contains(handler))
            {
                // This is the same list as messageObservers, which is already bound above.
                observersList[messageType].Add(handler);
            }
        }


        /// <summary>
        /// Removing from an unknown message type, or removing a handler that is not registered,
        /// does nothing.
        /// </summary>
        public static void RemoveObserver (int messageType, System.Action handler)
        {
            List<System.Action> messageObservers = null;
            
            if (observersList.TryGetValue(messageType, out messageObservers))
            {
                if (messageObservers.Contains(handler))
                {
                    messageObservers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// Posting a type with no table entry does nothing. The loop runs backward so that a
        /// handler removing itself does not shift entries not yet visited: with [A,B,C], if C
        /// removes itself at index 2, the loop still calls B and then A. Handlers added during a
        /// post go to the end and are not called in that round.
        /// </summary>
        public static void Post (int messageType)
        {
            List<System.Action> messageObservers = null;
            
            if (observersList.TryGetValue(messageType, out messageObservers))
            {
                for (int i = messageObservers.Count - 1; i >= 0; i--)
                {
                    messageObservers[i]();
                }
            }
        }

        /// <summary>
        /// Drops the whole list for one message type; later posts of that type do nothing until it
        /// is registered again.
        /// </summary>
        public static void ClearMessageTable(int messageType)
        {
            if (observersList.ContainsKey(messageType))
            {
                observersList.Remove(messageType);
            }
        }

        /// <summary>
        /// Empties only this non-generic table; the generic versions keep their own registrations.
        /// </summary>
        public static void ClearMessageTable()
        {
            observersList.Clear();
        }
    }

    /// <summary>
    /// The one-parameter version follows the same rules, and Post passes the same argument to every
    /// handler.
    /// </summary>
    public static class MessageKit<U>
    {
        /// <summary>
        /// There is a separate table for each type U, so MessageKit&lt;int&gt; and
        /// MessageKit&lt;float&gt; keep independent registrations.
        /// </summary>
        private static Dictionary<int, List<System.Action<U>>> observersList = new Dictionary<int, List<System.Action<U>>>();

        public static void AddObserver(int messageType, System.Action<U> handler)
        {
            List<System.Action<U>> messageObservers = null;
            

            if (!observersList.TryGetValue(messageType, out messageObservers))
            {
                messageObservers = new List<System.Action<U>>();
                observersList.Add(messageType, messageObservers);
            }

            // Duplicate checks use delegate equality, as in the non-generic version.
            if (!messageObservers.Contains(handler))
            {
                observersList[messageType].Add(handler);
            }
        }


        public static void RemoveObserver(int messageType, System.Action<U> handler)
        {
            List<System.Action<U>> messageObservers = null;

            if (observersList.TryGetValue(messageType, out messageObservers))
            {
                if (messageObservers.Contains(handler))
                {
                    messageObservers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// Handlers run newest first; one that throws stops the handlers after it from being
        /// called.
        /// </summary>
        public static void Post(int messageType, U param)
        {
            List<System.Action<U>> messageObservers = null;

            if (observersList.TryGetValue(messageType, out messageObservers))
            {
                for (int i = messageObservers.Count - 1; i >= 0; i--)
                {
                    messageObservers[i](param);
                }
            }
        }

        /// <summary>
        /// Removes the list for this message type in this U table only.
        /// </summary>
        public static void ClearMessageTable(int messageType)
        {
            if (observersList.ContainsKey(messageType))
            {
                observersList.Remove(messageType);
            }
        }

        /// <summary>
        /// Clears registrations for this U alone; other parameter types and the other versions are
        /// untouched.
        /// </summary>
        public static void ClearMessageTable()
        {
            observersList.Clear();
        }
    }

    /// <summary>
    /// The two-parameter version follows the same rules, with its own table for each pair of U and
    /// V.
    /// </summary>
    public static class MessageKit<U, V>
    {
        /// <summary>
        /// Each distinct pair of U and V, such as &lt;int,string&gt; versus &lt;string,int&gt;, has
        /// its own table.
        /// </summary>
        private static Dictionary<int, List<System.Action<U, V>>> observersList = new Dictionary<int, List<System.Action<U, V>>>();

        public static void AddObserver(int messageType, System.Action<U, V> handler)
        {
            List<System.Action<U, V>> messageObservers = null;

            if (!observersList.TryGetValue(messageType, out messageObservers))
            {
                messageObservers = new List<System.Action<U, V>>();
                observersList.Add(messageType, messageObservers);
            }

            if (!messageObservers.Contains(handler))
            {
                observersList[messageType].Add(handler);
            }
        }


        public static void RemoveObserver(int messageType, System.Action<U, V> handler)
        {
            List<System.Action<U, V>> messageObservers = null;

            if (observersList.TryGetValue(messageType, out messageObservers))
            {
                if (messageObservers.Contains(handler))
                {
                    messageObservers.Remove(handler);
                }
            }
        }

        /// <summary>
        /// Both arguments go unchanged to every handler, from the newest registered to the oldest.
        /// </summary>
        public static void Post(int messageType, U firstParam, V secondParam)
        {
            List<System.Action<U, V>> messageObservers = null;

            if (observersList.TryGetValue(messageType, out messageObservers))
            {
                for (int i = messageObservers.Count - 1; i >= 0; i--)
                {
                    messageObservers[i](firstParam, secondParam);
                }
            }
        }

        /// <summary>
        /// Removes the list for this message type from this pair's table only.
        /// </summary>
        public static void ClearMessageTable(int messageType)
        {
            if (observersList.ContainsKey(messageType))
            {
                observersList.Remove(messageType);
            }
        }

        /// <summary>
        /// Empties only the table for this pair of U and V.
        /// </summary>
        public static void ClearMessageTable()
        {
            observersList.Clear();
        }
    }
}
