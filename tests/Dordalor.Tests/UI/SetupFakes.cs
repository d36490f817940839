using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security;
using Dordalor.Client;
using Dordalor.Client.Rest;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF;
using Retlang.Fibers;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.UI
{
    /// <summary>
    /// A stand-in for one of the program's interfaces: properties keep what is set, the methods a
    /// test names answer through its handler, every other call returns an empty value; calls are
    /// recorded.
    /// </summary>
    public class Fake<T> : DispatchProxy where T : class
    {
        /// <summary>
        /// Handlers and properties are keyed by method name alone, so overloads share one handler,
        /// and a property is reached as "get_X" or "set_X".
        /// </summary>
        private readonly Dictionary<string, Func<object[], object>> handlers = new Dictionary<string, Func<object[], object>>();
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public static Fake<T> New()
        {
            // Create returns a T that is really a Fake<T>; the cast goes through object because T
            // and Fake<T> are unrelated at compile time.
            var proxy = Create<T, Fake<T>>();
            var fake = (Fake<T>)(object)proxy;
            fake.Object = proxy;
            return fake;
        }

        public T Object { get; private set; }

        public List<KeyValuePair<string, object[]>> Calls { get; } = new List<KeyValuePair<string, object[]>>();

        public Fake<T> On(string method, Func<object[], object> handler)
        {
            handlers[method] = handler;
            return this;
        }

        public object[][] CallsTo(string method)
        {
            // Calls is locked here and in Invoke, so a call recorded from another thread cannot
            // race this read.
            lock (Calls)
            {
                return Calls.Where(c => c.Key == method).Select(c => c.Value).ToArray();
            }
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            lock (Calls)
            {
                Calls.Add(new KeyValuePair<string, object[]>(method.Name, args));
            }
            Func<object[], object> handler;
            object result;
            // A handler wins over a stored property, so On("get_X") overrides whatever was set on
            // X.
            if (handlers.TryGetValue(method.Name, out handler))
            {
                return handler(args);
            }
            if (method.Name.StartsWith("set_"))
            {
                // Stored under the bare property name so the matching getter returns it.
                properties[method.Name.Substring(4)] = args[0];
                return null;
            }
            if (method.Name.StartsWith("get_") && properties.TryGetValue(method.Name.Substring(4), out result))
            {
                return result;
            }
            // Unset getters and unhandled methods get the empty value of their return type.
            return Empty(method.ReturnType);
        }

        private static object Empty(Type type)
        {
            if (type == typeof(void))
            {
                return null;
            }
            // Value types, enums included, get their default: 0, false, or all fields zero.
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            // Only a return type of exactly IEnumerable<T> gets an empty array; lists, arrays and
            // other reference types get null.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
            {
                return Array.CreateInstance(type.GetGenericArguments()[0], 0);
            }
            return null;
        }
    }

    /// <summary>
    /// The locators the setup and new-folder view models run on, as 003's App wires them, with the
    /// sync service, settings and web service client standing in; background work runs at once.
    /// </summary>
    internal sealed class SetupRig
    {
        public readonly Fake<ISettings> Settings = Fake<ISettings>.New();
        public readonly Fake<ISyncService> SyncService = Fake<ISyncService>.New();
        public readonly Fake<IWebServicesClient> Web = Fake<IWebServicesClient>.New();
        public readonly Fake<IPlatform> Platform = Fake<IPlatform>.New();
        public readonly Fake<IUISettings> UISettings = Fake<IUISettings>.New();
        public readonly ServiceLocator ServiceLocator = new ServiceLocator();
        public readonly UILocator UILocator = new UILocator();

        static SetupRig()
        {
            // Runs once, before the first rig is built.
            WpfTypesForMono.Install();
        }

        public SetupRig()
        {
            ServiceLocator.Settings.RegistrySettings = Settings.Object;
            ServiceLocator.Platform = Platform.Object;
            ServiceLocator.Sync.WebServicesClient = Web.Object;
            ServiceLocator.Sync.SyncPointStrategy = Fake<ISyncPointStrategy>.New().Object;
            // Every drive is reported as Fixed.
            ServiceLocator.ExternalMappedDriveChecker = Fake<IExternalMappedDriveChecker>.New().On("CheckDriveType", a => DriveTypes.Fixed).Object;
            var fiber = new StubFiber();
            // The fiber is started and RunInBackground runs inline, so work runs on the test's own
            // thread and its results are visible as soon as each call returns.
            fiber.Start();
            UILocator.Fiber = fiber;
            UILocator.RunInBackground = action => action();
            UILocator.SyncService = SyncService.Object;
            UILocator.UISettings = UISettings.Object;
            UILocator.UIPlatform = Fake<IUIPlatform>.New().Object;
            UILocator.Events = new Dordalor.Client.Service.Events();
            // The object is built without running any constructor, so all of its fields hold their
            // defaults.
            SyncService.On("GetTransferInformation", a => System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(TransferInformation)));
        }

        public static SecureString Secure(string text)
        {
            var secure = new SecureString();
            foreach (var c in text)
            {
                secure.AppendChar(c);
            }
            return secure;
        }

        /// <summary>
        /// RootFolderId is ten times the id (5 gives 50); the endpoint and owner ids are fresh for
        /// every call.
        /// </summary>
        public static SyncPoint Folder(int id, string name, SyncPointType type = SyncPointType.Custom) =>
            new SyncPoint(new Dordalor.Client.Rest.SyncPoint
            {
                Id = id, RegionalOrchestrationLayerId = 1, Name = name, Type = type,
                StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RootFolderId = id * 10,
            });
    }
}
