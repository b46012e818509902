/*
 * Holds the messages for one parameter, either sorted from a list or as a single message.
 */
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Parameters;

public class ParameterError
{
	public IEnumerable<ErrorMessage> Messages { get; protected set; }
	public ParameterError(IEnumerable<ErrorMessage> messages)
	{
		Messages = SortMessages(messages);
	}
	public static IEnumerable<ErrorMessage> SortMessages(IEnumerable<ErrorMessage> messages)
	{
		// OrderByDescending re-sorts by Type, but LINQ sorting is stable, so messages of equal
		// Type keep their lowercase alphabetical order.
		return messages.OrderBy(m => m.Message.ToLower()).OrderByDescending(m => m.Type).ToList();
	}
	public ParameterError(string singleError, EMessageType type = EMessageType.Error)
	{
		Messages = new[] { new ErrorMessage(type, singleError) };
	}
}
