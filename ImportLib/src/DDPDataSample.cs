/*
 * Read-only holder for one reading: its time, numeric value and status code, set once in the
 * constructor and exposed through getters.
 */
using System;

namespace ImportLib
{
    public class DDPDataSample
    {
	    DateTime _time;
	    double _reading;
	    int _status;

	    public DDPDataSample ( DateTime time, double reading, int status )
	    {
		    _time=time;
		    _reading=reading;
		    _status=status;
	    }

	    public DateTime Time
	    {
		    get { return _time; }
	    }

	    public double Reading
	    {
		    get { return _reading; }
	    }

	    public int Status
	    {
		    get { return _status; }
	    }

    }
}
