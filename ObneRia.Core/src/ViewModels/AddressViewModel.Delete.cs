using System.Threading.Tasks;

namespace ObneRia.Core.ViewModels
{
	public partial class AddressViewModel
	{
		/// <summary>
		/// Removes the address (the service marks it inactive) and closes the form; on failure the
		/// form stays open, as in Done.
		/// </summary>
		public async Task Delete()
		{
			await ServiceUtility.ExecuteAsync(true,
				serviceCompletedActionAsync: () => navigationService.Close(this),
				func: () => addressService.RemoveUserAddress(Address));
		}
	}
}
