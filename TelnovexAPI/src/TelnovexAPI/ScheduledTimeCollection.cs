/*
 * Exposes a set of schedule times as an ICollection whose keys are node definitions supplied by a
 * subclass through GetKeyArray. Each reading member calls CheckUpdateStatus(false) before touching
 * m_keyArray. Enumeration walks that array and turns each key into a ScheduledTime. Add, Clear and
 * Remove throw NotImplementedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LorsaNor;

namespace TelnovexAPI
{
  internal abstract partial class ScheduledTimeCollection : ICollection<ScheduledTime>
  {
    private IObjectState m_state;
    private NodeDef[] m_keyArray = null;

    public virtual IObjectMetadata Metadata
    {
      get { return m_state.Metadata; }
    }

    protected abstract NodeDef[] GetKeyArray();

    /// <summary>
    /// A linear scan. object.Equals returns false for a null item; otherwise it uses
    /// ScheduledTime.Equals, which compares the records.
    /// </summary>
    public virtual bool Contains(ScheduledTime item)
    {
      CheckUpdateStatus(false);
      foreach (ScheduledTime scheduledTime in this)
      {
        // Each key is compared as the ScheduledTime that the enumerator yields for it.
        if (object.Equals(scheduledTime, item))
        {
          return true;
        }
      }
      return false;
    }

    public virtual void CopyTo(ScheduledTime[] someArray, int arrayIndex)
    {
      CheckUpdateStatus(false);
      // Each key is copied as the ScheduledTime that the enumerator yields for it.
      foreach (ScheduledTime scheduledTime in this)
      {
        // A destination too short for the keys from arrayIndex onward throws
        // IndexOutOfRangeException when it runs out, after the earlier slots have been written.
        someArray[arrayIndex++] = scheduledTime;
      }
    }

    public virtual void Add(ScheduledTime item) { throw new NotImplementedException(); }
    public virtual void Clear() { throw new NotImplementedException(); }
    public virtual bool Remove(ScheduledTime item) { throw new NotImplementedException(); }

    public virtual int Count
    {
      get
      {
        CheckUpdateStatus(false);
        return m_keyArray.Length;
      }
    }

    public virtual bool IsReadOnly
    {
      // The collection is writable only inside a transaction, so outside one callers see
      // IsReadOnly as true.
      get { return m_state.Metadata.IsTransacted == false; }
    }

    public virtual IEnumerator<ScheduledTime> GetEnumerator()
    {
      CheckUpdateStatus(false);
      return new Enumerator(m_state.Metadata, m_keyArray);
    }

    public virtual IEnumerator GetGeneralEnumerator()
    {
      return GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetGeneralEnumerator();
    }

    protected NodeDef[] Keys
    {
      get { CheckUpdateStatus(false); return m_keyArray; }
    }

    public ScheduledTimeCollection(IObjectState objectState)
    {
      m_state = objectState;
    }

    private partial class Enumerator : IEnumerator<ScheduledTime>
    {
      private IObjectMetadata m_objMetadata;
      private IEnumerator m_enumerator;

      public Enumerator(IObjectMetadata objMetadata, NodeDef[] keyArray)
      {
        m_objMetadata = objMetadata;
        // Iterates the array given at creation, so replacing the collection's key array later does
        // not change an enumerator already handed out.
        m_enumerator = keyArray.GetEnumerator();
      }

      public virtual bool MoveNext()
      {
        return m_enumerator.MoveNext();
      }

      public virtual void Reset()
      {
        // Reset returns to before the first key, as the array enumerator does.
        m_enumerator.Reset();
      }

      protected virtual void Dispose(bool disposing)
      {
      }

      public void Dispose()
      {
        Dispose(true);
        GC.SuppressFinalize(this);
      }

      #region IEnumerator Members

      object IEnumerator.Current
      {
        get { return this.Current; }
      }

      #endregion
    }
  }//end class
}
