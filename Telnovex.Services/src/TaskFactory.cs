/*
 * Builds a task from a tab-separated line, choosing the type by the first field and throwing
 * ParseException for any other value.
 */
using System;

namespace Telnovex.Services
{

	internal class TaskFactory
	{
		internal static ITask Create(string initString)
		{
			string[] parameters = initString.Split('\t');
			if (parameters[0].Equals(typeof(TimeSlotExecutionTask).Name))
			{
				return new TimeSlotExecutionTask(initString);
			}
			throw new ParseException();
		}
	}
}
