/*
 * Supplies per-page UI customization objects from three sources: an embedded JSON snapshot,
 * backend RPC calls under rpc/, and live Socket.IO pushes. All three feed
 * customizedUIObjectsRepository through UpdateOrCreate, so local storage serves as the cache that
 * GetPageCustomizedUIObjects checks before asking the server. The bulk sync compares
 * ServiceUtility.CustomizableUIVersion with the server's version and rewrites storage only when
 * the two differ. Live updates follow a fixed order: a page registers a callback first, the lazily
 * created socket connects and authenticates, and only then are server-side subscriptions emitted
 * for every registered page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Geolocator.Abstractions;
using Quobject.SocketIoClientDotNet.Client;
using ObneRia.Core.HelperClasses;
using ObneRia.Core.Models;
using ObneRia.Core.Repositories;

namespace ObneRia.Core.Services
{
	public class UIService : BaseService<Dictionary<string, Dictionary<string, dynamic>>>, IUIService
	{
        readonly ICustomizedUIObjectsRepository customizedUIObjectsRepository;

		public UIService(IBackendService backendService,
									   ICustomizedUIObjectsRepository customizedUIObjectsRepository
		) : base(backendService)
		{
            this.customizedUIObjectsRepository = customizedUIObjectsRepository;
		}
        public override string BasePath
        {
            get
            {
                return "rpc/";
            }
        }
        public override string CollectionName
        {
            get
            {
                return "UI";
            }
        }

       /// <summary>
       /// Local storage wins. The server is called only when the repository has nothing for this
       /// page, and that reply is saved before returning, so the next call for the same page is
       /// served locally. The request object is built either way but is used only on a miss.
       /// </summary>
       public async Task<CustomizedUIObjects> GetPageCustomizedUIObjects(string pageName)
        {
            var request = new {
                appId = ObneRia.Core.HelperClasses.UIUtility.appId,
			    buildId = ServiceUtility.BuildId,
			    pageName,					    
			    currentOS = SessionInfo.CurrentOS.ToString(),
            };

            var customizedUIObjectsFromLocal = await customizedUIObjectsRepository.GetByPagename(pageName);
            if(customizedUIObjectsFromLocal == null)
            {
                var response = await PostAsync<CustomizableUIObjectsResponse>(nameof(GetPageCustomizedUIObjects), request);
                await customizedUIObjectsRepository.UpdateOrCreate(response);
                return new CustomizedUIObjects(response.CustomizableObjects);
            } else
            {
                return new CustomizedUIObjects(customizedUIObjectsFromLocal.CustomizableObjects);
            }
        }

        /// <summary>
        /// Sends the page's objects serialized with ToJSON, tagged with the app, build and OS, and
        /// discards the string reply; local storage is not updated here.
        /// </summary>
        public async Task CreatePageCustomizedUIObjects(string pageName, CustomizedUIObjects _customizableObjects)
        {
            await PostAsync<string>(nameof(CreatePageCustomizedUIObjects), new
            {
                pageName,
                appId = ObneRia.Core.HelperClasses.UIUtility.appId,
                customizableObjects = _customizableObjects.ToJSON,
				buildId = ServiceUtility.BuildId,
				currentOS = SessionInfo.CurrentOS.ToString(),
            });
        }


        /// <summary>
        /// Shape shared by the embedded customizableuis.json resource and the
        /// GetAllCustomizedUIObjects reply.
        /// </summary>
        class AllCustomizableUIObjectsResponse {
            public int CustomizableUIVersion { get; set; }
            public List<CustomizableUIObjectsResponse> ObjectsResponses { get; set; }
        }

        class StartupViewsResponse {
            public List<StartupView> StartupViews { get; set; }
        }

        /// <summary>
        /// Reads the customizableuis.json embedded in this assembly, adopts its version as
        /// ServiceUtility.CustomizableUIVersion, and saves every entry to the repository. The
        /// version is adopted even when the entry list is null, and in that case an empty list is
        /// returned.
        /// </summary>
        public async Task<List<CustomizableUIObjectsResponse>> GetAllCustomizedUIObjectsFromJson()
        {
            var assembly = typeof(UIService).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("ObneRia.Core.CompiledCustomizableClasses.customizableuis.json");
            using (var reader = new System.IO.StreamReader(stream))
            {
                string jsonString = reader.ReadToEnd();
                var allCustomizableUIObjectsResponse = JsonConvert.DeserializeObject<AllCustomizableUIObjectsResponse>(
                    jsonString, 
                    new JsonSerializerSettings { 
                        MissingMemberHandling = MissingMemberHandling.Ignore, 
                        NullValueHandling = NullValueHandling.Ignore,
                    });
                ServiceUtility.CustomizableUIVersion = allCustomizableUIObjectsResponse.CustomizableUIVersion;
                if (allCustomizableUIObjectsResponse.ObjectsResponses != null)
                {
                    foreach (var customizableUIObjectsResponse in allCustomizableUIObjectsResponse.ObjectsResponses)
                    {
                        await customizedUIObjectsRepository.UpdateOrCreate(customizableUIObjectsResponse);
                    }
                    return allCustomizableUIObjectsResponse.ObjectsResponses;
                }
            }

            return new List<CustomizableUIObjectsResponse>();
        }

        /// <summary>
        /// Reads the embedded startupviews.json and returns its list, or an empty list when the
        /// file has no StartupViews; nothing is saved.
        /// </summary>
        public async Task<List<StartupView>> GetStartupViewsFromJson() {
            var assembly = typeof(UIService).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("ObneRia.Core.CompiledCustomizableClasses.startupviews.json");
            using (StreamReader reader = new StreamReader(stream))
            {
                string jsonString = reader.ReadToEnd();
                var startupViewsResponse = JsonConvert.DeserializeObject<StartupViewsResponse>(
                    jsonString, 
                    new JsonSerializerSettings {
                        MissingMemberHandling = MissingMemberHandling.Ignore, 
                        NullValueHandling = NullValueHandling.Ignore,
                    });
                if (startupViewsResponse.StartupViews != null)
                {
                    return startupViewsResponse.StartupViews;
                }
            }

            return new List<StartupView>();
        }

        /// <summary>
        /// Sends the locally known version, and the server's reply decides what happens. Example:
        /// local 4 with reply 4 writes nothing and returns an empty list, while reply 5 sets the
        /// local version to 5 and saves each returned entry. An empty list therefore means either
        /// no change or a version bump with a null entry list.
        /// </summary>
        public async Task<List<CustomizableUIObjectsResponse>> GetAllCustomizedUIObjects()
        {
            var request = new
            {
                customizableUIVersion = ServiceUtility.CustomizableUIVersion,
                appId = ObneRia.Core.HelperClasses.UIUtility.appId,
                buildId = ServiceUtility.BuildId,
                currentOS = SessionInfo.CurrentOS.ToString(),
            };
            var response = await PostAsync<AllCustomizableUIObjectsResponse>(nameof(GetAllCustomizedUIObjects), request);
            if (response.CustomizableUIVersion != request.customizableUIVersion)
            {
                ServiceUtility.CustomizableUIVersion = response.CustomizableUIVersion;
                if (response.ObjectsResponses != null)
                {
                    foreach (var customizableUIObjectsResponse in response.ObjectsResponses)
                    {
                        await customizedUIObjectsRepository.UpdateOrCreate(customizableUIObjectsResponse);
                    }
                    return response.ObjectsResponses;
                }
            }
            return new List<CustomizableUIObjectsResponse>();
        }

        /// <summary>
        /// Records the callback. If the socket is not yet authenticated, this starts the
        /// connection, and the server subscription is then made from the authenticated handler.
        /// </summary>
        public async Task SubscribeToViewModelUpdate(string pageName, Action<CustomizedUIObjects> action)
        {
            SocketSubscribe(pageName, action);
        }
        public async Task UnsubscribeToViewModelUpdate(string pageName)
        {
            SocketUnSubscribe(pageName);
        }

        Socket _socket;
        /// <summary>
        /// Created on first access with the websocket transport only. Connecting emits an
        /// authentication message carrying the host app token, and the server's "authenticated"
        /// event sets the flag and replays every stored subscription. A connect error or disconnect
        /// clears both flags, and subscriptions made while they are false are only queued until the
        /// next authentication.
        /// </summary>
        Socket socket { get
            {
                if (_socket == null)
                {
                    var options = new Quobject.SocketIoClientDotNet.Client.IO.Options();
                    options.Transports = System.Collections.Immutable.ImmutableList.Create<string>().Add("websocket");
                    _socket = Quobject.SocketIoClientDotNet.Client.IO.Socket(ServiceUtility.hostBaseUrl, options);

                    _socket.On(Socket.EVENT_CONNECT, () => {
                        System.Console.WriteLine("Connected");
                        isSocketConnected = true;
                        _socket.Emit("authentication", JObject.FromObject(new
                        {
                            appToken = ServiceUtility.hostAppToken
                        }));
                    });

                    _socket.On("authenticated", () => {
                        isSocketAuthenticated = true;
                        SocketSubscribeAll();
                    });

                    _socket.On(Socket.EVENT_CONNECT_ERROR, (obj) =>
                    {
                        isSocketAuthenticated = false;
                        isSocketConnected = false;
                    });

                    _socket.On(Socket.EVENT_DISCONNECT, () => {
                        System.Console.WriteLine("Disconnected");
                        isSocketAuthenticated = false;
                        isSocketConnected = false;
                    });
                }
                return _socket;
            }
        }
        bool isSocketAuthenticated { get; set; }
        bool isSocketConnected { get; set; }

        /// <summary>
        /// Static and set to true, so every pushed payload is written to the debug output.
        /// </summary>
        static bool _debugMode = true;
        /// <summary>
        /// Holds one callback per page name and is created on first use. It outlives disconnects,
        /// so SocketSubscribeAll can restore subscriptions after re-authentication.
        /// </summary>
        Dictionary<string, Action<CustomizedUIObjects>> _viewModelSocketSubscriptions;
        Dictionary<string, Action<CustomizedUIObjects>> viewModelSocketSubscriptions
        {
            get
            {
                if (_viewModelSocketSubscriptions == null)
                {
                    _viewModelSocketSubscriptions = new Dictionary<string, Action<CustomizedUIObjects>>();
                }
                return _viewModelSocketSubscriptions;
            }
        }

		private void SocketSubscribe(string pageName, Action<CustomizedUIObjects> action)
		{
            // A page already present keeps its first callback. A second subscribe for it does not
            // replace the action, but it still re-emits while connected.
            if(!viewModelSocketSubscriptions.ContainsKey(pageName))
                viewModelSocketSubscriptions.Add(pageName, action);
            if (isSocketAuthenticated && isSocketConnected)
            {
                socket.Emit("subscribe-customization", JObject.FromObject(new
                {
                    pageName = pageName,
                    appId = ObneRia.Core.HelperClasses.UIUtility.appId,
                    buildId = ServiceUtility.BuildId
                }));

                // The event name joins page, build id and app id with spaces, for example "Home 42
                // 7". Removing the old handler first keeps repeated subscribes, such as the replay
                // after a reconnect, from stacking duplicate handlers.
                socket.Off($"{pageName} {ServiceUtility.BuildId} {ObneRia.Core.HelperClasses.UIUtility.appId}");
                socket.On($"{pageName} {ServiceUtility.BuildId} {ObneRia.Core.HelperClasses.UIUtility.appId}", async (object data) =>
                {
                    if (_debugMode)
                    {
                        Debug.WriteLine("Data:" + data);
                    }
                    // Round-trips the raw payload through JSON text to map it onto
                    // CustomizableUIObjectsResponse, then saves it before invoking the page's
                    // callback with the new objects.
                    string strData = JsonConvert.SerializeObject(data, new JsonSerializerSettings {
                        MissingMemberHandling = MissingMemberHandling.Ignore, 
                        NullValueHandling = NullValueHandling.Ignore,
                    });
                    var _response = JsonConvert.DeserializeObject<CustomizableUIObjectsResponse>(
                        strData, 
                        new JsonSerializerSettings {
                            MissingMemberHandling = MissingMemberHandling.Ignore, 
                            NullValueHandling = NullValueHandling.Ignore,
                        });
                    await customizedUIObjectsRepository.UpdateOrCreate(_response); 
                    action(new CustomizedUIObjects(_response.CustomizableObjects));
                });
            } else
            {
                // Reading the property forces the lazy socket to be created and to connect; the
                // page stays queued in the dictionary until authentication replays it.
                _ = socket;
            }
		}
        /// <summary>
        /// The live dictionary can be enumerated here because SocketSubscribe adds only missing
        /// keys, and every key in this loop is already present. myLock is taken only by this method
        /// and SocketUnSubscribeAll.
        /// </summary>
        public async Task SocketSubscribeAll()
        {
            lock(myLock)
            {
                foreach (var subscription in viewModelSocketSubscriptions)
                {
                    SocketSubscribe(subscription.Key, subscription.Value);
                }
            }
        }
        /// <summary>
        /// Does nothing for a page that is not subscribed. Otherwise it forgets the callback, tells
        /// the server to stop sending, and drops the event handler; touching socket here creates it
        /// if it does not exist yet.
        /// </summary>
        public void SocketUnSubscribe(string pageName)
        {
            if (viewModelSocketSubscriptions.ContainsKey(pageName))
            {
                viewModelSocketSubscriptions.Remove(pageName);

                socket.Emit("unsubscribe-customization", JObject.FromObject(new
                {
                    pageName = pageName,
                    appId = ObneRia.Core.HelperClasses.UIUtility.appId,
                    buildId = ServiceUtility.BuildId
                }));

                socket.Off($"{pageName} {ServiceUtility.BuildId} {ObneRia.Core.HelperClasses.UIUtility.appId}");
            }
        }
        public async Task SocketUnSubscribeAll()
        {
            lock (myLock)
            {
                // The keys are copied first because SocketUnSubscribe removes entries, and
                // removing from a dictionary while enumerating it throws.
                foreach (var subscribedPageName in new List<string>(viewModelSocketSubscriptions.Keys))
                {
                    SocketUnSubscribe(subscribedPageName);
                }
            }
        }

        readonly object myLock = new object();
    }
}
