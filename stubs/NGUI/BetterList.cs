// Stand-in for NGUI's BetterList<T>: a growable array list (buffer + size) with foreach, Add, Remove, Contains and Sort.
using System.Collections.Generic;

/// <summary>
/// Unlike NGUI's BetterList, this stub has no Clear, Insert, Pop, Release, Trim or ToArray, so code
/// calling them will not compile against it.
/// </summary>
public class BetterList<T>
{
    public T[] buffer;
    public int size = 0;
    public delegate int CompareFunc(T left, T right);

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; ++i) yield return buffer[i];
    }

    public T this[int i] { get => buffer[i]; set => buffer[i] = value; }

    void Grow()
    {
        T[] b = new T[buffer == null ? 32 : System.Math.Max(buffer.Length << 1, 32)];
        if (buffer != null && size > 0) System.Array.Copy(buffer, b, size);
        buffer = b;
    }

    public void Add(T item) { if (buffer == null || size == buffer.Length) Grow(); buffer[size++] = item; }

    public int IndexOf(T item)
    {
        var cmp = EqualityComparer<T>.Default;
        for (int i = 0; i < size; ++i) if (cmp.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Contains(T item) => IndexOf(item) >= 0;

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (index < 0 || index >= size) return;
        --size;
        System.Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default(T);
    }

    // Stable insertion sort, as NGUI's (keeps the order of equal items).
    public void Sort(CompareFunc comparer)
    {
        for (int i = 1; i < size; ++i)
        {
            T v = buffer[i]; int j = i - 1;
            while (j >= 0 && comparer(buffer[j], v) > 0) { buffer[j + 1] = buffer[j]; --j; }
            buffer[j + 1] = v;
        }
    }
}
