
/*
 * Defines four notification sections that differ only in the fixed name, "!NTFY_1" through
 * "!NTFY_4", that each passes to the shared SysProcSection_NTFY base. All fields and behaviour
 * live in the base, and each subclass adds only its constructors and a Clone that rebuilds its own
 * concrete type.
 */
namespace ConfigManagementLib
{
	/*
	 * SysProc section objects.
	 */

	public class SysProcSection_NTFY_1 : SysProcSection_NTFY
	{
		/// <summary>
		/// Sets only the section name, leaving every other field to whatever the base constructor
		/// gives it.
		/// </summary>
		public SysProcSection_NTFY_1() : base("!NTFY_1") { }
		/// <summary>
		/// The caller cannot choose the section name, so an instance of this class always carries
		/// "!NTFY_1".
		/// </summary>
		public SysProcSection_NTFY_1(string notifyMethod, NotifyCtrl notifyCtrl, ModifiedList<TAPContact> tapContacts, ModifiedList<PgrContact> pgrContacts, int svrGroup, ModifiedList<string> smsContacts)
			 : base("!NTFY_1", notifyMethod, notifyCtrl, tapContacts, pgrContacts, svrGroup, smsContacts) { }

		/// <summary>
		/// The name is not copied here: it comes back from the constructor, so the clone stays
		/// "!NTFY_1" and is still a SysProcSection_NTFY_1.
		/// </summary>
		public override SysProcSectionBase Clone()
		{
			// Hands over the same list objects it holds; whether the base copies them is decided
			// in its constructor.
			return new SysProcSection_NTFY_1(this.notifyMethod_, this.notifyCtrl_, this.tapContacts_, this.pgrContacts_, this.svrGroup_, this.smsContacts_);
		}
	}


	public class SysProcSection_NTFY_2 : SysProcSection_NTFY
	{
		public SysProcSection_NTFY_2() : base("!NTFY_2") { }
		public SysProcSection_NTFY_2(string notifyMethod, NotifyCtrl notifyCtrl, ModifiedList<TAPContact> tapContacts, ModifiedList<PgrContact> pgrContacts, int svrGroup, ModifiedList<string> smsContacts)
			 : base("!NTFY_2", notifyMethod, notifyCtrl, tapContacts, pgrContacts, svrGroup, smsContacts) { }

		public override SysProcSectionBase Clone()
		{
			return new SysProcSection_NTFY_2(this.notifyMethod_, this.notifyCtrl_, this.tapContacts_, this.pgrContacts_, this.svrGroup_, this.smsContacts_);
		}
	}

	public class SysProcSection_NTFY_3 : SysProcSection_NTFY
	{
		public SysProcSection_NTFY_3() : base("!NTFY_3") { }
		public SysProcSection_NTFY_3(string notifyMethod, NotifyCtrl notifyCtrl, ModifiedList<TAPContact> tapContacts, ModifiedList<PgrContact> pgrContacts, int svrGroup, ModifiedList<string> smsContacts)
			 : base("!NTFY_3", notifyMethod, notifyCtrl, tapContacts, pgrContacts, svrGroup, smsContacts) { }

		public override SysProcSectionBase Clone()
		{
			return new SysProcSection_NTFY_3(this.notifyMethod_, this.notifyCtrl_, this.tapContacts_, this.pgrContacts_, this.svrGroup_, this.smsContacts_);
		}
	}

	public class SysProcSection_NTFY_4 : SysProcSection_NTFY
	{
		public SysProcSection_NTFY_4() : base("!NTFY_4") { }
		public SysProcSection_NTFY_4(string notifyMethod, NotifyCtrl notifyCtrl, ModifiedList<TAPContact> tapContacts, ModifiedList<PgrContact> pgrContacts, int svrGroup, ModifiedList<string> smsContacts)
			 : base("!NTFY_4", notifyMethod, notifyCtrl, tapContacts, pgrContacts, svrGroup, smsContacts) { }

		public override SysProcSectionBase Clone()
		{
			// Each subclass must override Clone with its own type, or a clone would lose its fixed
			// section name.
			return new SysProcSection_NTFY_4(this.notifyMethod_, this.notifyCtrl_, this.tapContacts_, this.pgrContacts_, this.svrGroup_, this.smsContacts_);
		}
	}


}
