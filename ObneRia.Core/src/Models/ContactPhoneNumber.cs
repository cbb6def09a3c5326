/*
 * Plain name and phone number pair, with no JSON or SQLite attributes.
 */
namespace ObneRia.Core.Models
{
	public class ContactPhoneNumber
	{
		public string Name
		{
			get;
			set;
		}

		public string PhoneNumber
		{
			get;
			set;
		}
	}
}
