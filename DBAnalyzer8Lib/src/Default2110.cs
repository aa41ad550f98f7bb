/*
 * Builds the default process set for model 2110, overriding domain, subnet and node and appending
 * thirteen SysProcInfo entries to the inherited sysProcs_ in the order written. The entries are
 * linked through dotted addresses whose fifth field equals another entry's id. The flow entries
 * refer to ids 5 and 6, the totals refer to the flow entries, and several outputs and storage
 * records refer to id 4. Renumbering an entry means updating every address that names it.
 */
using System;
using LorsaNor;

namespace DBAnalyzer8Lib
{
	public class Default2110 : DefaultDevice
	{
		#region Initialize Properties

		public override short Domain { get { return 31;}}
		public override short Subnet { get { return 2;}}
		public override short Node { get { return 10;}}

		public override String ModelNumber { get { return "2110";}}

		#endregion

		#region CTor
		public Default2110(Int64 neuronID) : base(neuronID)
		{

			// Same router layout as Default2108 apart from the module name, which reappears on
			// every Data Storage label line.
			sysProcs_.Add(new SysProcInfo	(1,
											ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SN\n\"2100 Series Site\"\n!NN\n\"2110 Ultrasonic Module\"\n!SPN\n\"Router\"\n!WP\n19200,240,2,3,70,15\n",
											"!NURON\n0,3,2,3,4,0\n",
											""));
			
			// Here the time and file entries also carry a !FLC line, which Default2105 places in
			// its storage entry instead.
			sysProcs_.Add(new SysProcInfo	(2,
											ENUM_PRIMARY_QUAL.TIME_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Time\"\n!FLC\n0,0,0\n",
											"!TCD\n0,0,0\n",
											""));
			
			sysProcs_.Add(new SysProcInfo	(3,
											ENUM_PRIMARY_QUAL.FILE_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Files\"\n!FLC\n0,0,0\n",
											"",
											""));
			
			// Five records, numbered 0, 1, 2, 4 and 5. Their addresses carry 4, 12, 5, 7 and 9,
			// the ids of Data Storage, Input Voltage, Level, Flow Rate and Total Flow. Each lower
			// bound repeats that entry's first !LIMITS value, for example -1.0 m for Level and 7.0
			// volts for Input Voltage.
			sysProcs_.Add(new SysProcInfo	(4,
											ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Data Storage\"\n!DB\n0,01/01/1998, 00:00:00,0.0.0.0.4.0.0.0,8,7,0,8,8,0,0,\"seconds\",\"Omega Time\"\n\"2100 Series Site\",\"2110 Ultrasonic Module\",\"Data Storage\"\n1,01/01/1998, 00:00:00,0.0.0.0.12.0.0.0,13,8,7.0,3,2,1,0,\"volts\",\"\"\n\"2100 Series Site\",\"2110 Ultrasonic Module\",\"Input Voltage\"\n2,01/01/1998, 00:00:00,0.0.0.0.5.0.0.0,1,8,-1.0,5,2,3,0,\"m\",\"\"\n\"2100 Series Site\",\"2110 Ultrasonic Module\",\"Level\"\n4,01/01/1998, 00:00:00,0.0.0.0.7.0.0.0,3,8,0.0,7,9,3,0,\"m3s\",\"\"\n\"2100 Series Site\",\"2110 Ultrasonic Module\",\"Flow Rate\"\n5,01/01/1998, 00:00:00,0.0.0.0.9.0.0.0,12,8,-999999999.0,15,15,3,0,\"m3\",\"\"\n\"2100 Series Site\",\"2110 Ultrasonic Module\",\"Total Flow\"\n",
											"",
											""));
			
			// Its !OUTPUT1 address points at id 4 with 900,900 on the following line, while Input
			// Voltage uses 86400,86400.
			sysProcs_.Add(new SysProcInfo	(5,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.LEVEL_SENSOR,
											"!SPN\n\"Level\"\n!LIMITS\n8,-1.0,5,2,3,0,\"m\",8,4.0,5,2,3,0,\"m\"\n!LL\n0.01,0.005\n!DU\n\"ft\",0\n!OUTPUT1\n0.0.0.0.4.0.0.0\n900,900\n0,0\n0,\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(7,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.FLOW_SENSOR,
											"!FI\n0.0.0.0.5.0.0.0,15,0.0.0.0.6.0.0.0,15\n!LIMITS\n8,0.0,7,9,3,0,\"m3s\",8,999999999.0,7,9,3,0,\"m3s\"\n!DU\n\"gpm\",0\n!SPN\n\"Flow Rate\"\n!MANN\n\"ROUND\",8,0.0120000000,3,0,3,1,\"\",8,0.01,5,2,3,1,\"\",8,0.3048000000,5,2,3,1,\"m\"\n!OUTPUT1\n0.0.0.0.4.0.0.0\n900,900\n0,0\n0,\n",
											"",
											""));
			
			// Same !FI addresses and !MANN block as id 7, but it has no !OUTPUT1 section and its
			// !DU line ends in 1 instead of 0.
			sysProcs_.Add(new SysProcInfo	(8,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.FLOW_SENSOR,
											"!FI\n0.0.0.0.5.0.0.0,15,0.0.0.0.6.0.0.0,15\n!LIMITS\n8,0.0,7,9,3,0,\"m3s\",8,999999999.0,7,9,3,0,\"m3s\"\n!DU\n\"gpm\",1\n!SPN\n\"Flow Rate 2\"\n!MANN\n\"ROUND\",8,0.0120000000,3,0,3,1,\"\",8,0.01,5,2,3,1,\"\",8,0.3048000000,5,2,3,1,\"m\"\n",
											"",
											""));
			
			// The !VI address refers to id 7 (Flow Rate), just as id 10's refers to id 8 (Flow
			// Rate 2), so the two flow/total pairs must be renumbered together.
			sysProcs_.Add(new SysProcInfo	(9,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.VOLUME_SENSOR,
											"!VI\n0.0.0.0.7.0.0.0,15\n!LIMITS\n8,-999999999.0,15,15,3,0,\"m3\",8,999999999.0,9,15,15,0,\"m3\"\n!DU\n\"gal\",0\n!SPN\n\"Total Flow\"\n!ROV\n9,999999.999,9,9,3,0,\"m3\",1,1,900\n!OUTPUT1\n0.0.0.0.4.0.0.0\n86400,900\n0,0\n0,\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(12,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.VOLTAGE_SENSOR,
											"!SPN\n\"Input Voltage\"\n!DU\n\"volts\",0\n!LIMITS\n8,7.0,3,2,1,0,\"volts\",8,16.0,3,2,1,0,\"volts\"\n!OUTPUT1\n0.0.0.0.4.0.0.0\n86400,86400\n0,0\n0,\n",
											"",
											""));
			
			sysProcs_.Add(new SysProcInfo	(18,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.TEMP_SENSOR,
											"!SPN\n\"Temperature\"\n!DU\n\"°C\",1\n!LIMITS\n8,0.0,5,3,2,0,\"°C\",8,100.0,5,3,2,0,\"°C\"\n!OUTPUT1\n0.0.0.0.4.0.0.0\n900,900\n0,0\n0,\n",
											"",
											""));
			
			// Added after id 18, so list order does not follow id order here either.
			sysProcs_.Add(new SysProcInfo	(10,
											ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO,
											ENUM_SUB_QUAL.VOLUME_SENSOR,
											"!VI\n0.0.0.0.8.0.0.0,15\n!LIMITS\n8,-999999999.0,15,15,3,0,\"m3\",8,999999999.0,9,15,15,0,\"m3\"\n!DU\n\"gal\",1\n!SPN\n\"Total Flow 2\"\n!ROV\n9,999999.999,9,9,3,0,\"m3\",1,1,900\n",
											"",
											""));
			
			// Modbus and EquEval sit at ids 19 and 20 here, not 15 and 16 as in the other two
			// defaults.
			sysProcs_.Add(new SysProcInfo	(20,
											ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"EquEval\"\n",
											"",
											""));

			sysProcs_.Add(new SysProcInfo	(19,
											ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,
											ENUM_SUB_QUAL.NO_SUB_TYPE,
											"!SPN\n\"Modbus\"\n",
											"",
											""));
		}

		#endregion
	}
}
