/*
 * Base for the object pools: a stack of free items, a set of handed-out items, and a
 * Fresh/Used/Released state. Subclasses set Used on each Get and Released on ReleaseAll. Reset
 * goes back to Fresh only after a release. Singleton gives a derived type one shared Instance
 * built through its parameterless constructor.
 */
using System;
using System.Collections.Generic;

namespace PocoCore
{
    abstract class PoolBase<T>
    {
        public int InitialCapacity = 30;
        public int CreatedCount;
        protected Stack<T> freeItems;
        protected HashSet<T> usedItems;

        public enum State
        {
            Fresh,
            Used,
            Released,
        }

        protected State state;
        private State CurrentState
        {
            get => state;
        }


        public PoolBase()
        {
            state = State.Fresh;
            // Field initializers run before the constructor body, so the stack starts with room
            // for 30 items. Changing InitialCapacity afterwards does not resize it.
            freeItems = new Stack<T>(InitialCapacity);
            usedItems = new HashSet<T>();
        }

        public abstract T Get();

        public abstract T GetWithCapacity(int number);

        /// <summary>
        /// Return does not check membership, so returning the same item twice leaves two stack
        /// entries, and later Gets hand them out separately.
        /// </summary>
        public void Return(T element)
        {
            usedItems.Remove(element);
            freeItems.Push(element);
        }

        public abstract void ReleaseAll();
        
        public void Reset()
        {
            // Return does not change state, so after any Get only ReleaseAll makes Reset legal.
            if (state == State.Used)
            {
                throw new Exception("Pool has not been released");
            }
            state = State.Fresh;
        }
    }

    public abstract class Singleton<T> where T : new()
    {
        public static readonly T Instance = new T();
        protected Singleton()
        {
        }
    }
}
