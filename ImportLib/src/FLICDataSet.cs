/*
 * Holds one Quantity that the API builds from a data set, feeds timestamped readings into it, and
 * then writes it back through the API. If the constructor gets a null API, it logs an error and
 * leaves the Quantity unset, and addDataSample then returns false. commit sends the whole Quantity
 * in one create call.
 */
using System;
using GalteLin;
using LorsaNor;
using Utility;

namespace ImportLib
{
    public class FLICDataSet : IDisposable
    {
        public FLICDataSet(API api, IDatabaseTransaction trans, CDataSetEx dataSet)
        {
            _api = api;

            if(_api == null)
            {
                Logger.LogError("ImportLib::FLICDataSet::FLICDataSet(): A successful connect must occur before performing this operation");
                return;
            }
            // Every later sample and the commit act on this Quantity.
            _quantity = api.quantityFromDataSet(trans, dataSet);
        }

        public bool addDataSample(DateTime dateTime, double reading, int code)
        {
            if (_api == null)
            {
                Logger.LogError("ImportLib::FLICDataSet::addDataSample(): A successful connect must occur before performing this operation");
                return false;
            }
            _quantity.addData(new DataItem(dateTime, reading, code));
            return true;
        }

        public int count()
        {
            // A missing Quantity or a missing data list counts as zero samples.
            if (_quantity != null && _quantity.data != null)
            {
                return _quantity.data.Count;
            }
            return 0;
        }

        public bool commit(bool commitEmptyDataSet)
        {
            // This reduces to an empty set with commitEmptyDataSet false; skipping that set still
            // reports success.
            if (this.count() == 0 && !commitEmptyDataSet == true)
            {
                Logger.LogDebug("ImportLib::FLICDataSet::commit():  Not committing a Quantity with an empty data set");
                return true;
            }
            Response res = _api.create(_quantity);

            // Any response other than Success is logged and makes commit return false.
            if (res.responseType != ResponseType.Success)
            {
                Logger.LogError(string.Format("ImportLib::FLICDataSet::commit():  Cannot create quantity due to {0}", res));
                return false;
            }
            return true;
        }

        private API _api;
        private Quantity _quantity;

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The Quantity is disposed only if its type implements IDisposable.
                IDisposable temp = _quantity as IDisposable;
                if (temp != null)
                {
                    temp.Dispose();
                }
            }
        }

        #endregion
    }
}
