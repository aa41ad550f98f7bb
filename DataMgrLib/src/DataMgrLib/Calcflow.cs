using System;
using System.Collections.Generic;
using System.Collections;
using LorsaNor;

namespace DataMgrLib {
   /// <summary>
   /// This class is designed to  calculated flow rates by
   /// 1. Reading water level data from database.
   /// 2. Reading water velocity data from database.
   /// 3. Calculate water flow rate from aligned water level and velocity data.
   /// 4. Write calculated water flow rate into destination database.
   /// </summary>
   public class CalcFlow {
      // Constructor
      public CalcFlow(IDatabaseConnection conn) {
         conn_   = conn;
         state_ = State.IDLE;
      }

      // Public definitions
      public enum State {
         IDLE,
         START,
         READ_LEVEL,
         READ_VELOCITY,
         WRITE,
         DONE,
         PARAMS,
         PointEnd
      }

      /// <summary>
      /// The meaning of val1 and val2 depends on the caller passing them.
      /// </summary>
      public delegate void StateChanged(State state, int val1, int val2);

      public event StateChanged OnStateChanged;

      // Protected members
      protected IDatabaseConnection conn_;
      protected State state_;

      /// <summary>
      /// Calculates flow from the level samples (and velocity samples when velocityDataSetID is
      /// not 0) of startTime..endTime with the primary device of the flow data set's sysproc, and
      /// writes it to flowDataSetID. Returns the number of points written. States: START,
      /// PARAMS, READ_LEVEL, READ_VELOCITY, then WRITE and PointEnd per point (val1 = points,
      /// val2 = index), DONE.
      /// </summary>
      public unsafe int Calculate(IDatabaseTransaction trans, DataSetID levelDataSetID, DataSetID velocityDataSetID, DataSetID flowDataSetID, DateTime startTime, DateTime endTime) {
         SetState(State.START, 0, 0);

         SetState(State.PARAMS, 0, 0);
         CPrimaryDeviceDataEx primaryDevice = new CPrimaryDeviceDataEx();
         SysProcID sysProcID = CalcFlowUtil.GetSysProcID(conn_, trans, flowDataSetID);
         if (!new CPrimaryDevices(conn_).GetPrimaryDeviceOnSysProcID(trans, sysProcID, ref primaryDevice, true)) {
            SetState(State.DONE, 0, 0);
            return 0;
         }
         CDataSetEx flowDataSet = conn_.Cache.GetDataSetByDataSetID(trans, flowDataSetID);
         // Levels are stored in the level type's units and the device works in its own units; its
         // flows are stored in the flow type's units.
         DataTypeLib.MDataType levelIn = new DataTypeLib.MDataType(conn_);
         DataTypeLib.MDataType flowOut = new DataTypeLib.MDataType(conn_);
         if (!levelIn.bSetConversionType(trans, conn_.Cache.GetDataSetByDataSetID(trans, levelDataSetID).m_sDataTypeID, "", MFlowConversion.s_astrLevelUnits[(int)primaryDevice.m_eLevelUnits], "") ||
             !flowOut.bSetConversionType(trans, flowDataSet.m_sDataTypeID, MFlowConversion.s_astrFlowUnits[(int)primaryDevice.m_eFlowUnits], "", "")) {
            SetState(State.DONE, 0, 0);
            return 0;
         }

         Data data = new Data(conn_);
         SetState(State.READ_LEVEL, 0, 0);
         List<DataSample> levelData = new List<DataSample>();
         RemoveErrorDataSamples(data.GetDataEditedSupersedesOriginal(trans, levelDataSetID, startTime, endTime), levelData);

         List<DataSample> levelAligned = levelData;
         List<DataSample> velocityAligned = null;
         if (velocityDataSetID != new DataSetID(0)) {
            SetState(State.READ_VELOCITY, 0, 0);
            List<DataSample> velocityData = new List<DataSample>();
            RemoveErrorDataSamples(data.GetDataEditedSupersedesOriginal(trans, velocityDataSetID, startTime, endTime), velocityData);
            levelAligned = new List<DataSample>();
            velocityAligned = new List<DataSample>();
            AlignDataSets(levelData, velocityData, levelAligned, velocityAligned);
         }

         // Levels fill the first half of one buffer and velocities the second, as vConvert reads them.
         int count = levelAligned.Count;
         double[] values = new double[count * 2];
         for (int i = 0; i < count; i++) {
            values[i] = levelIn.dConvert(levelAligned[i].reading, 1);
            values[count + i] = (velocityAligned == null) ? 0.0 : velocityAligned[i].reading;
         }
         using (MFlowConversion conversion = new MFlowConversion(trans, conn_, &primaryDevice)) {
            fixed (double* pValues = values) {
               conversion.vConvert(pValues, count, pValues + count);
            }
         }

         for (int i = 0; i < count; i++) {
            SetState(State.WRITE, count, i);
            DataSample flow = new DataSample();
            flow.acquisitionTime = levelAligned[i].acquisitionTime;
            flow.collectionTime = levelAligned[i].collectionTime;
            flow.reading = flowOut.dConvert(values[i], 1);
            flow.dataType = flowDataSet.m_sDataTypeID;
            flow.unitID = flowDataSet.m_UnitID;
            flow.dataSetID = flowDataSetID;
            flow.source = DataSourceType.CALCULATED;
            bool wasInserted;
            data.WriteDataSample(trans, ref flow, InsertMode.OVERWRITE, out wasInserted, false);
            SetState(State.PointEnd, count, i + 1);
         }

         SetState(State.DONE, count, count);
         return count;
      }


