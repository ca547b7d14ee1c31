/*
 * Process-wide counter of open popups. CreateInstance lazily builds one shared PopCount, with a
 * double null check around a lock. UpdateCount adds one for each open and subtracts one for each
 * close. Callers must pair opens and closes because the count has no floor.
 */
using UnityEngine;

namespace Casual
{
    public class PopCount
    {
        public static PopCount CreateInstance()
        {
            if (singleton == null)
            {
                lock (singletonLock)
                {
                    if (singleton == null)
                    {
                        singleton = new PopCount();
                    }
                }
            }
            return singleton;
        }

        public void SetTurntableIsOpen(bool isOpen)
        {
            turntableIsOpen = isOpen;
            // Open, open, close leaves the count at 1; two closes from 0 give -2.
            UpdateCount(isOpen);
        }

        public void UpdateCount(bool isOpen)
        {
            count = isOpen ? count + 1 : count - 1 ;
        }


        public int GetCount()
        {
            return count;
        }

        private static PopCount singleton = null;
        private static object singletonLock = new object();

        private int count;

        private bool turntableIsOpen;

    }
}
