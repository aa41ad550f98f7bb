using System;
using LorsaNor;

namespace DatabaseTransfer
{
    /// <summary>
    /// Information for communicating changes to the GUI.
    /// </summary>
    public enum UIUpdateMessage
    {
        /// <summary>
        /// The first five values are fixed numbers; the rest follow on from 33072, so inserting a
        /// member above them shifts every later value.
        /// </summary>
        InterrogationTime   = 33068
      , DestinationSiteName = 33069
      , Progress            = 33070
      , Activity            = 33071
      , MessageBox          = 33072
      , MergeDataOverwriteMessageBox,
        /// <summary>
        /// Takes 33074, one past MergeDataOverwriteMessageBox, which is 33073.
        /// </summary>
        MergeFlowRateDatasetOverwriteMessageBox,
        BadData,
        DataRange,
        DataAvailable,
        DataPoint,
        DataSetInfo,
        PrintMessage
    }

    /// <summary>
    /// EventArgs base class for communicating changes to the GUI.
    /// </summary>
    public class UIUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// The type of message to send to the GUI.
        /// </summary>
        public readonly UIUpdateMessage EventType;

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="type">The type of message to send to the GUI.</param>
        public UIUpdateEventArgs( UIUpdateMessage type )
        {
            EventType = type;
        }
    }

    /// <summary>
    /// Progress update class for DB Transfer
    /// </summary>
    public class UIProgressUpdateEventArgs : UIUpdateEventArgs
    {
        /// <summary>
        /// The true progress as a double.
        /// </summary>
        public readonly double Progress;

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="progress">The true progress as a double.</param>
        public UIProgressUpdateEventArgs( double progress ) :
            base( UIUpdateMessage.Progress )
        {
            Progress = progress;
        }
    }

    /// <summary>
    /// Class used to pass data ranges to the UI
    /// </summary>
    public class UIDataRangeUpdateEventArgs : UIUpdateEventArgs
    {
        /// <summary>Name of Site</summary>
        public readonly string Site;
        /// <summary>Date and Time beginning of range</summary>
        public readonly DateTime Begin;
        /// <summary>Date and Time end of range</summary>
        public readonly DateTime End;
        /// <summary>Data Range Type</summary>
        public readonly DateRangeType Range;

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="site">Name of Site</param>
        /// <param name="begin">Date and Time beginning of range</param>
        /// <param name="end">Date and Time end of range</param>
        /// <param name="range">Data Range Type</param>
        public UIDataRangeUpdateEventArgs( string        site
                                         , DateTime      begin
                                         , DateTime      end
                                         , DateRangeType range ) :
            base( UIUpdateMessage.DataRange )
        {
            Site = site;
            Begin = begin;
            End = end;
            Range = range;
        }

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="site">Name of Site</param>
        /// <param name="range">Data Range Type</param>
        public UIDataRangeUpdateEventArgs( string        site
                                         , DateRangeType range ) :
            this( site, DateTime.MinValue, DateTime.MaxValue, range )
        {
        }
    }

    /// <summary>
    /// Reports row progress within a dataset, with the interrogation time of the current row.
    /// </summary>
    public class UIDataPointUpdateEventArgs : UIUpdateEventArgs
    {
        /// <summary>Index for current data row</summary>
        public readonly long Current;
        /// <summary>Total number of rows</summary>
        public readonly long Total;
        public readonly DateTime InterrogationTime;

        public UIDataPointUpdateEventArgs( long current, long total, DateTime interrogationTime ) :
            base( UIUpdateMessage.DataPoint )
        {
            Current = current;
            Total = total;
            InterrogationTime = interrogationTime;
        }
    }

    /// <summary>
    /// Reports which dataset is being processed; Modifier tells the receiver which fields to leave
    /// unchanged.
    /// </summary>
    public class UIDataSetUpdateEventArgs : UIUpdateEventArgs
    {
        /// <summary>
        /// Values are powers of two so they can be combined, e.g. IgnoreCurrent | IgnoreName = 5.
        /// </summary>
        [Flags]
        public enum Flags
        {
            None         = 0,
            IgnoreCurrent = 1,
            IgnoreTotal   = 2,
            IgnoreName    = 4
        }

        /// <summary>Index for current dataset</summary>
        public readonly int Current;
        /// <summary>Total number of dataset</summary>
        public readonly int Total;
        /// <summary>Name of current dataset</summary>
        public readonly string Name;

        public readonly Flags Modifier;

        public UIDataSetUpdateEventArgs( int current, int total, string name, Flags mod = Flags.None ) :
            base( UIUpdateMessage.DataSetInfo )
        {
            Current = current;
            Total = total;
            Name = name;
            Modifier = mod;
        }
    }

    /// <summary>
    /// Carries free text for the interface to print.
    /// </summary>
    public class UIPrintMessageUpdateEventArgs : UIUpdateEventArgs
    {
        public readonly string Message;

        public UIPrintMessageUpdateEventArgs(string message) : base(UIUpdateMessage.PrintMessage)
        {
            Message = message;
        }
    }
}
