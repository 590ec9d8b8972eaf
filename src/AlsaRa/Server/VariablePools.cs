/*
 * Keeps static pools of reusable lists, one per element type, so callers can borrow a list with
 * Get and hand it back with Release instead of allocating a new one. Each pool tracks lists on
 * loan and lists ready for reuse. Initialize prefills the free side with MaxPoolItems empty lists.
 */
using System.Collections.Generic;
using UnityEngine;


namespace AlsaRa.Server
{
    public static class VariablePools
    {
        public const int MaxPoolItems = 30;

		public class VariablePool<T>
        {
            private List<List<T>> Free = new List<List<T>>();
            private List<List<T>> Used = new List<List<T>>();

            public const int MaxPoolItems = 30;

            public void Initialize()
            {
                for (int i = 0; i < MaxPoolItems; i++)
                {
                    Free.Add(new List<T>());
                }
            }

            /// <summary>
            /// Hands out the most recently freed list. When none is free it makes a new one, so the
            /// pool grows past MaxPoolItems instead of failing.
            /// </summary>
            public List<T> Get()
            {
                if (Free.Count > 0)
                {
                    List<T> reference = Free[Free.Count - 1];
                    Used.Add(reference);
                    Free.RemoveAt(Free.Count - 1);

                    return reference;
                }
                else
                {
                    Used.Add(new List<T>());

                    return Used[Used.Count - 1];
                }
            }

            /// <summary>
            /// Clears the list before it rejoins the free side, so the next Get receives an empty
            /// list.
            /// </summary>
            public void Release(List<T> list)
            {
                list.Clear();
                Used.Remove(list);
                Free.Add(list);
            }
        }

        public static VariablePool<int> IntPool = new VariablePool<int>();
        public static VariablePool<float> FloatPool = new VariablePool<float>();

        public static VariablePool<GameObject> GameObjectPool = new VariablePool<GameObject>();
        public static VariablePool<byte> BytePool = new VariablePool<byte>();
        public static VariablePool<Creature> CreaturePool = new VariablePool<Creature>();
    }
}
