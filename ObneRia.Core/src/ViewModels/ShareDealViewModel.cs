/*
 * Share outcome codes for SMS and Facebook.
 */
namespace ObneRia.Core.ViewModels 
{
	public enum SMSShareStatus {
		Success,
		Failed,
		Success_NoLink,
		Success_Recipient_Less_Than
	}

	public enum FBShareStatus {
		Success,
		Failed,
		/// <summary>
		/// Alias of Failed.
		/// </summary>
		Error = Failed
	}
}
