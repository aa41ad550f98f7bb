using System;

namespace LorsaNor {
   /// <summary>
   /// Creates each module or device row together with the unit row that owns it, so the two always
   /// point at each other once the call returns.
   /// </summary>
   public class FLDCCreate :
      DataAccessBase {
      public FLDCCreate(IDatabaseConnection conn) : base(conn) { }

      /// <summary>
      /// The unit is created first because the module row needs its id; the module id then goes
      /// back into the unit, so both rows need a second write.
      /// </summary>
      public void CreateModule(IDatabaseTransaction transaction, SiteID siteID, ref ModuleDef md) {
         using(TransGuard tg = new TransGuard(conn, transaction)) {
            //
            // Create Module
            //
            Module m = new Module(conn);

            //
            // Create Unit
            //
            Unit u = new Unit(conn);
            // The unit starts as a module-type unit under the site; its pointer to the module is
            // only filled in after the module exists.
            UnitDef ud = new UnitDef(UNIT_TYPE.MODULE, siteID);
            u.Create(tg.Trans, ref ud);

            //
            // Then create the module under the unit
            //
            md.m_nModuleID = m.Create(tg.Trans, ud.id);

            //
            // Fill in unit with module information
            //
            ud.unitPointer = md.m_nModuleID;
            md.m_UnitID = ud.id;

            //
            // And finally update the unit and module to contain the right information.
            //
            m.Update(tg.Trans, md);
            // The unit is updated last so that it carries the module id that m.Create returned.
            u.Update(tg.Trans, ud);

            // Unless makeValid is reached, disposing the guard leaves the work uncommitted, so an
            // exception in any step above drops the unit and the module together.
            tg.makeValid();
         }
      }

      /// <summary>
      /// Same two-step pattern as CreateModule, for an MGD device.
      /// </summary>
      public void CreateMGDDevice(IDatabaseTransaction transaction, SiteID siteID, ref MGDDeviceDef md) {
         using (TransGuard tg = new TransGuard(conn, transaction)) {
            //
            // Create MGD device
            //
            MGDDevice m = new MGDDevice(conn);

            //
            // Create Unit
            //
            Unit u = new Unit(conn);
            UnitDef ud = new UnitDef(UNIT_TYPE.MGD, siteID);
            u.Create(tg.Trans, ref ud);

            //
            // Then create the MGD device under the unit
            //
            ud.unitPointer = md.m_nID = m.Create(tg.Trans, ud.id);

            //
            // Fill in unit with device information
            //
            md.m_UnitID = ud.id;

            //
            // And finally update the unit and device to contain the right information.
            //
            m.Update(tg.Trans, md);
            u.Update(tg.Trans, ud);

            tg.makeValid();
         }
      }

      /// <summary>
      /// Same two-step pattern as CreateModule, for a plain device.
      /// </summary>
      public void CreateDevice(IDatabaseTransaction transaction, SiteID siteID, ref DeviceDef md) {
         using (TransGuard tg = new TransGuard(conn, transaction)) {
            //
            // Create Device
            //
            Device d = new Device(conn);

            //
            // Then Create Unit with device
            //
            Unit u = new Unit(conn);
            UnitDef ud = new UnitDef(UNIT_TYPE.DEVICE, siteID);
            u.Create(tg.Trans, ref ud);

            //
            // Then create the device under the unit
            //
            md.m_nDeviceID = d.Create(tg.Trans, ud.id);

            //
            // Fill in unit with device information
            //
            ud.unitPointer = md.m_nDeviceID;
            md.m_UnitID = ud.id;

            //
            // And finally update the unit and device to contain the right information.
            //
            d.Update(tg.Trans, md);
            u.Update(tg.Trans, ud);

            tg.makeValid();
         }
      }

      /// <summary>
      /// Overload that also records model, serial, firmware, boot code and hardware revisions in
      /// the device row during the same update.
      /// </summary>
      public void CreateCMDevice(IDatabaseTransaction transaction, SiteID siteID, string modelNumber, string modelName,
         string serialNumber, byte firmwareRevMajor, byte firmwareRevMinor, ushort firmwareRevMicro, string hardwareRev,
         byte bootCodeRevMajor, byte bootCodeRevMinor, ushort bootCodeRevMicro, ref CMDeviceDef md) {
         using(TransGuard tg = new TransGuard(conn, transaction)) {
            //
            // Create Device
            //
            CMDevice d = new CMDevice(conn);

            //
            // Then Create Unit with device
            //
            Unit u = new Unit(conn);
            UnitDef ud = new UnitDef(UNIT_TYPE.CMDEVICE, siteID);
            u.Create(tg.Trans, ref ud);

            //
            // Then create the device under the unit
            //
            md._id = d.Create(tg.Trans, ud.id);

            //
            // Fill in unit with device information
            //
            ud.unitPointer = md._id;
            md._unitID = ud.id;
            md._modelNumber = modelNumber;
            md._modelName = modelName;
            md._serialNumber = serialNumber;
            md._majorSoftwareRev = firmwareRevMajor;
            md._minorSoftwareRev = firmwareRevMinor;
            md._microSoftwareRev = firmwareRevMicro;
            md._majorBootCodeRev = bootCodeRevMajor;
            md._minorBootCodeRev = bootCodeRevMinor;
            md._microBootCodeRev = bootCodeRevMicro;
            md._hardwareRev = hardwareRev;
            // A fixed placeholder interrogation time is stored for a device that has never been
            // interrogated.
            md._lastInterrogationTime = new DateTime(2011, 1, 1);

            //
            // And finally update the unit and device to contain the right information.
            //
            d.Update(tg.Trans, md);
            u.Update(tg.Trans, ud);

            tg.makeValid();
         }
      }

      /// <summary>
      /// Creates the CM device and its unit without setting any model or revision fields.
      /// </summary>
      public void CreateCMDevice(IDatabaseTransaction transaction, SiteID siteID, ref CMDeviceDef md) {
         using(TransGuard tg = new TransGuard(conn, transaction)) {
            //
            // Create Device
            //
            CMDevice d = new CMDevice(conn);

            //
            // Then Create Unit with device
            //
            Unit u = new Unit(conn);
            UnitDef ud = new UnitDef(UNIT_TYPE.CMDEVICE, siteID);
            u.Create(tg.Trans, ref ud);

            //
            // Then create the device under the unit
            //
            md._id = d.Create(tg.Trans, ud.id);

            //
            // Fill in unit with device information
            //
            ud.unitPointer = md._id;
            md._unitID = ud.id;

            //
            // And finally update the unit and device to contain the right information.
            //
            d.Update(tg.Trans, md);
            u.Update(tg.Trans, ud);

            tg.makeValid();
         }
      }
   }
}
