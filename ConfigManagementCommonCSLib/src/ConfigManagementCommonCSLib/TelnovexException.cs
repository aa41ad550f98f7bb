using System;

namespace ConfigManagementCommonCSLib
{
  /// <summary>
  /// Block of codes returned when an exception occurs.
  /// </summary>
  public enum TelnovexExceptionCode
  {
    NO_ERROR,                                   // no error
    SYSTEM_EXCEPTION,                           // submits the Exception's string value
    NOT_CONNECTED,                              // logged into a neuron but ConnectAndResolve has not been run
    CANNOT_DISCOVER_MODULES,                    // the stack is constantly changing (condition 1)
    NO_MODULES,                                 // the stack is constantly changing (condition 2)
    TOO_MANY_MODULES,                           // maximum number of modules for Telnovex 5 is 64
    ROUTER_NOT_STARTED,                         // router did not come up in time and Resolution did not succeed
    CANNOT_GET_ROUTER_FILEIDS,                  // invalid router neuron id or connection problem
    CANNOT_GET_MODULE_NAME,                     // connection problem or invalid neuron id
    CANNOT_GET_FILE_IDS,                        // neuron returned invalid response or connection problem
    CANNOT_READ_CONFIG_FILE,                    // neuron returned invalid response or connection problem
    CANNOT_READ_CALIB_FILE,                     // neuron returned invalid response or connection problem
    CANNOT_WRITE_CONFIG_FILE,                   // neuron returned invalid response or connection problem
    CANNOT_WRITE_CALIB_FILE,                    // neuron returned invalid response or connection problem
    CANNOT_CHANGE_MODULE_ADDRESS,               // neuron failed to change address on module
    //
    //  STACK EXCEPTIONS
    //
    BAD_STACK_SITE_NAME,                        // transient module has failed to start
    BAD_STACK_MODULE_NAME,                      // transient module has failed to start
    BAD_STACK_ADDRESS,                          // transient module has failed to start
    PHYSICAL_STACK_UNRESOLVED_MODULES,          // physical stack has unresolved modules on it
    VIRTUAL_STACK_UNRESOLVED_MODULES,           // virtual stack has unresolved modules on it
    VIRTUAL_STACK_DUPLICATE_ADDRESSES,          // virtual stack has modules with duplicate addresses on it
    VIRTUAL_STACK_MULTIPLE_SITE_NAMES,          // virtual stack has modules with multiple site names on it
    VIRTUAL_STACK_DUPLICATE_MODULE_NAMES,       // virtual stack has modules with duplicate names on it
    USER_CANCELLED,                             // user has pressed cancel button while connecting to neuron
    CANNOT_GET_SYSPROC_COUNT,                   // cannot get sysproc count from connected module
    CANNOT_GET_SYSPROCS,                        // cannot get sysAll sysprocs from connected module
    SITE_NOT_FOUND,                             // Site not found !!!
    CANNOT_RESET_SYSPROC,                       // Cannot reset sysproc  !!!
    CANNOT_READ_PROXY_RANGE,                    // Cannot read proxy range
    MODULES_NOT_COMPATIBLE,                     // Infinet dynamically inserts SDB module under certain COU model
    CANNOT_GET_PC_ADDRESS,                      // Cannot retrieve Host PC address
    CANNOT_GET_MODULE_CHECKSUM,                 // Cannot retrieve module checksum
    ERROR_NETWORK_BAD_CONNECTION,               // the network is not connected
    ERROR_PARTIAL_RESOLUTION,                   // the user declined to finish resolving the stack
    ERROR_READSTACK_RETURNED_NULL,              // the site's stack could not be read from the database
    ERROR_AUTOMATIC_RESOLUTION_FAILED,          // a module cannot be configured like the other automatically
    PROXY_FAILED,                               // file IDs for a new proxy sysproc could not be retrieved
    SITE_NAME_MULTIPLE_MATCH,                   // the modules of a stack name more than one site
    MODULE_NAME_MULTIPLE_MATCH_ONE_SITE,        // two modules of one site share a name
    MODULE_PHYSICAL_SPA_DUPLICATED              // two modules share a physical address
  };

