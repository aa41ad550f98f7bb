using LorsaNor;


namespace LorsaNor {
	/// <summary>
	/// Non pointing node IDs.
	/// </summary>
	public class NonPointingNodeIDs {
		/// <summary>
		/// These sentinels all report ID -1 and differ only in NodeType, so callers have to check
		/// NodeType to tell them apart.
		/// </summary>
		private class	UnknownIDPointer : INodeIDPointer {
			/// <summary>
			/// Tye node ID
			/// </summary>
			public ENUM_NODE_TYPE_EX NodeType {
				get {
					return ENUM_NODE_TYPE_EX.NODE_TYPE_UNKNOWN;
				}
			}

			/// <summary>
			/// The ID value
			/// </summary>
			public long IDValue {
				get {
					return -1;
				}
			}

			public override string ToString() {
				return "-1";
			}
		}

		private class	RootIDPointer : INodeIDPointer {
			/// <summary>
			/// Type of node ID
			/// </summary>
			public ENUM_NODE_TYPE_EX NodeType {
				get {
					return ENUM_NODE_TYPE_EX.NODE_TYPE_ROOT;
				}
			}

			/// <summary>
			/// The ID value
			/// </summary>
			public long IDValue {
				get {
					return -1;
				}
			}

			public override string ToString() {
				return "-1";
			}
		}

		private class 	GroupIDPointer : INodeIDPointer {
			/// <summary>
			/// Type of node ID
			/// </summary>
			public ENUM_NODE_TYPE_EX NodeType {
				get {
					return ENUM_NODE_TYPE_EX.NODE_TYPE_GROUP;
				}
			}

			/// <summary>
			/// The ID value
			/// </summary>
			public long IDValue {
				get {
					return -1;
				}
			}

			public override string ToString() {
				return "-1";
			}
		}

		private class	ErrorID : INodeIDPointer {
			/// <summary>
			/// Node type
			/// </summary>
			public ENUM_NODE_TYPE_EX NodeType {
				get {
					return ENUM_NODE_TYPE_EX.NODE_TYPE_ERROR;
				}
			}

			/// <summary>
			/// ID value
			/// </summary>
			public long IDValue {
				get {
					return -1;
				}
			}

			public override string ToString() {
				return "-1";
			}
		}

		/// <summary>
		/// The static constructor creates each sentinel once, so every caller gets the same shared
		/// instance.
		/// </summary>
		static NonPointingNodeIDs () {
			m_unknownID	= new UnknownIDPointer ();
			m_rootID	= new RootIDPointer ();
			m_groupID	= new GroupIDPointer ();
			m_errorID	= new ErrorID ();
		}

		public static INodeIDPointer Unknown {
			get {
				return m_unknownID;
			}
		}

		public static INodeIDPointer Root {
			get {
				return m_rootID;
			}
		}

		public static INodeIDPointer Group {
			get {
				return m_groupID;
			}
		}

		public static INodeIDPointer Error {
			get {
				return m_errorID;
			}
		}

		private static INodeIDPointer		m_unknownID;
		private static INodeIDPointer		m_rootID;
		private static INodeIDPointer		m_groupID;
		private static INodeIDPointer		m_errorID;
	}

	/// <summary>
	/// Handles unit ID pointers.
	/// </summary>
	public class UnitIDPointer : IUnitIDPointer {
		/// <summary>
		/// The private constructor leaves Unknown as the only way to obtain an instance.
		/// </summary>
		private UnitIDPointer () {}

		/// <summary>
		/// Unit type for this unit ID.
		/// </summary>
		public UNIT_TYPE UnitType {
			get {
				return UNIT_TYPE.UNKNOWN;
			}
		}

		/// <summary>
		/// The ID value for this unit.
		/// </summary>
		public long IDValue {
			get {
				return -1;
			}
		}

		/// <summary>
		/// The unknown unit ID.
		/// </summary>
		public static IUnitIDPointer Unknown {
			get {
				// The instance is created lazily on first use; this check is not synchronised
				// between threads.
				if (m_unknownPointer == null) {
					m_unknownPointer	= new UnitIDPointer ();
				}

				return m_unknownPointer;
			}
		}

		private static IUnitIDPointer		m_unknownPointer;
	}
}
