/*
 * Presents sites as an ICollection over SiteDef keys. The abstract base holds the keys from
 * GetKeyArray, calls CheckUpdateStatus(false) before each read, and wraps each key in a Site when
 * copying or enumerating. The concrete SitesCollection fetches every site through UnitOp and
 * creates new sites in the database, reporting the change. It looks up one site by ID straight
 * from the database, without using the held keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using LorsaNor;

namespace TelnovexAPI
{
  internal abstract partial class SiteCollection : ICollection<Site>
  {
    private IObjectState m_state;
    private SiteDef[] m_keyArray = null;

    public virtual IObjectMetadata Metadata
    {
      get { return m_state.Metadata; }
    }

    protected abstract SiteDef[] GetKeyArray();

    public virtual bool Contains(Site item)
    {
      CheckUpdateStatus(false);
      // A linear scan of the held keys; a null item never matches.
      foreach (SiteDef key in m_keyArray)
      {
        // The keys are SiteDef records, so the site passed in is matched by its ID.
        if (item != null && key.id == item.ID)
        {
          return true;
        }
      }
      return false;
    }

    public virtual void CopyTo(Site[] someArray, int arrayIndex)
    {
      CheckUpdateStatus(false);
      // Each SiteDef key is wrapped in a Site before it is stored in the array.
      for (int i = 0; i < m_keyArray.Length; i++)
      {
        // Each call builds new Site objects, so callers get fresh wrappers rather than shared
        // instances.
        someArray[arrayIndex + i] = new Site(m_state.Metadata, m_keyArray[i]);
      }
    }

    public virtual void Add(Site item) { throw new NotImplementedException(); }
    public virtual void Clear() { throw new NotImplementedException(); }
    public virtual bool Remove(Site item) { throw new NotImplementedException(); }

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
      get { return m_state.Metadata.IsTransacted == false; }
    }

    public virtual IEnumerator<Site> GetEnumerator()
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

    /// <summary>
    /// Subclasses get the held array itself, not a copy, so writes to it change the collection's
    /// keys.
    /// </summary>
    protected SiteDef[] Keys
    {
      get { CheckUpdateStatus(false); return m_keyArray; }
    }

    public SiteCollection(IObjectState objectState)
    {
      m_state = objectState;
    }
    /// <summary>
    /// Used by Add after it creates a site.
    /// </summary>
    protected void PostDataUpdated()
    {
      m_state.PostDataChanged();
    }

    private partial class Enumerator : IEnumerator<Site>
    {
      private IObjectMetadata m_objMetadata;
      private IEnumerator m_enumerator;

      public Enumerator(IObjectMetadata objMetadata, SiteDef[] keyArray)
      {
        m_objMetadata = objMetadata;
        m_enumerator = keyArray.GetEnumerator();
      }

      public virtual bool MoveNext()
      {
        return m_enumerator.MoveNext();
      }

      public virtual void Reset()
      {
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

  internal partial class SitesCollection : SiteCollection, IIndexedCollection<Site, SiteID>
  {
    /// <summary>
    /// The same metadata passed to the constructor; GetSite uses it, while other members reach it
    /// through the base Metadata property.
    /// </summary>
    private IObjectMetadata m_objMetadata;

    internal SitesCollection(IObjectMetadata initData)
      : base(initData.GetNewObjectState(typeof(SitesCollection), NullObjectID.ID))
    {
      m_objMetadata = initData;
    }

    protected override SiteDef[] GetKeyArray()
    {
      return new UnitOp(this.Metadata.Connection).GetAllSites(Metadata.Transaction);
    }

    public override void Add(Site item)
    {
      // Only the item's Descrition is sent to the database; the Site passed in is not stored or
      // updated.
      new LorsaNor.Site(Metadata.Connection).Create(Metadata.Transaction, item.Descrition);
      PostDataUpdated();
    }

    #region IIndexedCollection<Site,SiteID> Members

    /// <summary>
    /// Each read queries the database for that one site and returns a new Site.
    /// </summary>
    public virtual Site this[SiteID index]
    {
      get
      {
        return GetSite(index);
      }
    }

    #endregion

    Site GetSite(SiteID siteId)
    {
      SiteDef site = new UnitOp(m_objMetadata.Connection).GetSite(m_objMetadata.Transaction, siteId);
      return new Site(m_objMetadata, site);
    }
  }
}
