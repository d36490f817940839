/*
 * Looks up user records and email avatars and caches both in memory. User lookups serve ids
 * already in usersCache, then query the PII endpoint of the folder's regional orchestration layer,
 * then query each other home layer named in that answer using that layer's bearer; every user
 * returned stays in usersCache. Avatars are fetched from Gravatar by a hex hash of the trimmed,
 * lower-cased email, kept in avatarsCache, and removed 15 minutes later by a job on the service's
 * own fiber. Initialize must run first, because it supplies the locator, the fiber and the hasher.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Cryptography;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;
using Dordalor.Client.Rest;
using Dordalor.Client.Threading;

namespace Dordalor.Client.InUseNotifications
{
	/// <summary>
	/// Users DataBroker implementation.
	/// </summary>
	public class UsersService : IUsersService, IInitializable
	{
		/// <summary>
		/// How long an avatar entry stays in avatarsCache, including a failed lookup stored as
		/// null.
		/// </summary>
		private static readonly TimeSpan AVATAR_CACHE_EXPIRATION_INTERVAL = TimeSpan.FromMinutes(15);
		private static readonly ILog log = LogManager.GetLogger(typeof(UsersService));
		
		/// <summary>
		/// Filled with the email hash and the clamped size; a missing avatar comes back as HTTP
		/// 404, which GetAvatarFromGravatar handles quietly.
		/// </summary>
		private const string GRAVATAR_IMAGE_URL = "https://www.gravatar.com/avatar/{0}?s={1}&d=404";
		/// <summary>
		/// Bounds applied by CheckAvatarSize before the size goes into the URL.
		/// </summary>
		private const uint AVATAR_MIN_SIZE = 1;
		private const uint AVATAR_MAX_SIZE = 2048;
		public const uint AVATAR_DEFAULT_SIZE = 80;

		private ServiceLocator serviceLocator;
		private IFiber fiber;

		/// <summary>
		/// Users keyed by Id, filled by GetUsersFromResponse and never cleared, so later lookups
		/// for the same id skip the network.
		/// </summary>
		protected readonly Dictionary<Guid, Rest.User> usersCache = new Dictionary<Guid, Rest.User>();
		private Cryptography.MD5 md5HashAlgorithm = null;
		/// <summary>
		/// Keys are trimmed, lower-cased emails, and values may be null when a fetch failed or
		/// found nothing. Cached bytes are returned whatever size is asked for, until the entry
		/// expires.
		/// </summary>
		private Dictionary<string, byte[]> avatarsCache = new Dictionary<string, byte[]>(StringComparer.InvariantCultureIgnoreCase);

		/// <summary>
		/// Initializes the service.
		/// </summary>
		public void Initialize(ServiceLocator serviceLocator)
		{
			this.serviceLocator = serviceLocator;

			// This fiber is used only to run the delayed avatar cache removals.
			fiber = this.serviceLocator.Threading.CreateNewFiber.Invoke(this);
			this.md5HashAlgorithm = serviceLocator.Hash.ConstructMD5Hasher();
		}

		#region IUsersService members

		public IEnumerable<Rest.User> GetUsersById(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId)
		{
			return FindInCacheOrDownload(userIds, regionalOrchestrationLayerId);
		}

		public IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = AVATAR_DEFAULT_SIZE)
		{
			if (emails == null)
			{
				throw new ArgumentNullException("emails");
			}

			// StringComparer.Ordinal/StringComparer.InvariantCultureIgnoreCase is used because emails are ASCII.
			return emails
				.Where(email => email != null)
				.ToDictionary(email => email.Trim().ToLowerInvariant(), email => GetAvatarFromGravatar(email, size), StringComparer.Ordinal);
		}

		public byte[] GetAvatar(string email, uint size = AVATAR_DEFAULT_SIZE)
		{
			if (email == null)
			{
				throw new ArgumentNullException("email");
			}

			return GetAvatarFromGravatar(email, size);
		}

		#endregion

		[ExcludeFromCodeCoverage]
		protected IEnumerable<Rest.User> FindInCacheOrDownload(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId)
		{
			if (userIds == null)
			{
				throw new ArgumentNullException("userIds");
			}

			// Splits the requested ids into users already cached and ids still to fetch; a
			// repeated id is handled each time it appears.
			var alreadyCached = new List<Rest.User>();
			var usersIdsToLoad = new List<Guid>();
			foreach (var userId in userIds)
			{
				// lets check cache
				if (usersCache.ContainsKey(userId))
				{
					alreadyCached.Add(usersCache[userId]);
				}
				else
				{
					usersIdsToLoad.Add(userId);
				}
			}

			log.DebugFormat("{0} items to load [{1}], {2} items in cache [{3}]",
							usersIdsToLoad.Count, String.Join(", ", usersIdsToLoad),
							alreadyCached.Count, string.Join(", ", alreadyCached.Select(x => x.Id)));

			// Only uncached ids are sent; if that fetch yields nothing, the cached users are still
			// returned.
			if (usersIdsToLoad.Any())
			{
				var receivedUsers = this.GetUsers(usersIdsToLoad, regionalOrchestrationLayerId).ToArray();

				if (!receivedUsers.Any())
				{
					log.Debug("Failed to load users from PII endpoint. Showing only cached.");
				}

				// Union drops duplicate entries and runs lazily when the caller enumerates it.
				return alreadyCached.Union(receivedUsers);
			}

			return alreadyCached;
		}

		/// <summary>
		/// Loads users from the folder's regional orchestration layer and from every foreign layer it refers to.
		/// </summary>
		/// <param name="userIds">User ids</param>
		/// <param name="regionalOrchestrationLayerId">Regional orchestration layer ID</param>
		/// <returns>Users</returns>
		[ExcludeFromCodeCoverage]
		private IEnumerable<Rest.User> GetUsers(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId)
		{
			var users = new List<Rest.User>();

			IEnumerable<RolUserPII> rolUserPIIs;
			// The folder's own layer is queried first, because its response lists the other layers
			// and the bearers needed for the follow-up requests.
			IEnumerable<Rest.User> foldeRolUsers = this.GetUsersForFolderRol(userIds, regionalOrchestrationLayerId, out rolUserPIIs);

			users.AddRange(foldeRolUsers);

			if (rolUserPIIs != null)
			{
				// do for all Roles to which the folder was shared
				foreach (var rolUserPII in rolUserPIIs)
				{
					if (rolUserPII.Users == null)
					{
						continue;
					}

					// Each foreign layer is asked only for the ids it listed, using its own
					// bearer. A failed request there yields no users and does not stop the loop.
					IEnumerable<Rest.User> roUsers = this.GetUsersForForeignRol(rolUserPII.Users.Select(x => x.Id), rolUserPII.HomeRolId, rolUserPII.Bearer);

					users.AddRange(roUsers);
				}
			}

			return users;
		}

		/// <summary>
		/// Returns the users of the requested layer and, through foreignRolData, the response
		/// entries for every other home layer. That sequence is a lazy filter over the response and
		/// is enumerated later by GetUsers; it is null when the response is missing.
		/// </summary>
		private IEnumerable<Rest.User> GetUsersForFolderRol(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId, out IEnumerable<RolUserPII> foreignRolData)
		{
			// get users of Folder Rol, bearer is not need
			var result = this.SendRequest(userIds, regionalOrchestrationLayerId);

			// empty response check
			if (result == null || result.RolUserPIIs == null)
			{
				log.DebugFormat("Failed to find valid RolUserPII with Folder RolId = {0}", regionalOrchestrationLayerId);

				foreignRolData = null;
				return Enumerable.Empty<Rest.User>();
			}

			// get users
			var users = this.GetUsersFromResponse(result, regionalOrchestrationLayerId).ToList();

			// check is here any other Roles and return them to call
			foreignRolData = result.RolUserPIIs.Where(x => x.HomeRolId != regionalOrchestrationLayerId);

			return users;
		}

		private IEnumerable<Rest.User> GetUsersForForeignRol(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId, string bearer)
		{
			// get users of Rol with the bearer
			var result = this.SendRequest(userIds, regionalOrchestrationLayerId, bearer);

			// empty response check
			if (result == null || result.RolUserPIIs == null)
			{
				log.DebugFormat("Failed to find valid RolUserPII with HomeRolId = {0}", regionalOrchestrationLayerId);

				return Enumerable.Empty<Rest.User>();
			}

			// get users
			var users = this.GetUsersFromResponse(result, regionalOrchestrationLayerId).ToList();

			return users;
		}

		/// <summary>
		/// The bearer is null for the folder's own layer. WebException and WebErrorException are
		/// logged and turn into a null result, while other exceptions propagate.
		/// </summary>
		private PII SendRequest(IEnumerable<Guid> userIds, int regionalOrchestrationLayerId, string bearer = null)
		{
			PII unsafeResult = null;
			try
			{
				unsafeResult = serviceLocator.Sync.Session.GetPIIUsers(regionalOrchestrationLayerId, userIds, bearer, false);
			}
			catch (WebException ex)
			{
				log.Error("Failed to load users from PII endpoint", ex);
			}
			catch (WebErrorException ex)
			{
				log.Error("Failed to load users from PII endpoint", ex);
			}

			return unsafeResult;
		}

		protected IEnumerable<Rest.User> GetUsersFromResponse(PII result, int regionalOrchestrationLayerId)
		{
			// Only the entry whose HomeRolId matches the requested layer is used; if several
			// match, the first wins.
			var folderRol = result.RolUserPIIs.FirstOrDefault(x => x.HomeRolId == regionalOrchestrationLayerId);

			if (folderRol != null && folderRol.Users != null)
			{
				// Copy all the users from the response into the cached lookup
				foreach (Rest.User user in folderRol.Users)
				{
					// The indexer overwrites any existing entry, so the newest response for an id
					// replaces older data.
					usersCache[user.Id] = user;
				}

				return folderRol.Users;
			}

			return Enumerable.Empty<Rest.User>();
		}

		private string GetMD5Hash(string stringToEncode)
		{
			var hashBytes = System.Text.Encoding.UTF8.GetBytes(stringToEncode);
			var hashedBytes = this.md5HashAlgorithm.GetHash(hashBytes);

			// Each byte becomes two lowercase hex digits; for example, byte 10 gives "0a".
			return string.Join("", hashedBytes.Select(x => x.ToString("x2")));
		}

		/// <summary>
		/// Clamps the size into 1..2048: 0 becomes 1, 5000 becomes 2048, and 80 stays 80.
		/// </summary>
		private uint CheckAvatarSize(uint size)
		{
			if (size > AVATAR_MAX_SIZE)
			{
				size = AVATAR_MAX_SIZE;
			}
			else if (size < AVATAR_MIN_SIZE)
			{
				size = AVATAR_MIN_SIZE;
			}

			return size;
		}

		private byte[] GetAvatarFromGravatar(string email, uint size = AVATAR_DEFAULT_SIZE)
		{
			if (email == null)
			{
				throw new ArgumentNullException("email");
			}

			size = CheckAvatarSize(size);

			var key = email.Trim().ToLowerInvariant();
			byte[] avatarBytes;
			if (avatarsCache.TryGetValue(key, out avatarBytes))
			{
				return avatarBytes;
			}

			var email_md5 = GetMD5Hash(key);
			var imageUrl = String.Format(GRAVATAR_IMAGE_URL, email_md5, size);
			log.DebugFormat(CultureInfo.InvariantCulture, "Requested avatar [Email = \"{0}\", Url = \"{1}\"]", email, imageUrl);
			try
			{
				avatarBytes = this.serviceLocator.Sync.WebServicesClient.GetAvatar(imageUrl);
			}
			catch (WebException ex)
			{
				log.Warn("Failed to get avatar", ex);
				avatarBytes = null;
			}
			catch (WebErrorException ex)
			{
				// A NotFound reply means no avatar exists for this email, so it is logged at debug
				// level instead of as a warning.
				if (ex.StatusCode == HttpStatusCode.NotFound)
				{
					log.DebugFormat(CultureInfo.InvariantCulture, "No avatar found for email [Email = \"{0}\", Url = \"{1}\"]", email, imageUrl);
				}
				else
				{
					log.Warn("Failed to get avatar", ex);
				}
				avatarBytes = null;
			}

			// The result is stored even when null, so a failed or missing avatar is not requested
			// again until the entry expires.
			ThreadEx.CopyModify(ref this.avatarsCache, copy => copy[key] = avatarBytes);

			// Each fetch schedules its own removal 15 minutes later, and that removal deletes the
			// key whatever it holds by then.
			fiber.Schedule(
				() => ThreadEx.CopyModify(ref this.avatarsCache, copy => copy.Remove(key)),
				AVATAR_CACHE_EXPIRATION_INTERVAL);

			return avatarBytes;
		}
	}
}
