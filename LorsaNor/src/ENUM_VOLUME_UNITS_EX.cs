/*
 * Volume units numbered 0 to 5; LAST, 6, counts them and bounds loops.
 */
namespace LorsaNor
{
	public enum ENUM_VOLUME_UNITS_EX {
		VOLUME_UNITS_GALLONS = 0,
		VOLUME_UNITS_MILLION_GALLONS = 1,
		VOLUME_UNITS_CUBIC_FEET = 2,
		VOLUME_UNITS_ACRE_FEET = 3,
		VOLUME_UNITS_LITERS = 4,
		VOLUME_UNITS_CUBIC_METERS = 5,
		LAST = 6
	};
}
