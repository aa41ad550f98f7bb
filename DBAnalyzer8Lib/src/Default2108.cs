/*
 * Builds the default process set for model 2108 with fixed domain, subnet and node overrides. The
 * constructor appends nine SysProcInfo entries to the inherited sysProcs_ in the order written.
 * The three channel entries share one limits and unit layout, and only the router and time entries
 * pass a non-empty second text block.
 */
using System;
using LorsaNor;

namespace DBAnalyzer8Lib
{
	public class Default2108 : DefaultDevice
	{
		#region Initialize Properties

		public override short Domain { get { return 31;}}
		public override short Subnet { get { return 2;}}
		/// <summary>
		/// Node 8 mirrors the final digit of the model number, as in the sibling defaults.
		/// </summary>
		public override short Node { get { return 8;}}

		public override String ModelNumber { get { return "2108";}}

		#endregion

		#region CTor
		public Default2108(Int64 neuronID) : base(neuronID)
		{

			// The !NN value reappears on the storage label line. Unlike Default2105, this router
			// block has a !WP line in place of !SCH.
			sysProcs_.Add(new SysProcInfo	(1,
											ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SN\n\"2100 Series Site\"\n!NN\n\"Analog Output Module\"\n!SPN\n\"Router\"\n!WP\n19200,240,2,3,70,15\n",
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
			
			// Holds a single record whose address has 4 in its fifth field, matching this entry's
			// id. No channel records are listed.
			sysProcs_.Add(new SysProcInfo	(4,
											ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Data Storage\"\n!DB\n0,01/01/1998, 00:00:00,0.0.0.0.4.0.0.0,8,7,0,8,8,0,0,\"seconds\",\"Omega Time\"\n\"2100 Series Site\",\"Analog Output Module\",\"Data Storage\"\n",
											"",
											""));
			
			// Channels 1 to 3 use ids 5 to 7, with the sub-qualifiers ANALOG_4_20_OUT_1 to _3 in the same
			// order. The OCN name repeats the SPN name, so renaming a channel means changing both
			// strings.
			sysProcs_.Add(new SysProcInfo	(5,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.ANALOG_4_20_OUT_1,
											"!SPN\n\"Channel 1\"\n!LIMITS\n8,0.0,10,9,3,0,\"%\",8,100.0,10,9,3,0,\"%\"\n!DU\n\"%\",0\n!OCN\n\"Channel 1\"\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(6,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.ANALOG_4_20_OUT_2,
											"!SPN\n\"Channel 2\"\n!LIMITS\n8,0.0,10,9,3,0,\"%\",8,100.0,10,9,3,0,\"%\"\n!DU\n\"%\",0\n!OCN\n\"Channel 2\"\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(7,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.ANALOG_4_20_OUT_3,
											"!SPN\n\"Channel 3\"\n!LIMITS\n8,0.0,10,9,3,0,\"%\",8,100.0,10,9,3,0,\"%\"\n!DU\n\"%\",0\n!OCN\n\"Channel 3\"\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(15,
											ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Modbus\"\n",
											"",
											""));


			// Ids 15 and 16 match the Modbus and EquEval ids in Default2105, while Default2110
			// puts these two at 19 and 20.
			sysProcs_.Add(new SysProcInfo	(16,
											ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"EquEval\"\n",
											"",
											""));
		}

		#endregion
	}
}
