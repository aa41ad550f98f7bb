/*
 * Builds the default process set for a device with model number 2105. The overrides fix its
 * domain, subnet and node values, and the constructor appends one SysProcInfo per process to the
 * inherited sysProcs_ collection. Each entry pairs a numeric id and two qualifiers with three text
 * blocks made of "!"-prefixed tag lines followed by value lines. Several blocks refer to other
 * entries through dotted addresses whose fifth field equals that entry's id, so ids, names and
 * those addresses have to change together.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
	public class Default2105 : DefaultDevice
	{
		#region Initialize Properties

		/// <summary>
		/// Node follows the last digits of the model number (5 here, 8 for 2108, 10 for 2110),
		/// while domain 31 and subnet 2 are shared by all three defaults.
		/// </summary>
		public override short Domain { get { return 31;}}
		public override short Subnet { get { return 2;}}
		public override short Node { get { return 5;}}

		/// <summary>
		/// The same digits appear in the module name "2105 Interface Module" inside the router and
		/// storage blocks, so keep them in step when renaming.
		/// </summary>
		public override String ModelNumber { get { return "2105";}}

		#endregion

		#region CTor
		/// <summary>
		/// C# runs the base constructor with neuronID before these Add calls. Entries are added in
		/// the order written, not sorted by id: 22 comes before 17, and 7 and 9 come late. Any code
		/// that walks sysProcs_ by position sees that order.
		/// </summary>
		public Default2105(Int64 neuronID) : base(neuronID)
		{

			// Only this entry and the time entry pass a non-empty second text block, and every
			// entry here leaves the third block empty. The !SN and !NN values reappear on each
			// label line of the storage entry.
			sysProcs_.Add(new SysProcInfo	(1,
											ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SN\n\"2100 Series Site\"\n!NN\n\"2105 Interface Module\"\n!SPN\n\"Router\"\n!SCH\n1,01/01/2006,01:00:00,01/01/2006,01:01:00,60\n",
											"!NURON\n0,3,2,3,4,0\n",
											""));
			
			sysProcs_.Add(new SysProcInfo	(2,
											ENUM_PRIMARY_QUAL.TIME_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Time\"\n",
											"!TCD\n0,0,0\n",
											""));
			
			sysProcs_.Add(new SysProcInfo	(3,
											ENUM_PRIMARY_QUAL.FILE_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Files\"\n",
											"",
											""));
			
			// Each record is a comma-separated line followed by a site/module/name label line. The
			// first address has 4 in its fifth field, matching this entry's id. The second has 12,
			// matching the Input Voltage entry named on its label line, and its 7.0 repeats that
			// entry's lower limit.
			sysProcs_.Add(new SysProcInfo	(4,
											ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Data Storage\"\n!FLC\n0,0,0\n!DB\n0,01/01/1998, 00:00:00,0.0.0.0.4.0.0.0,8,7,0,8,8,0,0,\"seconds\",\"Omega Time\"\n\"2100 Series Site\",\"2105 Interface Module\",\"Data Storage\"\n1,01/01/1998, 00:00:00,0.0.0.0.12.0.0.0,13,8,7.0,3,2,1,0,\"volts\",\"\"\n\"2100 Series Site\",\"2105 Interface Module\",\"Input Voltage\"\n",
											"",
											""));
			
			// The !OUTPUT1 address has 4 in its fifth field, the id of Data Storage. This name is
			// repeated on that entry's second label line.
			sysProcs_.Add(new SysProcInfo	(12,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.VOLTAGE_SENSOR,
											"!SPN\n\"Input Voltage\"\n!DU\n\"volts\",0\n!LIMITS\n8,7.0,3,2,1,0,\"volts\",8,16.0,3,2,1,0,\"volts\"\n!OUTPUT1\n0.0.0.0.4.0.0.0\n86400,86400\n0,0\n0,\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(14,
											ENUM_PRIMARY_QUAL.ALARM_SYS_PRO,
											ENUM_SUB_QUAL.DIALOUT_ALARM,
											"!SPN\n\"Alarm\"\n!PGR\n0,\"Pager List\",10,5\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(15,
											ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Modbus\"\n",
											"",
											""));


			// Unlike the Default2108 and Default2110 versions, this block also carries empty !CNDE
			// and !EQUE tags.
			sysProcs_.Add(new SysProcInfo	(16,
											ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"EquEval\"\n!CNDE\n!EQUE\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(20,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.RAIN_GAUGE,
											"!SPN\n\"Rainfall\"\n!RGTYPE\n\"0.01 in/tip\"\n!DMODE\n\"VOID PAD\",0.0\n!DU\n\"in\",0\n",
											"",
											""));


			sysProcs_.Add(new SysProcInfo	(22,
											ENUM_PRIMARY_QUAL.SONDE_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Sonde\"\n!PMODE\n\"POWER_CYCLE\",30\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(17,
											ENUM_PRIMARY_QUAL.ACTUATOR_SYS_PRO,
											ENUM_SUB_QUAL.WIRELESS_POWER,
											"!SPN\n\"Wireless Power\"\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(18,
											ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO,
											ENUM_SUB_QUAL.PUSH_1XRTT,
											"!SPN\n\"Data Push\"\n!PUSHIP\n0.0.0.0,0,0,0\n",
											"",
											""));

			// Entries 17 and 19 share the WIRELESS_POWER sub-qualifier, so only the primary
			// qualifier tells the actuator from the sensor.
			sysProcs_.Add(new SysProcInfo	(19,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.WIRELESS_POWER,
											"!SPN\n\"Wireless Signal\"\n!DU\n\"%\",0\n!LIMITS\n8,0.0,3,2,1,0,\"%\",8,100.0,3,2,1,0,\"%\"\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(7,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.FLOW_SENSOR,
											"!LIMITS\n8,0.0,7,9,3,0,\"m3s\",8,999999999.0,7,9,3,0,\"m3s\"\n!DU\n\"gpm\",1\n!SPN\n\"Flow Rate\"\n!MANN\n\"ROUND\",8,0.0120000000,3,0,3,1,\"\",8,0.01,5,2,3,1,\"\",8,0.3048000000,5,2,3,1,\"m\"\n",
											"",
											""));

			// The !VI address has 7 in its fifth field, the id of the Flow Rate entry above, so
			// renumbering that entry breaks this link.
			sysProcs_.Add(new SysProcInfo	(9,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.VOLUME_SENSOR,
											"!VI\n0.0.0.0.7.0.0.0,15\n!LIMITS\n8,-999999999.0,15,15,3,0,\"m3\",8,999999999.0,9,15,15,0,\"m3\"\n!DU\n\"gal\",1\n!SPN\n\"Total Flow\"\n!ROV\n9,999999.999,9,9,3,0,\"m3\",1,1,900\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(21,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.SAMPLER_EVENT,
											"!SPN\n\"Sampler\"\n!SAMP_ENAB\n4,0,\"ALWAYS\"\n!SAMP_PACE\n0,\"NEVER\"\n!DU\n\"bottle\",0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(60,
											ENUM_PRIMARY_QUAL.ADFM_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"ADFM\"\n!ADFM_STATE\n0\n!ADFM_PUSH\n0\n!ADFM_COM\n9600,\"8N1\"\n",
											"",
											""));

			// Ids 24 through 43 are twenty entries that differ only in id and name. The name
			// suffix is the id minus 24: id 25 is Proxy1 and id 43 is Proxy19. Id 24 has no
			// suffix.
			sysProcs_.Add(new SysProcInfo	(24,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(25,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy1\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(26,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy2\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(27,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy3\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(28,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy4\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(29,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy5\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(30,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy6\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(31,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy7\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(32,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy8\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(33,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy9\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(34,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy10\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(35,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy11\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(36,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy12\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(37,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy13\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(38,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy14\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(39,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy15\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(40,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy16\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(41,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy17\"\n!SPSTATE\n0\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(42,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy18\"\n!SPSTATE\n0\n",
											"",
											""));

			// Last entry; another proxy would continue the pattern with id 44 and the name
			// Proxy20.
			sysProcs_.Add(new SysProcInfo	(43,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.GENERIC,
											"!SPN\n\"Proxy19\"\n!SPSTATE\n0\n",
											"",
											""));
		}

		#endregion
	}
}
