/*
 * Exposes one module record, held as a LorsaNor.ModuleDef value, through read-write properties
 * that each pass straight through to a field of that value. The constructor unboxes the record, so
 * the Module works on its own copy and setters never change the value the caller passed in. The
 * three file properties copy bytes in both directions, so callers and the record never share an
 * array. Disposal follows the standard pattern but has nothing to release.
 */
using System;
using System.Collections.Generic;

namespace TelnovexAPI
{
  public partial class Module : IDisposable
  {
    /// <summary>
    /// Unboxed copy of the record; every property reads or writes a field of it.
    /// </summary>
    private LorsaNor.ModuleDef m_flModuleDef;
    /// <summary>
    /// Obtained from the metadata at construction, keyed by the Module type and the module ID.
    /// </summary>
    private IObjectState m_state;

    #region IProperties

    public virtual String ModuleName
    {
      set
      { m_flModuleDef.m_strModuleName = value; }
      get
      { return m_flModuleDef.m_strModuleName; }
    }

    public virtual String ModelName
    {
      set
      { m_flModuleDef.m_strModelName = value; }
      get
      { return m_flModuleDef.m_strModelName; }
    }

    public virtual String NeuronID
    {
      set
      { m_flModuleDef.m_strNeuronID = value; }
      get
      { return m_flModuleDef.m_strNeuronID; }
    }

    public virtual String SoftwareVersion
    {
      set
      { m_flModuleDef.m_strSoftwareVersion = value; }
      get
      { return m_flModuleDef.m_strSoftwareVersion; }
    }

    public virtual String HardwareVersion
    {
      set
      { m_flModuleDef.m_strHardwareVersion = value; }
      get
      { return m_flModuleDef.m_strHardwareVersion; }
    }

    public virtual LorsaNor.ModuleID Module_ID
    {
      set
      { m_flModuleDef.m_nModuleID = value; }
      get
      { return m_flModuleDef.m_nModuleID; }
    }

    public virtual LorsaNor.UnitID Unit_ID
    {
      set
      { m_flModuleDef.m_UnitID = value; }
      get
      { return m_flModuleDef.m_UnitID; }
    }

    public virtual Int16 Domain
    {
      set
      { m_flModuleDef.m_sDomain = value; }
      get
      { return m_flModuleDef.m_sDomain; }
    }

    public virtual Int16 Subnet
    {
      set
      { m_flModuleDef.m_sSubnet = value; }
      get
      { return m_flModuleDef.m_sSubnet; }
    }

    public virtual Int16 Node
    {
      set
      { m_flModuleDef.m_sNode = value; }
      get
      { return m_flModuleDef.m_sNode; }
    }

    public virtual Boolean IsPresent
    {
      set
      { m_flModuleDef.m_bIsPresent = value; }
      get
      { return m_flModuleDef.m_bIsPresent; }
    }

    public virtual Byte[] LIFile
    {
      set
      {
        // The record keeps a fresh array and the caller's bytes are copied into it, so later edits
        // to the caller's array do not reach the record; a null value throws at value.Length.
        Byte[] arrayOut = new Byte[value.Length];
        m_flModuleDef.liFile = arrayOut;
        value.CopyTo( arrayOut, 0 );
      }
      get
      {
        // Returns a copy, so a caller changing the result leaves the stored bytes as they were; a
        // null stored array throws here.
        Byte[] arr = m_flModuleDef.liFile;
        Byte[] arrayOut = new Byte[arr.Length];
        arr.CopyTo( arrayOut, 0 );
        return arrayOut;
      }
    }

    public virtual Byte[] IRFile
    {
      set
      {
        // Same copy-in as LIFile, storing into irFile.
        Byte[] arrayOut = new Byte[value.Length];
        m_flModuleDef.irFile = arrayOut;
        value.CopyTo( arrayOut, 0 );
      }
      get
      {
        Byte[] arr = m_flModuleDef.irFile;
        Byte[] arrayOut = new Byte[arr.Length];
        arr.CopyTo( arrayOut, 0 );
        return arrayOut;
      }
    }

    public virtual Byte[] FSWFile
    {
      set
      {
        // Same copy-in, but FSWFile stores into the field named fwsFile.
        Byte[] arrayOut = new Byte[value.Length];
        m_flModuleDef.fwsFile = arrayOut;
        value.CopyTo( arrayOut, 0 );
      }
      get
      {
        Byte[] arr = m_flModuleDef.fwsFile;
        Byte[] arrayOut = new Byte[arr.Length];
        arr.CopyTo( arrayOut, 0 );
        return arrayOut;
      }
    }

    //
    // CommPortDefinition
    //

    public virtual String ModemName
    {
      set
      { m_flModuleDef.m_strModemName = value; }
      get
      { return m_flModuleDef.m_strModemName; }
    }

    public virtual String PhoneNumber
    {
      set
      { m_flModuleDef.m_strPhoneNumber = value; }
      get
      { return m_flModuleDef.m_strPhoneNumber; }
    }

    public virtual LorsaNor.ENUM_COMM_PORT_TYPE_EX CommPortType
    {
      set
      { m_flModuleDef.m_eCommPortType = value; }
      get
      { return m_flModuleDef.m_eCommPortType; }
    }

    public virtual Int32 CommPort
    {
      set
      { m_flModuleDef.m_nCommPort = value; }
      get
      { return m_flModuleDef.m_nCommPort; }
    }

    public virtual Int32 BaudRate
    {
      set
      { m_flModuleDef.m_nBaudRate = value; }
      get
      { return m_flModuleDef.m_nBaudRate; }
    }

    public virtual Boolean Pushed
    {
      set
      { m_flModuleDef.m_bPushed = value; }
      get
      { return m_flModuleDef.m_bPushed; }
    }
    #endregion // IProperties

    #region Constructors

    internal Module( IObjectMetadata initData, ValueType moduleDef )
    {
      // Unboxing throws InvalidCastException if moduleDef is not a boxed ModuleDef, and
      // NullReferenceException if it is null.
      m_flModuleDef = (LorsaNor.ModuleDef)moduleDef;
      // Must follow the cast, because the state is keyed by the module ID read from the unboxed
      // record.
      m_state = initData.GetNewObjectState( typeof( Module ), m_flModuleDef.m_nModuleID );
    }

    /// <summary>
    /// The module wraps a database record only; there is nothing native to release.
    /// </summary>
    private void ReleaseModule()
    {
    }

    /// <summary>
    /// Only an explicit call with disposing true reaches ReleaseModule; with false nothing is done.
    /// </summary>
    protected virtual void Dispose( Boolean disposing )
    {
      if ( disposing )
      {
        ReleaseModule();
      }
    }

    public void Dispose()
    {
      Dispose( true );
      // Tells the garbage collector not to run a finalizer for this object once Dispose has run.
      GC.SuppressFinalize( this );
    }

    #endregion // Constructors
  }
}
