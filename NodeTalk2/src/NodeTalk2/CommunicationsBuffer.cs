/*
 * Collects bytes that a communications device reports into one growing array and lets readers take
 * them off the front, as a fixed count, a single byte or everything held. The device's
 * data-received event calls OnSerialData, which appends under dataMutex_ and then signals
 * dataArrived_. The timed Read waits on that signal until Extract can supply the requested count
 * or the timeout runs out. OnSerialData, Extract, Length, Clear and the parameterless Read all
 * take dataMutex_ before touching data_.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Utility;

namespace NodeTalk2
{
  public class CommunicationsBuffer : IDisposable
  {
    protected CommunicationsDeviceBase communicationsDevice_;
    protected byte[] data_;
    protected Mutex dataMutex_;
    protected AutoResetEvent dataArrived_;

    /// <summary>
    /// Runs on whatever thread the device raises its event on. The first chunk is kept as the same
    /// array the event carried, and later chunks are appended by copying: 3 held bytes plus 2 new
    /// ones give a 5-byte array with the new bytes starting at index 3.
    /// </summary>
    protected void OnSerialData(object sender, CommunicationsDevice_DataReceived_EventArgs args)
    {
      using (MutexLock lock1 = new MutexLock(dataMutex_, -1))
      {
        if (data_ == null)
        {
          data_ = args.Data;
        }
        else
        {
          byte[] newData;
          int len = args.Data.Length;
          byte[] data = data_;
          newData = new byte[data.Length + len];
          data.CopyTo(newData, 0);
          Array.Copy(args.Data, 0, newData, data_.Length, args.Data.Length);
          data_ = newData;
        }
      }
      // Signalled after the lock is released, so a waiting Read can take the mutex straight away;
      // the AutoResetEvent wakes one waiter and then resets itself.
      dataArrived_.Set();
    }

    /// <summary>
    /// Pull out a specified number of contiguous bytes from the beginning of the collection.
    /// </summary>
    /// <returns>A byte array containing the desired bytes, or null if there are not enough bytes in the collection.</returns>
    protected byte[] Extract(int numBytes)
    {
      using (MutexLock lock1 = new MutexLock(dataMutex_, -1))
      {
        byte[] all = data_;

        if (all == null)
          return null;

        int len = all.Length;
        if (len < numBytes)
          return null;

        // On an exact match the held array itself is handed over and the buffer is emptied, with
        // no copy.
        if (len == numBytes)
        {
          byte[] retVal = all;
          data_ = null;
          return retVal;
        }

        // Otherwise the array is split: with 10 bytes held and numBytes 4, partial gets bytes 0-3
        // and remaining gets bytes 4-9, which become the new data_.
        byte[] partial = new byte[numBytes]; // data we want to return
        byte[] remaining = new byte[len - numBytes]; // data we want to continue in data_

        // extract partial
        Array.Copy(all, partial, numBytes);

        all = data_;
        // extract remaining
        Array.Copy(all, numBytes, remaining, 0, all.Length - numBytes);

        data_ = remaining;

        return partial;
      }
    }


    /// <summary>
    /// With a null device no handler is subscribed, so nothing ever appends to this buffer.
    /// </summary>
    public CommunicationsBuffer(CommunicationsDeviceBase communicationsDevice)
    {
      communicationsDevice_ = communicationsDevice;
      dataMutex_ = new Mutex();
      dataArrived_ = new AutoResetEvent(false);
      if (communicationsDevice_ != null)
      {
        communicationsDevice_.dataReceivedEvent += OnSerialData;
      }
    }

    /// <summary>
    /// Unsubscribes first so that OnSerialData cannot run against the mutex and event disposed just
    /// after.
    /// </summary>
    private void Cleanup()
    {
      if (communicationsDevice_ != null)
      {
        communicationsDevice_.dataReceivedEvent -= OnSerialData;
      }
      if (dataMutex_ != null)
        dataMutex_.Dispose();
      if (dataArrived_ != null)
        dataArrived_.Dispose();
      data_ = null;
    }

    /// <summary>
    /// Determine the quantity of contiguous bytes
    /// </summary>
    /// <returns>Number of bytes.</returns>
    public int Length
    {
      get
      {
        int length;
        using (MutexLock lock1 = new MutexLock(dataMutex_, -1))
        {
          byte[] all = data_;
          if (all == null)
            return 0;
          length = all.Length;
        }
        return length;
      }
    }

    public void Clear()
    {
      using (MutexLock lock1 = new MutexLock(dataMutex_, -1))
      {
        data_ = null;
      }
    }

    /// <summary>
    /// Single-byte form of the timed Read; it returns false and leaves *c untouched when no byte
    /// arrives in time.
    /// </summary>
    unsafe public bool Read(byte* c, int timeout)
    {
      byte[] data = Read(1, timeout);
      if (data == null)
        return false;
      *c = data[0];
      return true;
    }

    /// <summary>
    /// Tries the held bytes first, then waits on dataArrived_ again and again, because one signal
    /// may bring fewer bytes than were asked for. After each wait the elapsed milliseconds are
    /// taken off timeout, and a wait that times out returns null at once. A timeout of zero or less
    /// makes only the first attempt.
    /// </summary>
    public byte[] Read(int numBytes, int timeout)
    {
      byte[] retVal = Extract(numBytes);
      if (retVal != null)
        return retVal;

      Utility.Timer xtimer = new Utility.Timer();
      
      if (timeout > 0)
      {
        do
        {
          xtimer.Start();
          if (dataArrived_.WaitOne(timeout, false))
          {
            retVal = Extract(numBytes);
            if (retVal != null)
              return retVal;
          }
          else
            return null;
          timeout -= (int)xtimer.ElapsedMS;
        }
        while (timeout > 0);
      }

      return null;
    }

    /// <summary>
    /// Takes everything held in one step and returns null when nothing is held.
    /// </summary>
    public byte[] Read()
    {
      byte[] temp;
      using (MutexLock lock1 = new MutexLock(dataMutex_, -1))
      {
        temp = data_;
        data_ = null;
      }
      return temp;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Cleanup();
      }
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
