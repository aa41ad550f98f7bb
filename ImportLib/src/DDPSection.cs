/*
 * Read-only record of one section: an spid, an ftype and its text contents, set in the constructor
 * and read through getters.
 */
namespace ImportLib
{
    public class DDPSection
    {
	    int _spid;
	    int _ftype;
	    string _contents;

	    public DDPSection ( int spid, int ftype, string contents )
	    {
		    _spid=spid;
		    _ftype=ftype;
		    _contents=contents;
	    }

	    public int SPID
	    {
		    get { return _spid; }
	    }

	    public int FType
	    {
		    get { return _ftype; }
	    }

	    public string Contents
	    {
		    get { return _contents; }
	    }
    }
}
