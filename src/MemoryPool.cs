/*
 * A stack of reusable T instances, filled with count objects at construction. Get pops one, or
 * creates a new T when none remain; Free pushes an item back. Both run under one lock.
 */
using System.Collections.Generic;
using System;

public class MemoryPool<T> where T : new()
{
    private Stack<T> _items = new Stack<T>();
    private object _sync = new Object();

    public MemoryPool(int count)
    {
        for (int i = 0; i < count; ++i)
        {
            _items.Push(new T());
        }
    }

    public T Get()
    {
        lock (_sync)
        {
            if (_items.Count == 0)
            {
                return new T();
            }

            return _items.Pop();
        }
    }

    public void Free(T item)
    {
        lock (_sync)
        {
            _items.Push(item);
        }
    }
}
