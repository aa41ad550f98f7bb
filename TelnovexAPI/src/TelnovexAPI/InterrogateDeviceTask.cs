/*
 * Runs a scheduled interrogation. The task record's action data names either one node, by an
 * encoded type and ID, or a "::" path under the Sites tree. Execute resolves that to a site or a
 * device, and each device is connected, interrogated and disconnected using the record's action
 * parameters. SiteName and Enabled read and write the wrapped record directly, and each setter
 * reports the change through the shared object state.
 */
using System;

using Utility;
using BrasaVia;
using TelnovexAPI;

namespace TelnovexAPI
{
  public partial class InterrogateDeviceTask : ITask
  {
    /// <summary>
    /// Shared object state keyed by this type and the schedule task ID; its NeedsUpdate flag is
    /// checked before each read of the record.
    /// </summary>
    private IObjectState m_state;

    private LorsaNor.CScheduleTaskEx m_task;

    internal InterrogateDeviceTask(IObjectMetadata initData, LorsaNor.CScheduleTaskEx task)
    {
      m_state = initData.GetNewObjectState(typeof(InterrogateDeviceTask), (LorsaNor.ScheduleTaskID)task.m_nScheduleTaskID);
      m_task = task;

      // We don't know the values in the original object, but we want to consider it already updated, so
      // clear the update flag.
      m_state.ClearNeedsUpdate();
    }

    #region ITask Members

    public virtual TaskType Type
    {
      get { return TaskType.InterrogateTask; }
    }

    public virtual LorsaNor.ScheduleTaskID TaskID
    {
      get { return m_task.m_nScheduleTaskID; }
    }

    public virtual string Description
    {
      get { return string.Format(FLStrings.InterrogateDeviceAtSite, SiteName); }
    }

    #endregion

    #region IInterrogateTask Members

    public virtual string SiteName
    {
      get
      {
        // Debug.Fail acts only in debug builds; in release builds the getter carries on and
        // returns the value from the cached record.
        if (m_state.NeedsUpdate != false)
        {
          System.Diagnostics.Debug.Fail("Object needs updating but that functionality is not implemented.");
        }
        StringEncoder encoder = new StringEncoder(m_task.m_strActionData);
        return encoder.String;
      }
      set
      {
        // Setting decodes the current action data, replaces the site name and writes the
        // re-encoded string back, so the record itself holds the new name.
        StringEncoder encoder = new StringEncoder(m_task.m_strActionData);
        encoder.String = value;
        m_task.m_strActionData = encoder.EncodedString;

        m_state.PostDataChanged();
      }
    }

    public virtual bool Enabled
    {
      get
      {
        if (m_state.NeedsUpdate != false)
        {
          System.Diagnostics.Debug.Fail("Object needs updating but that functionality is not implemented.");
        }
        return !m_task.m_bDisabled;
      }
      set
      {
        // The record stores the inverse flag, so setting Enabled to true clears m_bDisabled.
        m_task.m_bDisabled = !value;

        m_state.PostDataChanged();
      }
    }

    public virtual void Execute()
    {
      Logger.LogDebug("Enter: InterrogateDeviceTask::Execute");

      // Determine whether its a general approach (all Site or all Device)
      // or specific approach (arbitray collection of Site and Devices).
      // m_task.m_strActionData contains a string that encodes a lot of information, which we need to parse out.
      IModel model = m_state.Metadata.Database.Model;
      LorsaNor.ENUM_NODE_TYPE_EX eNodeType;
      LorsaNor.INodeIDPointer NodeIDPtr;

      StringEncoder encoder = new StringEncoder(m_task.m_strActionData);
      // A non-empty encoding means named fields are present. For example, NodeType =
      // NODE_TYPE_SITE and ID = 42 give a pointer to site 42. Enum.Parse and long.Parse throw if
      // the field text is not a valid name or number.
      if (encoder.Count > 0 )   // Specific case
      {
        eNodeType = (LorsaNor.ENUM_NODE_TYPE_EX)Enum.Parse(typeof(LorsaNor.ENUM_NODE_TYPE_EX), encoder["NodeType"]); ;
        long nodeID = long.Parse(encoder["ID"]);
        NodeIDPtr = LorsaNor.NodeIDFactory.CreateNodePointer(eNodeType, nodeID);
      }
      else  // General case
      {
        // Otherwise the whole string is a path resolved from the Sites root, so "North::Pump
        // House" finds North under Sites, then Pump House under it.
        NodeTree nodeTree = model.NodeTree;
        LorsaNor.NodeID rootNodeId = nodeTree.SiteRoot.NodeDef.ID;
        Node node = nodeTree.FindNode(m_task.m_strActionData, rootNodeId);
        NodeIDPtr = node.NodeDef.Pointer;
        eNodeType = node.NodeDef.Pointer.NodeType;
      }

      // Only site and device-like node types are handled; any other type, including one parsed
      // from the encoded fields, ends in an exception.
      switch (eNodeType)
      {
        default:
          throw new Exception("Invalid Node tree node.");

        case LorsaNor.ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:  // If not general case
          Site site = model.Sites[(LorsaNor.SiteID)NodeIDPtr];
          InterrogateSite(site);
          break;

        case LorsaNor.ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
        case LorsaNor.ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
        case LorsaNor.ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
        case LorsaNor.ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
          IDevice dev = DeviceFactory.Create(m_state.Metadata, (LorsaNor.IDInt)NodeIDPtr);
          InterrogateDevice(dev);
          break;
      }

      Logger.LogDebug("Exit: InterrogateDeviceTask::Execute");
    }

    #endregion

    public override string ToString()
    {
      return this.Description;
    }

    private void InterrogateDevice(IDevice dev)
    {
      dev.Connect(m_task.m_strActionParameters);
      // Disconnect sits in finally so the device is released even when Interrogate throws; if
      // Connect itself throws, neither later call runs.
      try
      {
        dev.Interrogate(m_task.m_strActionParameters);
      }
      finally
      {
        dev.Disconnect(m_task.m_strActionParameters);
      }
    }

    private void InterrogateSite(Site site)
    {
      // Devices are done one after another; an exception from one stops the loop, so later devices
      // in the site are not interrogated.
      foreach (IDevice dev in site.Devices)
      {
        InterrogateDevice(dev);
      }
    }
  }//end class
}// end namespace 