  public class TelnovexException : System.Exception
  {
    /// <summary>
    /// Get the error text for a particular exception that was throws.
    /// </summary>
    /// <param name="code">One of the codes defined in TelnovexExceptionCode.</param>
    /// <param name="siteName">The site name.</param>
    /// <param name="moduleName">The module name.</param>
    /// <param name="neuronID">The Neuron ID.</param>
    /// <returns>The error text.</returns>
    static string GetErrorText(TelnovexExceptionCode code, string siteName, string moduleName, string neuronID)
    {
      // Codes listed here take site and neuron text; the case order does not matter because every
      // case returns.
      switch (code) {
        case TelnovexExceptionCode.NOT_CONNECTED:
          // Some messages keep their {0}/{1} placeholders literally, because these cases return
          // the resource string without formatting.
          return TelnovexExceptionStrings.TelnovexExceptionStrings.NOT_CONNECTED;
        case TelnovexExceptionCode.SYSTEM_EXCEPTION:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.SYSTEM_EXCEPTION;
        case TelnovexExceptionCode.CANNOT_DISCOVER_MODULES:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_DISCOVER_MODULES;
        case TelnovexExceptionCode.NO_MODULES:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.NO_MODULES;
        // The TOO_MANY_MODULES errors are handled in a separate function

        // Socket state exceptions
        case TelnovexExceptionCode.ROUTER_NOT_STARTED:
          // The placeholders receive siteName and neuronID; moduleName is not passed to the format
          // here.
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.ROUTER_NOT_STARTED, siteName, neuronID);

        // Connection problem exceptions
        case TelnovexExceptionCode.CANNOT_GET_ROUTER_FILEIDS:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_ROUTER_FILEIDS, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_GET_MODULE_NAME:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_MODULE_NAME, siteName, neuronID);

