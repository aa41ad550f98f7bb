using System;
using System.Runtime.InteropServices;
using LorsaNor;

namespace ImportLib
{
    //////////////////////////////////////////////////////////////////////////////////////
    // DataSampleItem
    /// 
    /// <summary>
    /// Simple class to enclosure a data sample - used as callbackdata on delegateQueueDataSample
    /// </summary>
    internal class DataSampleItem : IComparable<DataSampleItem>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DataSampleItem(IDatabaseTransaction trans, ref DataSample ds, DelegateWriteDataSampleCallback cb, object state)
        {
            ds_ = ds;
            trans_ = trans;
            cb_ = cb;
            state_ = state;
        }
        /// <summary>
        /// Orders items by acquisition time only, so a sorted list puts samples in time order
        /// regardless of unit, data set or data type; other must not be null.
        /// </summary>
        public virtual int CompareTo(DataSampleItem other)
        {
            DateTime otheracq = other.ds_.acquisitionTime;
            return ds_.acquisitionTime.CompareTo(otheracq);
        }
        public DateTime AcquisitionTime
        {
            get
            {
                return ds_.acquisitionTime;
            }
        }

        public DataTypeID DataType
        {
            get
            {
                return ds_.dataType;
            }
        }
        public UnitID Unit_ID
        {
            get
            {
                return ds_.unitID;
            }
        }
        public IDatabaseTransaction Trans
        {
            get
            {
                return trans_;
            }
        }
        /// <summary>
        /// Returns a reference to the stored sample, so changes made through it, including an ID
        /// filled in by WriteDataSample, are seen by the item and by the callback.
        /// </summary>
        public ref DataSample Sample
        {
            get
            {
                return ref ds_;
            }
        }

        /// <summary>
        /// Write data sample
        /// </summary>
        public void Write(Data dataPtr, [MarshalAs(UnmanagedType.U1)] bool setID)
        {
            { bool dummyDuplicate;
              // With setID the sample is passed by reference so the written ID can come back into
              // ds_; otherwise the value form is used and ds_ stays as it was. The duplicate flag
              // is ignored because callers check for existing rows before writing.
              if (setID)
                  dataPtr.WriteDataSample(trans_, ref ds_, InsertMode.ALWAYS_INSERT, out dummyDuplicate, true);
              else
                  dataPtr.WriteDataSampleV(trans_, ds_, InsertMode.ALWAYS_INSERT, out dummyDuplicate, true); };
            // The callback runs only after the write call returns, and gets the same sample by
            // reference, so it sees any ID set by the write.
            cb_(trans_, ref ds_, state_);
        }

        /// <summary>
        /// Data sample data
        /// </summary>
        protected DataSample ds_;

        /// <summary>
        /// Database transaction object
        /// </summary>
        protected IDatabaseTransaction trans_;

        /// <summary>
        /// Callback to be invoked after the sample has been written
        /// </summary>
        protected DelegateWriteDataSampleCallback cb_;

        /// <summary>
        /// Callback state
        /// </summary>
        protected object state_;
    }
}
