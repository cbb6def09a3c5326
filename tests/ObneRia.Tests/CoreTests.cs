/*
 * Checks core code that needs neither the backend nor a running app: the SQLite repositories, how
 * HTTP error responses map to ServiceException subclasses, and the startup views bundled as JSON.
 * Repositories and services are created with new, not resolved from the container, so the class
 * needs no fixture. Its static constructor only makes sure the database has a folder, and that
 * folder is shared with the other test classes in the process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;
using ObneRia.Core.Services;
using Xunit;

namespace ObneRia.Tests
{
    public class CoreTests
    {
        static CoreTests()
        {
            // The PCLStorage stand-in puts the app's data folder (and so BaseRepository's database) here.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("OBNERIA_DATA_DIR")))
            {
                // Only the first class to reach this check picks the folder. Once OBNERIA_DATA_DIR
                // is set, every other fixture leaves it alone, so every repository in the process
                // opens the same database.
                var dir = Path.Combine(Path.GetTempPath(), "obneria-tests-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                Environment.SetEnvironmentVariable("OBNERIA_DATA_DIR", dir);
            }
        }

        [Fact]
        public async Task AddressRoundTripsThroughSQLiteWithItsTextBlobs()
        {
            var repository = new AddressRepository();
            var us = new Country { Id = 1, CountryISOCode = "US", CountryName = "United States" };
            // Country appears twice, on the address and inside its state, and the phone and links
            // are objects too. The read below checks one value from each, to show that every
            // nested object came back and not only the plain columns.
            await repository.Save(new Address
            {
                Id = 7,
                Address1 = "1 Main St",
                City = "Austin",
                Country = us,
                StateProvince = new StateProvince { Id = 44, StateProvinceAbbreviation = "TX", Country = us },
                PhoneNumber = new PhoneNumber { PhoneNumberText = "5551234567" },
                _links = new List<Link> { new Link() },
            });

            var read = await repository.GetById(7);

            Assert.Equal("Austin", read.City);
            Assert.Equal("US", read.Country.CountryISOCode);
            Assert.Equal("TX", read.StateProvince.StateProvinceAbbreviation);
            Assert.Equal("US", read.StateProvince.Country.CountryISOCode);
            Assert.Equal("(555) 123-4567", read.PhoneNumber.ToString());
            Assert.Single(read._links);
        }

        [Fact]
        public async Task UIObjectsRepositoryKeepsOneRowPerPage()
        {
            var repository = new CustomizedUIObjectsRepository();
            // The GUID suffixes make the page names new on each run, so rows that other runs left
            // in the shared database cannot affect the single-row check.
            string first = "PageA" + Guid.NewGuid().ToString("N"), second = "PageB" + Guid.NewGuid().ToString("N");
            await repository.UpdateOrCreate(new CustomizableUIObjectsResponse { PageName = first, CustomizableObjects = new Dictionary<string, Dictionary<string, object>>() });
            await repository.UpdateOrCreate(new CustomizableUIObjectsResponse { PageName = second, CustomizableObjects = new Dictionary<string, Dictionary<string, object>>() });
            // The third call repeats the first page name with a title colour, so it must change
            // that page's row in place: GetAll then holds one row for it, and GetByPagename
            // returns the newer objects.
            await repository.UpdateOrCreate(new CustomizableUIObjectsResponse { PageName = first, CustomizableObjects = new Dictionary<string, Dictionary<string, object>> { { "title", new Dictionary<string, object> { { "TextColor", "#fff" } } } } });

            var all = await repository.GetAll();
            Assert.Single(all, p => p.PageName == first);
            Assert.Equal("#fff", (await repository.GetByPagename(first)).CustomizableObjects["title"]["TextColor"]);
            Assert.NotNull(await repository.GetByPagename(second));
        }

        /// <summary>
        /// The int is cast to HttpStatusCode so that non-standard codes such as 550 can be built.
        /// </summary>
        static HttpResponseMessage Response(int status, string body) =>
            new HttpResponseMessage((HttpStatusCode)status) { Content = new StringContent(body) };

        [Fact]
        public async Task Status401MapsByErrorCode()
        {
            // For 401, error.code picks the class: AUTHORIZATION_REQUIRED gives
            // AuthorizationTokenErrorServiceException, LOGIN_FAILED gives
            // UnAuthorizedServiceException, and an empty body also gives
            // UnAuthorizedServiceException.
            await Assert.ThrowsAsync<AuthorizationTokenErrorServiceException>(() => ServiceException.ThrowServiceException(
                Response(401, "{\"error\":{\"statusCode\":401,\"code\":\"AUTHORIZATION_REQUIRED\"}}")));
            await Assert.ThrowsAsync<UnAuthorizedServiceException>(() => ServiceException.ThrowServiceException(
                Response(401, "{\"error\":{\"statusCode\":401,\"code\":\"LOGIN_FAILED\"}}")));
            await Assert.ThrowsAsync<UnAuthorizedServiceException>(() => ServiceException.ThrowServiceException(Response(401, "")));
        }

        [Fact]
        public async Task Status550MapsByDebugStatusCode()
        {
            // Here the top-level error is a plain string and debug.statusCode picks the class: 409
            // gives AlreadyCreatedServiceException and 500 gives RuntimeErrorServiceException.
            await Assert.ThrowsAsync<AlreadyCreatedServiceException>(() => ServiceException.ThrowServiceException(
                Response(550, "{\"error\":\"x\",\"debug\":{\"statusCode\":409}}")));
            await Assert.ThrowsAsync<RuntimeErrorServiceException>(() => ServiceException.ThrowServiceException(
                Response(550, "{\"error\":\"x\",\"debug\":{\"statusCode\":500}}")));
        }

        [Fact]
        public async Task BundledStartupViewsUseTheStartupCommands()
        {
            // Both constructor arguments are null, so reading the bundled views must not touch
            // them.
            var views = await new UIService(null, null).GetStartupViewsFromJson();

            var commands = views.SelectMany(v => new[] { v.PrimaryButtonCommand, v.SecondaryButtonCommand, v.CloseButtonCommand })
                .Where(c => !string.IsNullOrEmpty(c)).Distinct().OrderBy(c => c);
            // Empty commands are dropped and repeats merged before sorting. Any command added to
            // or removed from the bundled JSON changes this list.
            Assert.Equal(new[] { "next", "request_location", "request_pushnotification", "select_location", "skip" }, commands);
        }
    }
}
