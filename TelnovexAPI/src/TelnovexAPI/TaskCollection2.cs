namespace TelnovexAPI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Base of the internal collections of scheduled tasks.
	/// </summary>
	internal abstract partial class TaskCollection2 : ICollection<ITask>
	{
		#region Initialization

		#region New

		/// <summary>
		/// Holds the object state passed to the constructor; Metadata, IsReadOnly and the
		/// enumerator all read through it.
		/// </summary>
		private IObjectState m_state;
		/// <summary>
		/// The task keys are stored as node definitions, the same type the node collection uses.
		/// </summary>
		private LorsaNor.NodeDef[] m_keyArray;

		/// <summary>
		/// Classes that derive from this must implement this method.  It is
		/// used to load in the array of keys shared by all the classes that
		/// derive from this class.
		/// </summary>
		/// <returns>An array of definition objects is returned.</returns>
		protected abstract LorsaNor.NodeDef[] GetKeyArray();

		/// <summary>
		/// Only stores the state; the key array is not loaded here, so every member first goes
		/// through CheckUpdateStatus.
		/// </summary>
		public TaskCollection2(IObjectState objectState)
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
			// The collection counts as read-only whenever the metadata is not transacted.
			get { return !this.m_state.Metadata.IsTransacted; }
		}

		public virtual bool Contains(ITask item)
		{
			this.CheckUpdateStatus(false);

			for (int entryIndex = 0; entryIndex < this.m_keyArray.Length; entryIndex++)
			{
				// Each stored definition points at its task, so the task passed in is matched by its
				// task ID.
				if (item != null && this.m_keyArray[entryIndex].Pointer.Equals(item.TaskID) == true)
				{
					return true;
				}
			}

			return false;
		}

		public virtual void CopyTo(ITask[] someArray, int arrayIndex)
		{
			this.CheckUpdateStatus(false);
			// The target array needs room from arrayIndex for every key.
			foreach (ITask entryTask in this)
			{
				someArray[arrayIndex++] = entryTask;
			}
		}

		public virtual void Add(ITask item) { throw new NotImplementedException(); }
		public virtual void Clear() { throw new NotImplementedException(); }
		public virtual bool Remove(ITask item) { throw new NotImplementedException(); }

		#region IEnumerable<ITask> Members

		public virtual IEnumerator<ITask> GetEnumerator()
		{
			this.CheckUpdateStatus(false);
			// The enumerator gets the array reference held at this moment, so a later reload does
			// not change an enumeration already running.
			LorsaNor.NodeDef[] returnArray = this.m_keyArray;
			return new Enumerator(this.m_state.Metadata, returnArray);
		}

		#endregion IEnumerable<ITask> Members

		#region IEnumerable Members

		/// <summary>
		/// Overriding this simplifies building child classes that use custom
		/// enumerators.
		/// </summary>
		/// <returns>The enumerator for the object.</returns>
		public virtual IEnumerator GetGeneralEnumerator()
		{
			// Routes the non-generic enumeration through this virtual method, so a derived class
			// only needs to override one place.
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

		private partial class Enumerator : IEnumerator<ITask>
		{
			private IObjectMetadata m_objMetadata;
			private IEnumerator m_enumerator;

			public Enumerator(IObjectMetadata objMetadata, LorsaNor.NodeDef[] keyArray)
			{
				m_objMetadata = objMetadata;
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
				System.GC.SuppressFinalize(this);
			}

			#endregion IDisposable Members
		}
	}
}
