/*
 * Carries a command name and a callback function name as strings.
 */
namespace ObneRia.Core.Models
{
	public class WebviewMessage
	{
		public string cmd {get;set;}
		public string callbackFunc {get;set;}
	}
}
