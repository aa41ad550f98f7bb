namespace TelnovexAPI
{
	using System;
	using System.Diagnostics;

	using LorsaNor;
	using Utility;

    /// <summary>
    /// this class is a wrapper for the printtask objects.
    /// </summary>
    public class PrintGraphTask : ITask
	{
		#region Fields

		/*
		 * This the object with which we get or build the scheduled task.
		 */
		private CScheduleTaskEx m_task;

		private IObjectState m_state;

        #endregion Fields

		#region Properties

		public virtual TaskType Type
		{
			get { return TaskType.PrintTask; }
		}

        /// <summary>
        /// Returns the ScheduleTask manager task id.
        /// </summary>
        public virtual ScheduleTaskID TaskID
        {
            get { return this.m_task.m_nScheduleTaskID; }
        }

        /// <summary>
        /// Returns the Graph object associated with this task.
        /// </summary>
		/// <remarks>
		/// sample data from CScheduleTask object
		///  "m_strActionData" = "<**ID:`160`**></**ID**>"
		/// sample data from pre-upgraded database (3.x)
		///  "m_strActionData" = "GraphName (16)"
		/// </remarks>
		public virtual Graph Graph
		{
			get
			{
                IModel model = this.m_state.Metadata.Database.Model;

                GraphID graphID;

                StringEncoder myStr = new StringEncoder(this.m_task.m_strActionData);

                /*
                 * check if it is ID tag containg the value
                 */
                graphID = new GraphID();
                // An encoded ID tag takes priority over the older text form; a missing or
                // non-numeric ID makes Convert.ToInt64 throw.
                if (myStr.Count > 0)
                {
                    GraphID tGraphID = new GraphID(System.Convert.ToInt64(myStr["ID"]));
                    graphID = tGraphID;
                }
                else
                {
                    /*
                     * To keep things backwards compatible here we need to search for the last "(" and the "GraphID" between
                     * the first ')' after it.  If we find anything that could be a graph ID we return a FLGraph object using
                     * this info.
                     */
                    int nGraphIDStart = this.m_task.m_strActionData.LastIndexOf('(') + 1;
                    // The ID is taken between the last '(' and the next ')', for example
                    // "GraphName (16)" gives 16. With no '(' the search starts at 0; with no ')'
                    // Substring throws.
                    int nGraphIDEnd = this.m_task.m_strActionData.IndexOf(')', nGraphIDStart);
                    string tempString = this.m_task.m_strActionData.Substring(nGraphIDStart, nGraphIDEnd - nGraphIDStart);

                    GraphID tGraphID = new GraphID(System.Convert.ToInt64(tempString));
                    graphID = tGraphID;
                }

                // The graph is looked up in the current model by ID, so a graph that has since
                // been deleted is not detected here.
                return model.Graphs[graphID];
			}
		}

		/// <summary>
		/// Intended for displaying to the user.
		/// </summary>
		public virtual string Description
		{
			get { return string.Format(BrasaVia.FLStrings.PrintGraphTableTaskDescription, this.GetGraphName()); }
		}

		public virtual bool Enabled
		{
			get
			{
				if (this.m_state.NeedsUpdate)
				{
					Debug.Fail("Object needs updating but that functionality is not implemented.");
				}
				return !this.m_task.m_bDisabled;
			}
			set
			{
				if (this.Enabled != value)
				{
					// The stored flag means disabled, so it is the inverse of the enabled value.
					this.m_task.m_bDisabled = !value;
					// Only reached on a real change, so setting the same value raises no change
					// notice.
					this.m_state.PostDataChanged();
				}
			}
		}

		#endregion Properties

		#region Constructors

		internal PrintGraphTask(IObjectMetadata initData, CScheduleTaskEx task)
		{
		this.m_task = task;

		this.m_state = initData.GetNewObjectState(typeof(PrintGraphTask), task.m_nScheduleTaskID);
		// The object state above is keyed on this ID, so -1 is not a valid task ID here.
		Debug.Assert(task.m_nScheduleTaskID != -1L);
		this.m_state.ClearNeedsUpdate();
		}

		#endregion Constructors

		/// <summary>
		/// Runs in the native graph engine of the mixed assembly.
		/// </summary>
		public virtual void Execute()
		{
			Module1.ExecuteNativeTask(Type, m_state.Metadata, m_task);
		}

		#region Methods

		#region Internal Methods

		unsafe private void PrintAmplitude(HDC__* hPrinterDC)
		{
		}

		unsafe private void PrintCorrelation(HDC__* hPrinterDC)
		{
		}

		unsafe private void PrintVelocitybeam(HDC__* hPrinterDC)
		{
		}

		unsafe private void PrintVelocityvec(HDC__* hPrinterDC)
		{
		}
		
		unsafe private void vFlipMargins(/* [in,out] */ CRect* rcBounds)
		{
			int nTemp = rcBounds->left;
			// Swaps the axes and negates them, for example left 10, top 20 becomes left -20, top
			// -10; right and bottom are handled the same way.
			rcBounds->left = -rcBounds->top;
			rcBounds->top = -nTemp;
			nTemp = rcBounds->right;
			rcBounds->right = -rcBounds->bottom;
			rcBounds->bottom = -nTemp;
        }

		private short sGetPrinterPaperSize()
		{
			return 1; // return letter size
		}

        unsafe private bool GetPrinterDeviceDefaults(tagPDW* pPrintDlg)
        {
            return false;
        }

        /// <summary>
        /// get the graph name from the SchedTask object's ActionData property.
        /// </summary>
        /// <returns>The text before the last '(' of the action data, otherwise the whole action data</returns>
        private string GetGraphName()
        {
            string actionData = (new StringEncoder(this.m_task.m_strActionData)).String;
            int lastParenIndex = actionData.LastIndexOf('(');
            
            // The name is the text before the last '(', for example "GraphName (16)" gives
            // "GraphName " with its trailing space.
            if (lastParenIndex >= 0) {
                    return (actionData.Substring(0, lastParenIndex));
            }
            else {
                    return (actionData);
            }
		}
		#endregion Internal Methods

		#endregion Methods
  }
}
