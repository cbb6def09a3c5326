/*
 * Manages the user's stored cards through the "rpc/" endpoints and a local card repository. Add
 * and update cache the server's reply and return it, or return null without caching when the reply
 * is null. The list call either refreshes the cache from the server or reads it alone.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;


namespace ObneRia.Core.Services
{
    public class CreditCardService : BaseService<List<CreditCard>>, ICreditCardService
    {
		private readonly ICreditCardRepository creditCardRepository;

        public CreditCardService(IBackendService backendService, ICreditCardRepository creditCardRepository) : base(backendService)
        {
			this.creditCardRepository = creditCardRepository;
        }

        public override string BasePath => $"rpc/";

        public override string CollectionName => "creditcard";

		public async Task<CreditCard> AddCreditCard(CreditCard creditCard)
		{
			// Sends only the listed fields, forcing IsActive to true and replacing the nested
			// billing address with its Id. BillingAddress must be set, or reading its Id throws.
			var creditCardRequest = new
			{
				creditCard.CardHolderName,
				creditCard.CardNumber,
				creditCard.ExpirationYear,
				creditCard.ExpirationMonth,
				IsActive = true,
				BillingAddressId = creditCard.BillingAddress.Id
			};

			CreditCard creditcard_response = await PostAsync<CreditCard>("CreateUserCreditCard", creditCardRequest);

			if (creditcard_response != null)
			{
				await creditCardRepository.Save(creditcard_response);
                return creditcard_response;
            }

			return null;
		}

		public async Task<CreditCard> UpdateCreditCard(CreditCard creditCard)
		{
			// Unlike AddCreditCard, this posts the whole card object, nested members included,
			// with null values left out.
			CreditCard creditcard_response = await PostAsync<CreditCard>("UpdateUserCreditCard", creditCard);

			if (creditcard_response != null)
			{
				await creditCardRepository.Save(creditcard_response);
                return creditcard_response;
			}

			return null;
		}

		public async Task<List<CreditCard>> GetUserCreditCards(bool fromServer = true)
		{

			if (fromServer)
			{
				var creditCards = await PostAsync<List<CreditCard>>("GetUserCreditCards");
				// An empty server list returns a new empty list without calling SaveAll, so the
				// cached cards stay as they were.
				if (creditCards.Count > 0)
				{
					creditCards = creditCards.Where(creditCard => creditCard.IsActive).ToList();
					await creditCardRepository.SaveAll(creditCards);
					return creditCards;
				}
				else
				{
					return new List<CreditCard>();
				}

			}

			return await creditCardRepository.GetAll();
		}
    }
}
