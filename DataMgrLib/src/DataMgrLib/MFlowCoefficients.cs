using LorsaNor;
using Utility;

namespace DataMgrLib
{
	/// <summary>
	/// Set-up of MFlowConversion: the unit conversions around the formulas, the coefficients the
	/// formulas read from m_adCoef, and the conversion of one level. The weir and flume formulas
	/// take the head in feet and give cubic feet per second (standard open-channel ratings).
	/// </summary>
	public partial class MFlowConversion
	{
		internal static readonly string[] s_astrLevelUnits = { "m", "ft", "mm", "in" };	// ENUM_LEVEL_UNITS_EX order
		internal static readonly string[] s_astrFlowUnits = { "gps", "gpm", "gph", "mgd", "cfs", "cfm", "cfh", "cfd", "afd", "l/s", "m3s", "m3m", "m3h", "m3d" };	// ENUM_FLOW_UNITS_EX order

		/// <summary>
		/// Levels come in the device's level units and flows go out in its flow units. A user
		/// equation works in its own level and flow units; a data-points table sets its units in
		/// vDataPointsCoefficients.
		/// </summary>
		protected unsafe void vSetType(IDatabaseTransaction trans, CPrimaryDeviceDataEx* cPrimaryDevice)
		{
			this.m_cPrimaryDevice = *cPrimaryDevice;
			ENUM_PRIMARY_DEVICE_EX nDevice = this.m_cPrimaryDevice.m_ePrimaryDevice;
			string strLevelUnits = "ft";
			string strFlowUnits = "cfs";
			if (nDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_USER_EQUATION)
			{
				strLevelUnits = s_astrLevelUnits[(int)this.m_cPrimaryDevice.m_eUserEqLevelUnits];
				strFlowUnits = s_astrFlowUnits[(int)this.m_cPrimaryDevice.m_eUserEqFlowUnits];
			}
			this.m_cLevelConvert.bSetConversionType(trans, new DataTypeID(ENUM_DATA_TYPE.LEVEL), s_astrLevelUnits[(int)this.m_cPrimaryDevice.m_eLevelUnits], strLevelUnits, "");
			this.m_cFlowConvert.bSetConversionType(trans, new DataTypeID(ENUM_DATA_TYPE.FLOW_RATE), strFlowUnits, s_astrFlowUnits[(int)this.m_cPrimaryDevice.m_eFlowUnits], "");

			if (nDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_USER_EQUATION)
			{
				// c0*h^c1 + c2*h^c3, read by dFunc9.
				this.m_adCoef[0] = this.m_cPrimaryDevice.m_dCoeff1;
				this.m_adCoef[1] = this.m_cPrimaryDevice.m_dPower1;
				this.m_adCoef[2] = this.m_cPrimaryDevice.m_dCoeff2;
				this.m_adCoef[3] = this.m_cPrimaryDevice.m_dPower2;
			}
			else if (nDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_DATA_POINTS)
				this.vDataPointsCoefficients(trans);
			else
				this.vGeneralCoefficients(nDevice, this.m_cPrimaryDevice.m_nPrimaryDeviceType, this.m_cPrimaryDevice.m_nPrimaryDeviceSize);
		}

		/// <summary>
		/// Flow, in the device's flow units, for one level in its level units. Devices without a
		/// formula here (Manning, area-velocity) give 0.
		/// </summary>
		public double dConvert(double dLevel, double dVelocity)
		{
			ENUM_PRIMARY_DEVICE_EX nDevice = this.m_cPrimaryDevice.m_ePrimaryDevice;
			double dHead = this.m_cLevelConvert.dConvert(dLevel, 1);
			double dFlow;
			if (nDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_DATA_POINTS)
				dFlow = this.dDataPointsLevelToFlow(dHead, dVelocity);
			else if (nDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_USER_EQUATION)
				dFlow = this.dUserEquationLevelToFlow(dHead, nDevice);
			else
				dFlow = this.dGeneralLevelToFlow(dHead, nDevice, this.m_cPrimaryDevice.m_nPrimaryDeviceType, this.m_cPrimaryDevice.m_nPrimaryDeviceSize);
			return this.m_cFlowConvert.dConvert(dFlow, 1);
		}

