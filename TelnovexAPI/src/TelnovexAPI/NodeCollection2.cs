namespace TelnovexAPI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Base of the internal collections of nodes.
	/// </summary>
	internal abstract partial class NodeCollection2 : ICollection<Node>
	{
		#region Initialization

		#region New

		/// <summary>
		/// Holds the object state passed to the constructor; Metadata, IsReadOnly and the
		/// enumerator all read through it.
		/// </summary>
		private IObjectState m_state;
		/// <summary>
		/// Key array that Count, Contains, CopyTo, Keys and the enumerator read, always after
		/// CheckUpdateStatus(false).
		/// </summary>
		private LorsaNor.NodeDef[] m_keyArray;

		/// <summary>
		/// Classes that derive from this must implement this method.  It is
		/// used to load in the array of keys shared by all the classes that
		/// derive from this class.
		/// 
		/// A class usually wraps rows from a table or row/column values from
		/// several tables.  Since it is often desirable to manipulate these
		/// rows en masse it is common practice to build a collection of the
		/// wrapped objects (classes).  The GetKeyArray method is used to fill
		/// in an array with a definition of the wrapped objects, i.e. the
		/// table name and column value.
		/// </summary>
		/// <returns>An array of definition objects is returned.</returns>
		protected abstract LorsaNor.NodeDef[] GetKeyArray();

		/// <summary>
		/// Only stores the state; the key array is not loaded here, so every member first goes
		/// through CheckUpdateStatus.
		/// </summary>
		public NodeCollection2(IObjectState objectState)
		{
			m_state = objectState;
		}

		#endregion New

		#region Metadata

		public virtual IObjectMetadata Metadata
		{
			get
			{
				return this.m_state.Metadata;
			}
		}

		#endregion Metadata

		#endregion Initialization

		#region Methods

		#region ICollection

		#region Public

		public virtual int Count
		{
			get
			{
				this.CheckUpdateStatus(false);
				return this.m_keyArray.Length;
			}
		}

		public virtual bool IsReadOnly
		{
			// The collection counts as read-only whenever the metadata is not transacted, and
			// writable only inside a transaction.
			get { return !this.m_state.Metadata.IsTransacted; }
		}

		public virtual bool Contains(Node item)
		{
			this.CheckUpdateStatus(false);

			for (int entryIndex = 0; entryIndex < this.m_keyArray.Length; entryIndex++)
			{
				// Each stored definition is matched by ID against the definition the node passed in
				// wraps.
				if (item != null && this.m_keyArray[entryIndex].ID == item.NodeDef.ID)
				{
					return true;
				}
			}

			return false;
		}

		public virtual void CopyTo(Node[] someArray, int arrayIndex)
		{
			this.CheckUpdateStatus(false);
			// Copies the nodes built from the key definitions into the target array, so the array must have
			// room from arrayIndex for every key.
			foreach (Node node in this)
			{
				someArray[arrayIndex++] = node;
			}
		}

		public virtual void Add(Node item) { throw new NotImplementedException(); }
		public virtual void Clear() { throw new NotImplementedException(); }
		public virtual bool Remove(Node item) { throw new NotImplementedException(); }

		#region IEnumerable<Node> Members

		public virtual IEnumerator<Node> GetEnumerator()
		{
			this.CheckUpdateStatus(false);
			// The enumerator gets the array reference held at this moment; if the keys are
			// reloaded later, an enumeration already running keeps walking the old array.
			LorsaNor.NodeDef[] returnArray = this.m_keyArray;
			return new Enumerator(this.m_state.Metadata, returnArray);
		}

		#endregion IEnumerable<Node> Members

		#region IEnumerable Members

		/// <summary>
		/// Overriding this simplifies building child classes that use custom
		/// enumerators.
		/// </summary>
		/// <returns>The enumerator for the object.</returns>
		public virtual IEnumerator GetGeneralEnumerator()
		{
			// Routes the non-generic enumeration through this virtual method, so a derived class
			// only needs to override one place to change both.
			return this.GetEnumerator();
		}

		IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetGeneralEnumerator();
		}

		#endregion IEnumerable Members

		#endregion Public

		#region Internal

		protected LorsaNor.NodeDef[] Keys
		{
			get
			{
				this.CheckUpdateStatus(false);
				return this.m_keyArray;
			}
		}

		#endregion Internal

		#endregion ICollection

		#endregion Methods

		private partial class Enumerator : IEnumerator<Node>
		{
			private IObjectMetadata m_objMetadata;
			private IEnumerator m_enumerator;

			public Enumerator(IObjectMetadata objMetadata, LorsaNor.NodeDef[] keyArray)
			{
				m_objMetadata = objMetadata;
				// Walks the key array with the array's own enumerator; MoveNext and Reset are
				// passed straight through to it.
				m_enumerator = keyArray.GetEnumerator();
			}

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public virtual bool MoveNext()
			{
				return m_enumerator.MoveNext();
			}

			public virtual void Reset()
			{
				m_enumerator.Reset();
			}

			#endregion IEnumerator Members

			#region IDisposable Members

			protected virtual void Dispose(bool disposing)
			{
			}

			public void Dispose()
			{
				this.Dispose(true);
				// There is no finalizer here; this only stops a derived one from running after
				// Dispose.
				System.GC.SuppressFinalize(this);
			}

			#endregion IDisposable Members
		}
	}
}
