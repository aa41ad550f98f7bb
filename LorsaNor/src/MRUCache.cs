/*
 * Caches values by key up to a fixed count, fetching misses through the subclass's Lookup and
 * evicting the least recently found key when full; the linked list keeps keys newest-first and the
 * dictionary holds their values.
 */
using System.Collections.Generic;

namespace LorsaNor
{
  public abstract class MRUCache<K, E>
  {
    private LinkedList<K> _keysByUse = new LinkedList<K>();
    private Dictionary<K, E> _dict = new Dictionary<K, E>();
    private int _limit = 10;

    protected abstract E Lookup(IDatabaseTransaction trans, K k);

    public MRUCache(int limit)
    {
      this._limit = limit;
    }

    private void Add(K k, E e)
    {
      if (this._keysByUse.Count >= this._limit)
      {
        K key = this._keysByUse.Last.Value;
        this._keysByUse.RemoveLast();
        this._dict.Remove(key);
      }
      this._keysByUse.AddFirst(k);
      this._dict.Add(k, e);
    }

    public E Find(IDatabaseTransaction trans, K k)
    {
      if (!this._dict.ContainsKey(k))
      {
        E e = this.Lookup(trans, k);
        this.Add(k, e);
        return e;
      }
      E cached = this._dict[k];
      // A hit moves the key to the front, so it becomes the last candidate for eviction.
      this._keysByUse.Remove(k);
      this._keysByUse.AddFirst(k);
      return cached;
    }

    public void Clear()
    {
      this._keysByUse.Clear();
      this._dict.Clear();
    }
  }
}
