/*
 * Read-only description of one data set: its channel number, data type and display name. DDPDevice
 * uses Channel as the key of its data sets and stores this object as each set's first element.
 */
using LorsaNor;

namespace ImportLib
{
    public class DataTypeInfo2
    {
        int _channel;
        ENUM_DATA_TYPE _dt;
        string _dataSetName;

        public DataTypeInfo2 ( int channel, ENUM_DATA_TYPE dt, string dataSetName )
        {
            _channel = channel;
            _dt = dt;
            _dataSetName = dataSetName;
        }

        public int Channel
        {
            get { return _channel; }
        }

        public ENUM_DATA_TYPE DataType
        {
            get { return _dt; }
        }

        public string DataSetName
        {
            get { return _dataSetName; }
        }
    }
}