		private unsafe void vSetPowerLaw(double dCoefficient, double dPower)
		{
			this.m_adCoef[0] = dCoefficient;
			this.m_adCoef[1] = dPower;
			this.m_adCoef[2] = 0.0;
			this.m_adCoef[3] = 0.0;
		}

		/// <summary>
		/// Crest length in feet; it is entered in the device's level units.
		/// </summary>
		private double dCrestLengthFeet()
		{
			return this.m_cLevelConvert.dConvert(this.m_cPrimaryDevice.m_dCrestLength, 1);
		}

		private bool m_bNoRatingLogged;

		/// <summary>
		/// The rating curves of these devices are not known to this library: their flow is 0, and
		/// the log says so once per conversion.
		/// </summary>
		private void vNoRating(string strDevice, int nSize)
		{
			this.vSetPowerLaw(0.0, 0.0);
			if (!this.m_bNoRatingLogged)
				Logger.LogError("DataMgrLib::MFlowConversion: no rating is known for " + strDevice + " size " + nSize + "; its flow is 0");
			this.m_bNoRatingLogged = true;
		}

		/// <summary>
		/// Q = C * H^2.5 for the notch angles 22.5, 30, 45, 60, 90 and 120 degrees (sizes 0 to 5).
		/// </summary>
		protected void vWeirVNotchCoefficients(int nSize)
		{
			double[] adC = { 0.497, 0.676, 1.035, 1.443, 2.5, 4.33 };
			if (nSize < 0 || nSize >= adC.Length)
			{
				this.vNoRating("V-notch weir", nSize);
				return;
			}
			this.vSetPowerLaw(adC[nSize], 2.5);
		}

		/// <summary>
		/// Francis: Q = 3.33 (L - 0.2 H) H^1.5 = 3.33 L H^1.5 - 0.666 H^2.5, read by dFunc9.
		/// </summary>
		protected unsafe void vWeirRectWithEndCoefficients()
		{
			this.m_adCoef[0] = 3.33 * this.dCrestLengthFeet();
			this.m_adCoef[1] = 1.5;
			this.m_adCoef[2] = -0.666;
			this.m_adCoef[3] = 2.5;
		}

		/// <summary>
		/// Francis: Q = 3.33 L H^1.5.
		/// </summary>
		protected void vWeirRectWithoutEndCoefficients()
		{
			this.vSetPowerLaw(3.33 * this.dCrestLengthFeet(), 1.5);
		}

		/// <summary>
		/// Cipolletti: Q = 3.367 L H^1.5.
		/// </summary>
		protected void vWeirCipolettiCoefficients()
		{
			this.vSetPowerLaw(3.367 * this.dCrestLengthFeet(), 1.5);
		}

		/// <summary>
		/// Free-flow Parshall ratings Q = C * H^n for the throats 1, 2, 3, 6, 9, 12, 18, 24, 36
		/// inches and 4, 5, 6, 8, 10, 12 feet (sizes 0 to 14).
		/// </summary>
		protected void vFlumeParshallCoefficients(int nSize)
		{
			double[] adC = { 0.338, 0.676, 0.992, 2.06, 3.07, 4.0, 6.0, 8.0, 12.0, 16.0, 20.0, 24.0, 32.0, 39.38, 46.75 };
			double[] adN = { 1.55, 1.55, 1.547, 1.58, 1.53, 1.522, 1.538, 1.55, 1.566, 1.578, 1.587, 1.595, 1.607, 1.6, 1.6 };
			if (nSize < 0 || nSize >= adC.Length)
			{
				this.vNoRating("Parshall flume", nSize);
				return;
			}
			this.vSetPowerLaw(adC[nSize], adN[nSize]);
		}