        // Neuron io exceptions
        case TelnovexExceptionCode.CANNOT_GET_FILE_IDS:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_FILE_IDS, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_READ_CONFIG_FILE:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_READ_CONFIG_FILE, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_READ_CALIB_FILE:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_READ_CALIB_FILE, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_WRITE_CONFIG_FILE:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_WRITE_CONFIG_FILE, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_WRITE_CALIB_FILE:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_WRITE_CALIB_FILE, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_CHANGE_MODULE_ADDRESS:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_CHANGE_MODULE_ADDRESS, siteName, neuronID);
        case TelnovexExceptionCode.BAD_STACK_SITE_NAME:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.BAD_STACK_SITE_NAME;
        case TelnovexExceptionCode.BAD_STACK_MODULE_NAME:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.BAD_STACK_MODULE_NAME;
        case TelnovexExceptionCode.BAD_STACK_ADDRESS:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.BAD_STACK_ADDRESS;
        // Physical Stack Exceptions
        case TelnovexExceptionCode.PHYSICAL_STACK_UNRESOLVED_MODULES:  
          return TelnovexExceptionStrings.TelnovexExceptionStrings.PHYSICAL_STACK_UNRESOLVED_MODULES;
        // Virtual Stack Exceptions
        case TelnovexExceptionCode.VIRTUAL_STACK_UNRESOLVED_MODULES:    
          return TelnovexExceptionStrings.TelnovexExceptionStrings.VIRTUAL_STACK_UNRESOLVED_MODULES;
        case TelnovexExceptionCode.VIRTUAL_STACK_DUPLICATE_ADDRESSES:   
          return TelnovexExceptionStrings.TelnovexExceptionStrings.VIRTUAL_STACK_DUPLICATE_ADDRESSES;
        case TelnovexExceptionCode.VIRTUAL_STACK_MULTIPLE_SITE_NAMES:   
          return TelnovexExceptionStrings.TelnovexExceptionStrings.VIRTUAL_STACK_MULTIPLE_SITE_NAMES;
        case TelnovexExceptionCode.VIRTUAL_STACK_DUPLICATE_MODULE_NAMES:  
          return TelnovexExceptionStrings.TelnovexExceptionStrings.VIRTUAL_STACK_DUPLICATE_MODULE_NAMES;
        // User cancelled the connection
        case TelnovexExceptionCode.USER_CANCELLED:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.USER_CANCELLED;
        // System Proc exceptions
        case TelnovexExceptionCode.CANNOT_GET_SYSPROC_COUNT:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_SYSPROC_COUNT, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_GET_SYSPROCS:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_SYSPROCS, siteName, neuronID);
        case TelnovexExceptionCode.SITE_NOT_FOUND:
          // SITE_NOT_FOUND has a single placeholder, so only siteName is supplied.
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.SITE_NOT_FOUND, siteName);
        case TelnovexExceptionCode.CANNOT_RESET_SYSPROC:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_RESET_SYSPROC, siteName, neuronID);
        case TelnovexExceptionCode.CANNOT_READ_PROXY_RANGE:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_READ_PROXY_RANGE, siteName, neuronID);
        case TelnovexExceptionCode.MODULES_NOT_COMPATIBLE:
          // MODULES_NOT_COMPATIBLE and CANNOT_GET_PC_ADDRESS are returned as stored, with their
          // placeholders intact.
          return TelnovexExceptionStrings.TelnovexExceptionStrings.MODULES_NOT_COMPATIBLE;
        case TelnovexExceptionCode.CANNOT_GET_PC_ADDRESS:
          return TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_PC_ADDRESS;
        case TelnovexExceptionCode.CANNOT_GET_MODULE_CHECKSUM:
          return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.CANNOT_GET_MODULE_CHECKSUM, siteName, neuronID);
        // NO_ERROR, TOO_MANY_MODULES and any cast integer outside the enum land here. For example,
        // code 5 yields an unknown-error message that names TOO_MANY_MODULES.
        default:
          // The enum value's name fills {0}; for an undefined value, its number fills it instead.
          return String.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.UNKNOWN_ERROR, code);
      }
    }

    /// <summary>
    /// Get the error text for a particular exception that was throws. Handles TOO_MANY_MODULES error.
    /// </summary>
    /// <param name="code">One of the codes defined in TelnovexExceptionCode.</param>
    /// <param name="numModules">Number of modules.</param>
    /// <param name="maxNumModules">Maximum number of modules.</param>
    /// <returns>The error text.</returns>
    static string GetErrorText(TelnovexExceptionCode code, int numModules, int maxNumModules)
    {
      // This overload formats only TOO_MANY_MODULES; any other code gets the unknown-error
      // message.
      if (code == TelnovexExceptionCode.TOO_MANY_MODULES) {
        // The numbers are formatted with the current culture; for example, 70 and 64 fill the two
        // placeholders.
        return string.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.TOO_MANY_MODULES, numModules, maxNumModules);
      }
      return String.Format(TelnovexExceptionStrings.TelnovexExceptionStrings.UNKNOWN_ERROR, code);
    }

    /// <summary>
    /// Empty strings are passed for site, module and neuron, so formatted codes show blanks in
    /// those placeholders; the name fields stay null.
    /// </summary>
    public TelnovexException(TelnovexExceptionCode code) : 
        base(GetErrorText(code, "", "", ""))
    {
      code_ = code;
    }

    /// <summary>
    /// The message is built the same way as the single-code constructor, and the original exception
    /// is kept as InnerException.
    /// </summary>
    public TelnovexException(TelnovexExceptionCode code, Exception innerException) : 
        base(GetErrorText(code, "", "", ""), innerException)
    {
      code_ = code;
    }

    /// <summary>
    /// The counts are used only for the message and are not stored on the exception.
    /// </summary>
    public TelnovexException(TelnovexExceptionCode code, int numModules, int maxNumModules) : 
        base(GetErrorText(code, numModules, maxNumModules))
    {
      code_ = code;
    }

    /// <summary>
    /// The base message is built before this body runs, so it reflects the arguments, not the
    /// fields.
    /// </summary>
    public TelnovexException(TelnovexExceptionCode code, string siteName, string moduleName, string neuronID) : 
        base(GetErrorText(code, siteName, moduleName, neuronID))
    {
      siteName_ = siteName;
      moduleName_ = moduleName;
      neuronID_ = neuronID;
      code_ = code;
    }

    /// <summary>
    /// Same as the constructor above, with the cause chained as InnerException.
    /// </summary>
    public TelnovexException(TelnovexExceptionCode code, string siteName, string moduleName, string neuronID, Exception innerException) : 
        base(GetErrorText(code, siteName, moduleName, neuronID), innerException)
    {
      siteName_ = siteName;
      moduleName_ = moduleName;
      neuronID_ = neuronID;
      code_ = code;
    }

    /// <summary>
    /// These fields stay null when a constructor without names was used.
    /// </summary>
    private string siteName_;
    private string moduleName_;
    private string neuronID_;
    private TelnovexExceptionCode code_;

    private string SiteName { get { return siteName_; } }
    private string ModuleName { get { return moduleName_; } }
    private string NeuronID { get { return neuronID_; } }
    public TelnovexExceptionCode Code { get { return code_; } }
  };
};
