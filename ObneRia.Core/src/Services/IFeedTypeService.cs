/*
 * Asynchronous feed layout contract: lists feed types with optional Location, FeedSegment and
 * FeedFormat (Default when omitted), and reads feed segments and a SubSegment's response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.ViewModels;

namespace ObneRia.Core.Services
{
	public interface IFeedTypeService
	{
		Task<List<IFeedType>> GetFeedTypes(Location location = null, FeedSegment feedSegment = null, FeedFormat feedFormat = FeedFormat.Default);
        Task<FeedItemResponseAbstract> GetFeedTypesFromSubSegment(SubSegment subSegment, Location location);
        Task<List<FeedSegment>> GetFeedSegments();
	}
}