		/// <summary>
		/// Free-flow 4 in Palmer-Bowlus rating (size 0), Q = 1.68 H^1.9, fitted within 1.9% from
		/// 0.033 to 0.25 ft (0.1 D to 0.75 D) to c0 + c1/H + c2 H^2, read by
		/// dFlumePalmerLevelToFlow. The ratings of the 6 in to 48 in sizes are not held here.
		/// </summary>
		protected unsafe void vFlumePalmerCoefficients(int nSize)
		{
			if (nSize != 0)
			{
				this.vNoRating("Palmer-Bowlus flume", nSize);
				return;
			}
			this.m_adCoef[0] = 0.001873;
			this.m_adCoef[1] = -0.0000483;
			this.m_adCoef[2] = 1.9382;
			this.m_adCoef[3] = 0.0;
		}

		/// <summary>
		/// The Leopold-Lagco K and n of each size are the flume maker's and are not held here.
		/// </summary>
		protected void vFlumeLeopoldCoefficients(int nSize)
		{
			this.vNoRating("Leopold-Lagco flume", nSize);
		}

		/// <summary>
		/// The HS, H and HL ratings (USDA Agriculture Handbook 224 tables) are not held here.
		/// </summary>
		protected void vFlumeHSCoefficients(int nSize)
		{
			this.vNoRating("HS flume", nSize);
		}

		protected void vFlumeHCoefficients(int nSize)
		{
			this.vNoRating("H flume", nSize);
		}

		protected void vFlumeHLCoefficients()
		{
			this.vNoRating("HL flume", 0);
		}

		/// <summary>
		/// Free-flow trapezoidal ratings (Robinson and Chamberlain) for the large 60 degree V, 2 in
		/// 45 degree WSC, 12 in 45 degree SRC and extra large 60 degree V flumes (sizes 0 to 3):
		/// Q = 1.55 H^2.58 for both 60 degree V flumes, 3.32 H^2.18 for the WSC and
		/// 0.05 + 0.63 H^1.5 + 3.23 H^2.5 for the SRC. dFlumeTrapezoidalLevelToFlow reads a power law
		/// for size 3, a cubic for size 1 and c0 + c1 H^2 + c2 H^3 for sizes 0 and 2; those are
		/// fitted within 3.3% (0.1 to 1.0 ft), 1.3% (0.034 to 1.0 ft) and 2.3% (0 to 1.5 ft).
		/// </summary>
		protected unsafe void vFlumeTrapezoidalCoefficients(int nSize)
		{
			double[,] adC = { { -0.00142, 0.418, 1.1837, 0.0 }, { 0.000956, -0.05479, 2.5851, 0.8298 }, { 0.0511, 2.6351, 1.1585, 0.0 } };
			if (nSize == 3)
			{
				this.vSetPowerLaw(1.55, 2.58);
				return;
			}
			if (nSize < 0 || nSize >= 3)
			{
				this.vNoRating("trapezoidal flume", nSize);
				return;
			}
			for (int i = 0; i < 4; i++)
				this.m_adCoef[i] = adC[nSize, i];
		}

		/// <summary>
		/// The flow insert and Thelmar weir ratings are their makers' tables and are not held here.
		/// </summary>
		protected double dFlowInsertLevelToFlow(double dLevel, int nType, int nSize)
		{
			this.vNoRating("flow insert type " + nType, nSize);
			return 0.0;
		}

		protected double dThelmar_SixInch(double dLevel)
		{
			this.vNoRating("Thelmar weir", 0);
			return 0.0;
		}

		protected double dThelmar_EightInch(double dLevel)
		{
			this.vNoRating("Thelmar weir", 1);
			return 0.0;
		}

		protected double dThelmar_TenInch(double dLevel)
		{
			this.vNoRating("Thelmar weir", 2);
			return 0.0;
		}

		protected double dThelmar_TwelveInch(double dLevel)
		{
			this.vNoRating("Thelmar weir", 3);
			return 0.0;
		}

		protected double dThelmar_FifteenInch(double dLevel)
		{
			this.vNoRating("Thelmar weir", 4);
			return 0.0;
		}
	}
}