      #region Protected methods
      /// <summary>
      /// Copies the event to a local first, so a handler removed between the null check and the
      /// call does no harm.
      /// </summary>
      protected void raise_OnStateChanged(State state, int val1, int val2) {
         StateChanged handler = OnStateChanged;
         if (handler != null) {
            handler(state, val1, val2);
         }
      }

      /// <summary>
      /// Records the new state before listeners are told, so a handler reading state_ sees the new
      /// value.
      /// </summary>
      protected void SetState(State s, int val1, int val2) {
         state_ = s;
         
          if (OnStateChanged != null) 
               OnStateChanged (s, val1, val2);
      }
      
      // Remove data samples with errors
      protected void RemoveErrorDataSamples(DataSample[] dataRaw, List<DataSample> dataNoErrors) {
         for (int i = 0; i < dataRaw.Length; i ++) {
            DataSample sample = dataRaw[i];
            // Only a zero error code counts as a good reading.
            if (sample.errorCode == 0) {
               dataNoErrors.Add(sample);
            }
         }
      }

      
      // Copy all of the data samples, including those with errors.
      protected void CopyDataSamples(DataSample[] dataRaw, List<DataSample> dataCopy) {
         for (int i = 0; i < dataRaw.Length; i ++) {
            DataSample sample = dataRaw[i];
            dataCopy.Add(sample);
         }
      }


      // Check if sample data sets align within the same time stamps.  If they do not, then
      // remove the data samples that do not have time stamps with the other.
      // There is an assumption that the two input data sets are ordered by time stamps.
      protected void AlignDataSets(List<DataSample> levelData, List<DataSample> velocityData, List<DataSample> levelDataAligned, List<DataSample> velocityDataAligned)
      {
         // Walks both lists in one merge-style pass, so both inputs must already be sorted by
         // acquisition time or matches are missed.
         IEnumerator levelEnum = levelData.GetEnumerator();
         IEnumerator velocityEnum = velocityData.GetEnumerator();

         bool bLevelMove = levelEnum.MoveNext();
         bool bVelocityMove = velocityEnum.MoveNext();

         // With empty level data nothing is added; with empty velocity data the loop never runs.
         if (bLevelMove) {
            while(bVelocityMove)
            {
               DataSample dataSampleLevel = (DataSample) levelEnum.Current;
               DataSample dataSampleVelocity = (DataSample) velocityEnum.Current;
               DateTime t1 = dataSampleVelocity.acquisitionTime;
               DateTime t2 = dataSampleLevel.acquisitionTime;
               TimeSpan difference = t1 - t2;

               // Readings up to 500 ms apart count as one pair, e.g. level at 10:00:00.200 and
               // velocity at 10:00:00.650 differ by 450 ms and are kept together.
               if(Math.Abs(difference.TotalMilliseconds) <= 500)
               {
                  levelDataAligned.Add(dataSampleLevel);
                  velocityDataAligned.Add(dataSampleVelocity);
                  bLevelMove = levelEnum.MoveNext();
                  bVelocityMove = velocityEnum.MoveNext();
               } 
               else if(dataSampleLevel.acquisitionTime < dataSampleVelocity.acquisitionTime)
               {
                  bLevelMove = levelEnum.MoveNext();
               } 
               else 
               {
                  bVelocityMove = velocityEnum.MoveNext();
               }

               // Stops once the level data runs out; any velocity samples left over are never
               // paired.
               if(!bLevelMove) 
                  break;
            }
         }
      }

      #endregion
   }
}
