/*
 * Device location contract with a HasStarted flag, a synchronous setUpIOS step and an async Start.
 */
using System.Threading.Tasks;

namespace ObneRia.Core.Services
{
    public interface IMobileLocationService
    {
        bool HasStarted { get; }
		void setUpIOS();
        Task Start();
    }
}
