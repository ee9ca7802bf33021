/*
 * Keeps the app's cached data as JSON text rows in one SQLite table named json, where each row is
 * found by a name and an optional key, and keeps product images as PNG files in a cache folder.
 * Two connections are opened on first use and shared by every method: a synchronous one used only
 * by GetJson, and an asynchronous one used by all other queries. CheckDatabaseAsync creates the
 * table and rebuilds a damaged file, and the other methods assume the table exists. Most data
 * kinds are saved by deleting their rows and inserting fresh JSON, and are read by deserializing,
 * with an empty list when data is missing or unreadable. Saving products also builds modifier
 * lists, default-modifier text and weight labels, then splits them into rows per root group and
 * per product.
 */
using Android.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeliveryMobile.Extensions;
using Newtonsoft.Json;
using SQLite;

namespace DeliveryMobile
{
	public static class DatabaseHelper
	{
		#region Database
		/// <summary>
		/// Passed to ApiDeliveryWorker.SendError as an extra source argument by many of the later
		/// regions; the earlier regions pass only a method name.
		/// </summary>
		private const string ClassName = nameof(DatabaseHelper);
		private const string DbFileName = "delivery.db3";

		/// <summary>
		/// Built again on every access: delivery.db3 inside the user profile folder, the same path
		/// that GetDatabaseFileName returns.
		/// </summary>
		private static string DbFile => Path.Combine(GetDatabasePath(), DbFileName);

		/// <summary>
		/// Synchronous connection behind Database. It is created on first use and set back to null
		/// by CheckDatabaseAsync when the file is rebuilt, so the next access opens the new file.
		/// </summary>
		private static SQLiteConnection _connection;
		private static SQLiteConnection Database
		{
			get
			{
				if (_connection == null)
				{
					// ReadWrite with Create opens the file or creates it if it is absent,
					// FullMutex puts SQLite in serialized threading mode, and SharedCache lets
					// connections in this process share one cache. The asynchronous connection
					// below is opened with the same flags and settings.
					_connection = new SQLiteConnection(DbFile, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache, storeDateTimeAsTicks: true);
				}
				return _connection;
			}
		}

		/// <summary>
		/// Asynchronous connection behind DatabaseAsync, which almost every query in this class
		/// goes through. CheckDatabaseAsync closes it and sets it to null before it deletes the
		/// database file.
		/// </summary>
		private static SQLiteAsyncConnection _connectionAsync;
		private static SQLiteAsyncConnection DatabaseAsync
		{
			get
			{
				if (_connectionAsync == null)
				{
					_connectionAsync = new SQLiteAsyncConnection(DbFile, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex | SQLiteOpenFlags.SharedCache, storeDateTimeAsTicks: true);
				}
				return _connectionAsync;
			}
		}

		/// <summary>
		/// The folder that holds delivery.db3. Both DbFile and GetDatabaseFileName combine it with
		/// DbFileName, so changing it moves the database for every caller.
		/// </summary>
		private static string GetDatabasePath()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
		}

		private static string GetDatabaseFileName()
		{
			return Path.Combine(GetDatabasePath(), DbFileName);
		}

		/// <summary>
		/// Drops the json table and creates it again empty, so all cached rows are lost. The name
		/// column holds the data kind, key separates rows within a kind (root group Id, product Id,
		/// terminal Id or city Id), and json holds the text payload.
		/// </summary>
		private static async Task CreateDatabaseAsync()
		{
			var queryTable = "DROP TABLE IF EXISTS json;";
			var r = await DatabaseAsync.ExecuteAsync(queryTable);
			// ExecuteAsync returns the number of rows changed. DROP and CREATE change no rows, so
			// any other count is treated as a failure and stops the rebuild.
			if (r != 0)
			{
				throw new Exception("Error creating table");
			}
			var queryUser = "CREATE TABLE json (name TEXT, json TEXT, key TEXT);";
			r = await DatabaseAsync.ExecuteAsync(queryUser);
			if (r != 0)
			{
				throw new Exception("Error creating table");
			}
		}

		/// <summary>
		/// Returns true when the database file already passes the checks. When the file is missing,
		/// the first access creates it and CreateDatabaseAsync adds the table, so the checks then
		/// pass and the result is still true. A false result means every stored row is gone and the
		/// caller must load the data again.
		/// </summary>
		public static async Task<bool> CheckDatabaseAsync()
		{
			// Touching DatabaseAsync inside CreateDatabaseAsync creates the file because of the
			// Create flag, and the drop-and-create gives the new file its table.
			if (!File.Exists(DbFile))
			{
				await CreateDatabaseAsync();
			}
			bool result;
			try
			{
				// Needs both a passing quick_check and an existing json table. Any failure or
				// exception deletes the database file, creates it again empty and returns false.
				result = (await DatabaseAsync.ExecuteScalarAsync<string>("PRAGMA quick_check;"))?.ToLower() == "ok";
				if (result)
				{
					result = !string.IsNullOrEmpty(await DatabaseAsync.ExecuteScalarAsync<string>("SELECT name FROM sqlite_master WHERE name='json';"));
				}
			}
			catch
			{
				result = false;
			}

			if (!result)
			{
				// Both connections are released before the delete so that no handle is left on the
				// old file. The lazy properties then reconnect to the newly created file on their
				// next use.
				_connection?.Close();
				_connection = null;
				if (_connectionAsync != null)
				{
					await _connectionAsync.CloseAsync();
					_connectionAsync = null;
				}
				File.Delete(GetDatabaseFileName());
				await CreateDatabaseAsync();
			}
			return result;
		}

		/// <summary>
		/// Inserts one row and nothing more, so callers delete the old rows of that name first to
		/// keep a single current row. The key defaults to an empty string, and GetJsonAsync with an
		/// empty key matches by name alone, so such rows are found by name.
		/// </summary>
		private static async Task SaveJsonAsync(string name, string json, string key = "")
		{
			try
			{
				var r = await DatabaseAsync.ExecuteAsync("insert into json (name, json, key) values (?, ?, ?);", name, json, key);
				// Any count other than one is reported. The catch below wraps this exception as
				// well, so callers get an "Error inserting data" exception whose inner exception
				// may be another one with the same message.
				if (r != 1)
				{
					throw new Exception($"Error inserting data");
				}
			}
			catch (Exception e)
			{
				throw new Exception("Error inserting data", e);
			}
		}

		/// <summary>
		/// Encrypts with AesCrypt before storing, using a fixed key string that is passed through
		/// UtilShared.ReverseString. GetJsonDecryptAsync uses the same string, so the two must
		/// change together. A json that fails IsNotNull is stored without encryption.
		/// </summary>
		private static async Task SaveJsonEncryptAsync(string name, string json, string key = "")
		{
			if (json.IsNotNull())
			{
				json = AesCrypt.EncryptString(json, UtilShared.ReverseString("=81Xf91Xf91Xf91Xf9lUFRETPhURDFETQ9VWFt0XTVUQ"));
			}
			await SaveJsonAsync(name, json, key);
		}

		/// <summary>
		/// Inserts many rows in one explicit transaction, so either all rows are written or none
		/// are. nameList and valueList must be non-null and the same length, and keyList must be
		/// null or that length as well; otherwise the method throws before touching the table.
		/// </summary>
		private static async Task SaveJsonAsync(List<string> nameList, List<string> valueList, List<string> keyList)
		{
			if (nameList == null || valueList == null || nameList.Count != valueList.Count ||
				(keyList != null && nameList.Count != keyList.Count))
			{
				throw new Exception("error insert");
			}

			try
			{
				// Начинаем явную транзакцию
				await DatabaseAsync.ExecuteAsync("BEGIN TRANSACTION;");

				for (var i = 0; i < nameList.Count; i++)
				{
					// Entries without a key are inserted with only name and json, which leaves key
					// as NULL. Name-only lookups still find those rows.
					if (keyList != null && !string.IsNullOrEmpty(keyList[i]))
					{
						await DatabaseAsync.ExecuteAsync("INSERT INTO json (name, json, key) VALUES (?, ?, ?);",
							nameList[i], valueList[i], keyList[i]);
					}
					else
					{
						await DatabaseAsync.ExecuteAsync("INSERT INTO json (name, json) VALUES (?, ?);",
							nameList[i], valueList[i]);
					}
				}

				// Фиксируем транзакцию после всех вставок
				await DatabaseAsync.ExecuteAsync("COMMIT;");
			}
			catch (Exception ex)
			{
				// В случае ошибки откатываем транзакцию
				await DatabaseAsync.ExecuteAsync("ROLLBACK;");
				throw new Exception("Error during batch insert with transaction.", ex);
			}
		}

		/// <summary>
		/// With an empty key every row of that name is deleted, whatever its key. For example,
		/// DeleteJsonAsync("stopList", "") removes the rows of all terminals. Deleting zero rows is
		/// not an error; the count is only written to the console.
		/// </summary>
		private static async Task DeleteJsonAsync(string name, string key = "")
		{
			try
			{
				var query = !string.IsNullOrEmpty(key) ? $"DELETE FROM json WHERE name = ? AND key = ?;" : $"DELETE FROM json WHERE name = ?;";
				var r = !string.IsNullOrEmpty(key) ? await DatabaseAsync.ExecuteAsync(query, name, key) : await DatabaseAsync.ExecuteAsync(query, name);
				Console.WriteLine(r);
			}
			catch (Exception e)
			{
				throw new Exception("Error deleting data", e);
			}
		}

		/// <summary>
		/// Batch delete in one transaction. With no keyList, each name is cleared across all keys;
		/// SaveProductAsync uses this to wipe every product and modifier row at once. A keyList
		/// must match nameList in length.
		/// </summary>
		private static async Task DeleteJsonAsync(List<string> nameList, List<string> keyList = null)
		{
			if (nameList == null || (keyList != null && nameList.Count != keyList.Count))
			{
				throw new Exception("Error deleting data: Lists are null or of unequal lengths.");
			}

			try
			{
				// Начинаем явную транзакцию
				await DatabaseAsync.ExecuteAsync("BEGIN TRANSACTION;");

				for (var i = 0; i < nameList.Count; i++)
				{
					if (keyList != null && !string.IsNullOrEmpty(keyList[i]))
					{
						await DatabaseAsync.ExecuteAsync("DELETE FROM json WHERE name = ? AND key = ?;",
							nameList[i], keyList[i]);
					}
					else
					{
						await DatabaseAsync.ExecuteAsync("DELETE FROM json WHERE name = ?;", nameList[i]);
					}
				}

				// Фиксируем транзакцию после всех удалений
				await DatabaseAsync.ExecuteAsync("COMMIT;");
			}
			catch (Exception ex)
			{
				// В случае ошибки откатываем транзакцию
				await DatabaseAsync.ExecuteAsync("ROLLBACK;");
				throw new Exception("Error deleting data during transaction", ex);
			}
		}

		/// <summary>
		/// Returns the json of the first matching row, or an empty string when no row matches, so
		/// callers test with IsNullOrEmpty and never get null. An empty key matches by name only,
		/// so any row of that name can be returned.
		/// </summary>
		private static async Task<string> GetJsonAsync(string name, string key = "")
		{
			try
			{
				var query = !string.IsNullOrEmpty(key) ? $"SELECT json FROM json WHERE name = ? AND key = ?" : $"SELECT json FROM json WHERE name = ?";
				var r = !string.IsNullOrEmpty(key) ? await DatabaseAsync.ExecuteScalarAsync<string>(query, name, key) : await DatabaseAsync.ExecuteScalarAsync<string>(query, name);
				return r ?? string.Empty;
			}
			catch (Exception e)
			{
				throw new Exception("Error retrieving JSON data", e);
			}
		}

		/// <summary>
		/// Same lookup as GetJsonAsync, but run on the synchronous connection so that
		/// GetTerminalList can be called without awaiting.
		/// </summary>
		private static string GetJson(string name, string key = "")
		{
			try
			{
				var query = !string.IsNullOrEmpty(key) ? $"SELECT json FROM json WHERE name = ? AND key = ?" : $"SELECT json FROM json WHERE name = ?";
				var r = !string.IsNullOrEmpty(key) ? Database.ExecuteScalar<string>(query, name, key) : Database.ExecuteScalar<string>(query, name);
				return r ?? string.Empty;
			}
			catch (Exception e)
			{
				throw new Exception("Error retrieving JSON data", e);
			}
		}

		/// <summary>
		/// An empty read is returned as an empty string without decrypting. Otherwise the text is
		/// decrypted with the same reversed key string that SaveJsonEncryptAsync uses.
		/// </summary>
		private static async Task<string> GetJsonDecryptAsync(string name = "", string key = "")
		{
			string r = (await GetJsonAsync(name, key));
			return r.IsNotNull() ? AesCrypt.DecryptString(r, UtilShared.ReverseString("=81Xf91Xf91Xf91Xf9lUFRETPhURDFETQ9VWFt0XTVUQ")) : string.Empty;
		}
		#endregion

		#region Organization
		/// <summary>
		/// The old row is removed first. A null organization leaves nothing stored and still
		/// returns true, while a failed insert is reported with the serialized json and returns
		/// false.
		/// </summary>
		public static async Task<bool> SaveOrganizationAsync(OrganizationInfo org)
		{
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync("organization", "");
				if (org != null)
				{
					json = JsonConvert.SerializeObject(org);
					await SaveJsonAsync("organization", json);
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения данных организации", nameof(SaveOrganizationAsync), json, e.Message);
				return false;
			}
			return true;
		}

		[Obsolete("Метод устарел, данные организации хранятся в SharedPrefs")]
		public static async Task<OrganizationInfo> GetOrganizationAsync()
		{
			// A missing row, a null result or a JsonSerializationException all fall back to
			// GetOrganizationDefault. Exceptions of any other type reach the caller.
			var json = await GetJsonAsync("organization", "");
			if (string.IsNullOrEmpty(json))
			{
				return GetOrganizationDefault();
			}
			OrganizationInfo info;
			try
			{
				info = JsonConvert.DeserializeObject<OrganizationInfo>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error <OrganizationInfo>", "GetOrganization", json, e.Message);
				return GetOrganizationDefault();
			}
			return info ?? GetOrganizationDefault();
		}
		
		private static OrganizationInfo GetOrganizationDefault()
		{
			// Builds the fallback organization from the JSON text that UtilShared.GetJsonDefault
			// returns for organizationInfoDefault.json.
			return JsonConvert.DeserializeObject<OrganizationInfo>(UtilShared.GetJsonDefault("organizationInfoDefault.json"));
		}

		#endregion

		#region Department
		/// <summary>
		/// A null list returns false and leaves the stored departments as they are. An empty list
		/// clears the row and returns true, after which GetDepartmentListAsync returns an empty
		/// list.
		/// </summary>
		public static async Task<bool> SaveDepartmentListAsync(List<Group> departmentList)
		{
			if (departmentList == null)
			{
				return false;
			}
			try
			{
				await DeleteJsonAsync("department", "");
				if (departmentList.Count > 0)
				{
					await SaveJsonAsync("department", JsonConvert.SerializeObject(departmentList));
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения заведений групп", nameof(SaveDepartmentListAsync), e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Without a region, the stored list is returned in stored order. With a region,
		/// departments whose RegionList is null or empty match any region; the others must contain
		/// the region, compared ignoring case. Only the filtered result is sorted by Order. For
		/// example, region "north" keeps a department listing "North" and drops one listing only
		/// "South".
		/// </summary>
		public static async Task<List<Group>> GetDepartmentListAsync(string region = null)
		{
			var json = await GetJsonAsync("department", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<Group>();
			}
			List<Group> list;
			try
			{
				list = JsonConvert.DeserializeObject<List<Group>>(json);
			}
			catch
			{
				return new List<Group>();
			}
			if (list == null)
			{
				return new List<Group>();
			}
			if (region.IsNull())
			{
				return list;
			}
			return list.Where(d => d.RegionList == null ||
								d.RegionList.Count == 0 ||
								d.RegionList != null && d.RegionList.Any(x => x.Equals(region, StringComparison.InvariantCultureIgnoreCase))).OrderBy(d => d.Order).ToList();
		}

		#endregion

		#region Group
		/// <summary>
		/// Sets AppSettings.IsMenuWithAction to whether any group has IsActionList before saving
		/// the row. A null list makes FindIndex throw after the old row is deleted, so the call
		/// returns false with no groups stored. SaveProductAsync reads this row, so groups must be
		/// saved before products.
		/// </summary>
		public static async Task<bool> SaveGroupListAsync(List<Group> groupList)
		{
			try
			{
				await DeleteJsonAsync("group", "");
				AppSettings.IsMenuWithAction = groupList.FindIndex(x => x.IsActionList) >= 0;
				await SaveJsonAsync("group", JsonConvert.SerializeObject(groupList));
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка групп", nameof(SaveGroupListAsync), e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Any exception during deserialization gives an empty list. Stored JSON text that is the
		/// literal null deserializes to a null list, which is returned as is.
		/// </summary>
		public static async Task<List<Group>> GetGroupListAsync()
		{
			var json = await GetJsonAsync("group", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<Group>();
			}
			try
			{
				return JsonConvert.DeserializeObject<List<Group>>(json);
			}
			catch
			{
				return new List<Group>();
			}
		}
		
		/// <summary>
		/// Keeps the groups whose ParentGroup is the department, then applies three filters.
		/// Region: no region given, or the group lists no regions, or a case-insensitive match.
		/// Public menu: applied only when isOnlyPublicMenu is set. Order type: OrderTypeEnum.None
		/// or a null OrderTypeList matches any type.
		/// </summary>
		public static async Task<List<Group>> GetGroupListByDepartmentAsync(string region, Guid departmentId, OrderTypeEnum orderType, bool isOnlyPublicMenu = false)
		{
			var groupList = await GetGroupListAsync();
			if (groupList == null || groupList.Count == 0)
			{
				return new List<Group>();
			}
			region = region?.ToLower();
			groupList = groupList.Where(g => g.ParentGroup == departmentId && (region.IsNull() || g.RegionList == null || g.RegionList.Count == 0 || g.RegionList.Exists(x => x.Equals(region, StringComparison.InvariantCultureIgnoreCase))) &&
													(!isOnlyPublicMenu || g.IsPublicMenu) &&
													(orderType == OrderTypeEnum.None || g.OrderTypeList == null || g.OrderTypeList.Any(x => x == orderType))).ToList();
			return groupList;
		}
		#endregion
		
		#region Product

		#region Insert

		/// <summary>
		/// Deletes every product and modifier row first, then returns false without writing
		/// anything when there are no stored groups or no products, so a failed precondition leaves
		/// the product tables empty. Each product is enriched in place (root group key, inherited
		/// time settings, modifier list, default-modifier text, weight label), and the results are
		/// written in one batch transaction.
		/// </summary>
		public static async Task<bool> SaveProductAsync(List<Product> productList)
		{
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync(new List<string>(4) { "product", "modifierList", "groupModifierList", "modifierExList"});

				var groupList = await GetGroupListAsync();
				if (groupList == null || groupList.Count == 0 || productList == null || productList.Count == 0)
				{
					return false;
				}

				var isGroupModifierSortAz = AppConfig.External.GroupModifierSortAz;
				var isModifierSortAz = AppConfig.External.ModifierSortAz;
				var tempList = new List<Product>();
				var tempKeyList = new List<Guid>();
				foreach (var product in productList)
				{
					// Only the first occurrence of an Id within the same ParentGroup is kept. The
					// same Id under a different ParentGroup is processed again as its own entry.
					if (tempList.FindIndex(x => x.Id == product.Id && x.ParentGroup == product.ParentGroup) >= 0)
					{
						continue;
					}
					// присвоим ключ и ParentGroupName
					Group parentGroup = null;
					if (product.ParentGroup != null)
					{
						var group = groupList.Find(x => x.Id == product.ParentGroup.Value);
						if (group != null)
						{
							if (parentGroup == null)
							{
								parentGroup = group;
							}
							var name = group.Name;
							var order = group.Order;
							// Walks up the ParentGroup links until it reaches a root group or a
							// group that is its own parent. If a link points to a group that is
							// not in the list, or a group has no parent, Find returns null and the
							// product keeps the Key it arrived with.
							while (group != null && !group.IsRootGroup && (group.ParentGroup == null || group.ParentGroup != group.Id))
							{
								group = groupList.Find(x => x.Id == group.ParentGroup);
							}
							if (group != null)
							{
								product.Key = group.Id;
								product.KeyName = group.Name;
								// For a product in subgroup B under root A, Key becomes A's Id,
								// and B's name and order become ParentGroupName and
								// ParentGroupOrder, which act as section headers. A product placed
								// directly in the root group gets no section name.
								if (product.ParentGroup != group.Id)
								{
									product.ParentGroupName = name;
									product.ParentGroupOrder = order;
								}
							}
						}
					}
					
					// добавим filterKey для группы найденных в продуктах
					if (tempKeyList.FindIndex(x => x == product.Key) < 0)
					{
						// Collects the distinct Keys in first-seen order. Each key becomes exactly
						// one "product" row in the write-out below.
						tempKeyList.Add(product.Key);
					}

					if (parentGroup != null)
					{
						// наследование параметров интервалов доставки (общего и для минимальной суммы)
						if (parentGroup.OrderTimeAvailable != null) // для исключения перезаписи общим, если он установлен
						{
							// Values inherited from the parent group only fill gaps. A product
							// that already has its own delivery interval or reject message keeps
							// it.
							if (product.OrderTimeAvailable == null)
							{
								product.OrderTimeAvailable = parentGroup.OrderTimeAvailable;
							}
						}

						// наследование сообщения отказа при попадании товара в неактивный интервал
						if (parentGroup.OrderTimeRejectMessage.IsNotNull() && product.OrderTimeRejectMessage.IsNull())
						{
							product.OrderTimeRejectMessage = parentGroup.OrderTimeRejectMessage;
						}
					}

					#region Обработка модификаторов

					// Flat list of the options shown for this product: the modifier-group options
					// come first, then the standalone modifiers. Each element carries its group
					// caption and flags.
					var modifierExList = new List<ModifierEx>();

					// модификаторы групп (учет обязательности и minmax)
					if (product.GroupModifiers is { Count: > 0 })
					{
						// With GroupModifierSortAz, the modifier groups are ordered by group name
						// through a Join, which also drops entries whose group is not in
						// groupList. Otherwise they keep their input order.
						foreach (var groupMod in  isGroupModifierSortAz
										? product.GroupModifiers.Join(groupList, m => m.ModifierId, g => g.Id, (m, g) => new { pgm = m, g })
										.OrderBy(ai => ai.g.Name).Select(ai => ai.pgm).ToList()
										: product.GroupModifiers)
						{
							var group = groupList.Find(g => g.Id == groupMod.ModifierId);
							if (group == null)
							{
								continue;
							}
							// The options of a modifier group are the products, taken from the
							// whole list being saved, whose GroupId equals that group's Id.
							var productModList = productList.FindAll(x => x.GroupId == group.Id);
							if (productModList == null || productModList.Count <= 0)
							{
								continue;
							}
							if (isModifierSortAz)
							{
								productModList.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
							}
							var cntGroupInit = modifierExList.Count;
							var isFirstInGroup = false;

							var selectedCount = 0m;
							// With ModifierSortAz, the Ids come from the name-sorted products,
							// kept only if they are child modifiers of the group; Intersect keeps
							// that order and removes duplicates. Otherwise the Ids follow the
							// ChildModifiers order.
							var sortGroupModifierIdList = (isModifierSortAz
								? productModList.Select(x => x.Id).Intersect(groupMod.ChildModifiers.Select(x => x.ModifierId))
								: groupMod.ChildModifiers.Select(x => x.ModifierId)).ToList();
							if (sortGroupModifierIdList is { Count: > 0 })
							{
								for (var m = 0; m < sortGroupModifierIdList.Count; m++)
								{
									var productMod = productModList.Find(x => x.Id == sortGroupModifierIdList[m]);
									// Skips an option that is already in the list with the same Id
									// and GroupId, for example when a modifier group appears twice
									// in GroupModifiers.
									if (productMod is null || modifierExList.Any(x => x.Modifier!.Id == productMod.Id && x.Modifier.GroupId == productMod.GroupId))
									{
										continue;
									}

									var el = new ModifierEx();
									if (!isFirstInGroup)
									{
										el.IsFirstInGroup = true;
									}
									el.GroupName = group.Name;
									el.GroupId = group.Id;
									el.Name = productMod.Name;
									el.Modifier = productMod;
									// A group MaxAmount of 0 means no limit and is stored as 99.
									// The same rule applies to option MaxAmount below.
									el.MaxAmountInGroup = groupMod.MaxAmount == 0 ? 99 : groupMod.MaxAmount;
									// только 1 вариант в группе и выбор обязательный
									if (groupMod.MaxAmount == 1 && groupMod.Required)
									{
										// A required single-choice group is shown as radio
										// buttons, or as a switcher when the option product says
										// so. An option is preselected when its child entry has
										// DefaultAmount or MinAmount above zero.
										// WithModifierSwitcher becomes true if any such option is
										// a switcher.
										el.Type = productMod.IsModifierSwitcher ? ModifierType.Switcher : ModifierType.Radio;

										if (groupMod.ChildModifiers is { Count: > 0 } && groupMod.ChildModifiers.FindIndex(x => x.ModifierId == productMod.Id && (x.DefaultAmount is > 0 || x.MinAmount > 0)) >= 0)
										{
											el.IsChecked = true;
											el.Required = true;
											el.FreeQuantity = groupMod.FreeQuantity;
											el.Count = 1;
											selectedCount += 1;
										}
										product.WithModifierSwitcher |= productMod.IsModifierSwitcher;
									}
									else if (groupMod.MaxAmount == 1 && !groupMod.Required)
									{
										// An optional single-choice group is shown as checkboxes,
										// limited to one. Here only DefaultAmount, not MinAmount,
										// preselects an option.
										el.Type = ModifierType.Check;
										el.MaxAmount = 1;

										if (groupMod.ChildModifiers is { Count: > 0 } && groupMod.ChildModifiers.FindIndex(x => x.ModifierId == productMod.Id && x.DefaultAmount > 0) >= 0)
										{
											el.IsChecked = true;
											el.FreeQuantity = groupMod.FreeQuantity;
											el.Count = 1;
											selectedCount += 1;
										}
									}
									else
									{
										// Every other MaxAmount, including 0 and values above 1,
										// gives count steppers with a per-option minimum and
										// maximum.
										el.Type = ModifierType.Count;
										if (groupMod.ChildModifiers is { Count: > 0 })
										{
											foreach (var d in groupMod.ChildModifiers)
											{
												if (d.ModifierId != productMod.Id)
												{
													continue;
												}
												// For count-type options the start count is the
												// larger of default and minimum. For example,
												// default 1 and min 2 give Count 2, which is added
												// to selectedCount.
												if (d.DefaultAmount is > 0)
												{
													el.IsChecked = true;
													el.Count = Convert.ToDecimal(d.DefaultAmount);
												}
												if (d.MinAmount > 0)
												{
													el.MinAmount= d.MinAmount;
													el.IsChecked = true;
													if (d.MinAmount > el.Count)
													{
														el.Count = Convert.ToDecimal(d.MinAmount);
													}
												}
												el.MaxAmount = d.MaxAmount == 0 ? 99 : d.MaxAmount;
												// Adds this option's starting count to the group
												// total, which is later compared with the group
												// MinAmount.
												selectedCount += el.Count;
											}
										}
										el.MinAmountInGroup = groupMod.MinAmount;
										el.FreeQuantity = groupMod.FreeQuantity;
									}
									el.IsGroup = true;
									modifierExList.Add(el);
									if (!isFirstInGroup)
									{
										isFirstInGroup = true;
									}
								}
							}
							// If a required single-choice group ends up with fewer selected than
							// its MinAmount, the first option added for this group is selected.
							// For example, MinAmount 1 with no defaults gives selectedCount 0, so the
							// first radio becomes checked with Count 1.
							if (groupMod.MaxAmount == 1 && groupMod.Required && selectedCount < groupMod.MinAmount) // для группы обязательной к выбору с типом radio если нет выбранных - то выберем первую по умолчанию
							{
								// cntGroupInit is the list length before this group's options were
								// added, so that index holds the group's first option. The length
								// check covers a group where no option was found.
								if (modifierExList.Count > cntGroupInit)
								{
									modifierExList[cntGroupInit].IsChecked = true;
									modifierExList[cntGroupInit].Required = true;
									modifierExList[cntGroupInit].Count = 1;
								}
							}
						}
					}
					// другие модификаторы
					var freeModifierAdded = false;
					if (product.Modifiers is { Count: > 0 })
					{
						// Standalone modifiers are looked up by Id across the whole product list
						// being saved.
						var productModifierList = productList;
						if (productModifierList is { Count: > 0 })
						{
							foreach (var modifier in product.Modifiers)
							{
								if (modifier is null)
								{
									continue;
								}
								var productModifier = productModifierList.Find(x => x.Id == modifier.ModifierId);
								// Skips modifiers that are missing, and standalone modifiers
								// already added, recognized by a Modifier whose GroupId is null.
								if (productModifier is null || modifierExList.FindIndex(x => x.Modifier.Id == productModifier.Id && x.Modifier.GroupId == null) >= 0)
								{
									continue;
								}
								var el = new ModifierEx();
								if (!freeModifierAdded)
								{
									el.IsFirstInGroup = true;
								}
								el.GroupName = "Закажи к блюду";
								el.MaxAmountInGroup = 99;
								el.Name = productModifier.Name;
								el.Modifier = productModifier;
								if (modifier.MaxAmount == 1)
								{
									el.Type = ModifierType.Check;
									el.Required = modifier.Required;
									el.MaxAmount = 1;
									el.FreeQuantity = modifier.FreeQuantity;
									// Checkbox modifiers start with Count 1 when either the
									// default or the minimum is above zero, otherwise with Count
									// 0.
									el.Count = (Convert.ToDecimal(modifier.DefaultAmount) > 0 || Convert.ToDecimal(modifier.MinAmount) > 0) ? 1 : 0;
								}
								else
								{
									el.Type = ModifierType.Count;
									// Count modifiers start at the larger of default and minimum;
									// for example, default 0 and minimum 2 give Count 2. IsChecked
									// then follows from Count being above zero.
									el.Count = Convert.ToDecimal(modifier.DefaultAmount) < Convert.ToDecimal(modifier.MinAmount) ? Convert.ToDecimal(modifier.MinAmount)
										: Convert.ToDecimal(modifier.DefaultAmount);
									el.MinAmount = modifier.MinAmount;
									el.MaxAmount = modifier.MaxAmount == 0 ? 99 : modifier.MaxAmount;
									el.FreeQuantity = modifier.FreeQuantity;
								}
								el.IsChecked = el.Count > 0;

								modifierExList.Add(el);
								if (!freeModifierAdded)
								{
									freeModifierAdded = true;
								}
							}
						}
					}
					
					if (modifierExList.Count > 0)
					{
						// Builds DefaultModifierStr from the checked options, grouped by caption.
						// For example, checked Cheese with Count 2 and Ketchup with Count 1, both
						// in group Extras, give "EXTRAS: Cheese (2шт), Ketchup"; a new caption
						// starts on a new line.
						product.ModifierExList = modifierExList;

						var modifierDefaultPriceList = (List<Product.ModifierPrice>)null;
						var isPriceModifier = false;
						product.DefaultModifierStr = string.Empty;
						var groupName = "string.Empty";
						foreach (var el in modifierExList)
						{
							if (el.IsChecked)
							{
								var tgroupName = !string.IsNullOrEmpty(el.GroupName) ? el.GroupName : "Закажи к блюду";
								if (groupName != tgroupName)
								{
									if (product.DefaultModifierStr != string.Empty)
									{
										product.DefaultModifierStr += "\r\n";
									}
									product.DefaultModifierStr += $"{tgroupName?.ToUpper()}: ";
								}
								else if (product.DefaultModifierStr != string.Empty)
								{
									product.DefaultModifierStr += ", ";
								}
								product.DefaultModifierStr += el.Name;
								if (el.Count > 1)
								{
									product.DefaultModifierStr += $" ({el.Count:0}шт)";
								}
								groupName = tgroupName;
								// Only checked options that have a positive price, or prices in
								// DifferentPricesOn summing above zero, go into
								// ModifierDefaultPriceList. The list stays null and
								// IsPriceModifier stays false when no checked option has a price.
								if (el.Modifier.Price <= 0)
								{
									if (el.Modifier.DifferentPricesOn == null || el.Modifier.DifferentPricesOn.Sum(x => x.Price) <= 0)
									{
										continue;
									}
								}
								modifierDefaultPriceList ??= new List<Product.ModifierPrice>();
								modifierDefaultPriceList.Add(new Product.ModifierPrice { Price = el.Modifier.Price, Count = el.Count, FreeQuantity = el.FreeQuantity, DifferentPricesOn = el.Modifier.DifferentPricesOn });
								isPriceModifier = true;
							}
						}
						product.IsPriceModifier = isPriceModifier;
						product.ModifierDefaultPriceList = modifierDefaultPriceList;
					}
					#endregion

					#region Weight
					// GetWeight converts to grams and milliliters, and WeightScale multiplies both
					// the product and its modifiers. For example, a 0.3 kg product with a checked
					// 0.05 kg modifier at Count 2 and scale 1 gives 300 + 100 = 400, shown as "Вес
					// 400 г".
					var (weight, volume) = GetWeight(product);
					if (product.WeightScale != 1)
					{
						weight *= product.WeightScale;
						volume *= product.WeightScale;
					}
					// вес с модификаторами
					if (product.ModifierExList is { Count: > 0 })
					{
						foreach (var mod in product.ModifierExList)
						{
							if (!mod.IsChecked)
							{
								continue;
							}
							var (modWeight, modVolume) = GetWeight(mod.Modifier);
							modWeight *= mod.Count;
							modVolume *= mod.Count;
							if (product.WeightScale != 1)
							{
								modWeight *= product.WeightScale;
								modVolume *= product.WeightScale;
							}
							weight += modWeight;
							volume += modVolume;
						}
					}
					if (weight + volume > 0)
					{
						var w = "";
						var v = "";
						if (weight > 0)
						{
							if (weight >= 1000)
							{
								// From 1000 up, the value is divided by 1000, rounded to three
								// decimals and written with trailing zeros and any dangling
								// separator removed, with a comma turned into a dot. For example,
								// 1250 becomes "1.25" and 1000 becomes "1".
								w = $"Вес {Math.Round(weight / 1000, 3).ToString("0.000").TrimEnd('0').TrimEnd('0').TrimEnd('0')
										.TrimEnd(',').TrimEnd('.').Replace(',', '.')} кг";
							}
							else
							{
								w = $"Вес {Math.Round(weight).ToString("0")} г";
							}
						}
						if (volume > 0)
						{
							if (volume >= 1000)
							{
								v = $"Объем {Math.Round(volume / 1000, 3).ToString("0.000").TrimEnd('0').TrimEnd('0').TrimEnd('0')
									.TrimEnd(',').TrimEnd('.').Replace(',', '.')} л";
							}
							else
							{
								v = $"Объем {Math.Round(volume).ToString("0")} мл";
							}
						}
						// The " / " separator appears only when both a weight and a volume label
						// exist.
						product.WeightWithModifier = $"{w}{(w.IsNotNull() && v.IsNotNull() ? " / " : "")}{v}";
					}
					else
					{
						product.WeightWithModifier = string.Empty;
					}
					#endregion

					tempList.Add(product);
				}

				if (tempList.Count > 0)
				{
					var t1 = DateTime.Now;
					Console.WriteLine($"\r\n----- save product start {t1:hh:mm:ss fff}");

					// Sorts by root key, then subgroup order, then subgroup name, then product
					// order, so each subgroup's products sit together.
					// GetProductExListByGroupAsync relies on this order to set its section
					// headers.
					tempList = tempList.OrderBy(p => p.Key).ThenBy(p => p.ParentGroupOrder).ThenBy(p => p.ParentGroupName).ThenBy(p => p.Order).ToList();

					var querys = new List<string>();
					var values = new List<string>();
					var keys = new List<string>();

					// For each root key, the modifier lists of every product are written to their
					// own rows, keyed by product Id, under modifierList, groupModifierList and
					// modifierExList. The lists are then cleared on the caller's Product objects,
					// so the "product" row for that key holds the products without them.
					foreach (var key in tempKeyList)
					{
						var prodList = tempList.FindAll(p => p.Key == key);
						for (var i = 0; i < prodList.Count; i++)
						{
							if (prodList[i].Modifiers is { Count: > 0 })
							{
								json = JsonConvert.SerializeObject(prodList[i].Modifiers);
								querys.Add("modifierList");
								values.Add(json);
								keys.Add(prodList[i].Id.ToString());
								
								prodList[i].Modifiers.Clear();
							}
							if (prodList[i].GroupModifiers is { Count: > 0 })
							{
								json = JsonConvert.SerializeObject(prodList[i].GroupModifiers);
								querys.Add("groupModifierList");
								values.Add(json);
								keys.Add(prodList[i].Id.ToString());

								prodList[i].GroupModifiers.Clear();
							}
							if (prodList[i].ModifierExList is { Count: > 0 })
							{
								json = JsonConvert.SerializeObject(prodList[i].ModifierExList);
								querys.Add("modifierExList");
								values.Add(json);
								keys.Add(prodList[i].Id.ToString());

								prodList[i].ModifierExList.Clear();
							}
						}

						json = JsonConvert.SerializeObject(prodList);
						querys.Add("product");
						values.Add(json);
						keys.Add(key.ToString());
					}
					// All collected rows go through the transactional batch insert, so a failure
					// leaves no partial product data behind the earlier delete.
					await SaveJsonAsync(querys, values, keys);

					var day = DateTime.Now;
					Console.WriteLine($"\r\n----- save product finis {day:hh:mm:ss fff} ({Math.Round((day - t1).TotalMilliseconds / 1000, 4)})");
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка продуктов", nameof(SaveProductAsync), json, e.Message);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Returns the weight in grams and the volume in milliliters. A weight of 0 gives zeros,
		/// and a missing MeasureType is treated as kilograms. Liter and Kilogram are multiplied by
		/// 1000, Milliliter is taken as is, and any other type is taken as grams. For example, 0.5
		/// liter gives (0, 500).
		/// </summary>
		private static (decimal weight, decimal volume) GetWeight(Product item)
		{
			if (item.Weight == 0)
			{
				return (0m, 0m);
			}
			if (item.MeasureType == null)
			{
				return (item.Weight * 1000, 0m);
			}
			switch (item.MeasureType)
			{
				case MeasureTypeEnum.Liter:
					return (0m, item.Weight * 1000);
				case MeasureTypeEnum.Milliliter:
					return (0m, item.Weight);
				case MeasureTypeEnum.Kilogram:
					return (item.Weight * 1000, 0m);
				default:
					return (item.Weight, 0m);
			}
		}

		#endregion Insert

		#region GetModifier
		/// <summary>
		/// Reads the per-product row that SaveProductAsync wrote. Because the product rows store
		/// products with cleared modifier lists, this row is where the built options come from.
		/// </summary>
		public static async Task<List<ModifierEx>> GetModifierExListAsync(Guid productId)
		{
			var json = await GetJsonAsync("modifierExList", productId.ToString());
			if (!string.IsNullOrEmpty(json))
			{
				try
				{
					return JsonConvert.DeserializeObject<List<ModifierEx>>(json);
				}
				catch (Exception e)
				{
					ApiDeliveryWorker.SendError("deserialization error List<ModifierEx>", nameof(GetModifierExListAsync), json, e.Message);
					return new List<ModifierEx>();
				}
			}
			return new List<ModifierEx>();
		}

		#endregion

		#region GetProduct
		/// <summary>
		/// Keeps the products that match the order type and are included in the menu. A product
		/// starts a section (IsFirstInGroup) when it has a ParentGroupName and either is the first
		/// item or its ParentGroup differs from the previous item's; j counts those starts.
		/// </summary>
		public static async Task<List<ProductEx>> GetProductExListByGroupAsync(Guid groupId, OrderTypeEnum orderType)
		{
			var productExList = new List<ProductEx>();
			var productList = (await GetProductListByGroupAsync(groupId))?.Where(p => (orderType == OrderTypeEnum.None || p.OrderTypeList == null || p.OrderTypeList.Any(x => x == orderType))).ToList();
			if (productList is { Count: > 0 })
			{
				Guid? tempId = null;
				var j = 0;

				for (var i = 0; i < productList.Count; i++)
				{
					if (!productList[i].IsIncludedInMenu)
					{
						continue;
					}
					var prod = productList[i];
					var prodEx = new ProductEx(prod);
					if (!string.IsNullOrEmpty(prod.ParentGroupName))
					{
						if (productExList.Count == 0 || tempId != prod.ParentGroup)
						{
							prodEx.IsFirstInGroup = true;
							j++;
						}
						else
						{
							prodEx.IsFirstInGroup = false;
						}
					}
					else
					{
						prodEx.IsFirstInGroup = false;
					}
					productExList.Add(prodEx);
					tempId = prod.ParentGroup;
				}

				// если все товары для первого раздела - то пометку его отменим
				if (productExList.Count > 0)
				{
					// With exactly one section start, the header on the first item is removed. For
					// example, subgroups X, X, Y give j = 2 and both headers stay, while X, X, X
					// give j = 1 and no header is shown.
					productExList[0].IsFirstInGroup &= j != 1;
				}
			}
			return productExList;
		}
		
		/// <summary>
		/// groupId is the root group key under which SaveProductAsync stored the row. Products with
		/// a non-null PromoCodeList are left out, and a row that cannot be read is reported and
		/// gives an empty list.
		/// </summary>
		public static async Task<List<Product>> GetProductListByGroupAsync(Guid groupId)
		{
			var json = await GetJsonAsync("product", groupId.ToString());
			if (!string.IsNullOrEmpty(json))
			{
				List<Product> list;
				try
				{
					list = JsonConvert.DeserializeObject<List<Product>>(json);
				}
				catch (Exception e)
				{
					ApiDeliveryWorker.SendError("deserialization error List<Product>", "GetProductListByGroup", json, e.Message);
					list = null;
				}
				return list == null || list.Count == 0 ? new List<Product>() : list.Where(x => x.PromoCodeList == null).ToList();
			}
			return new List<Product>();
		}

		/// <summary>
		/// Reads the product row of each matching department group and prefixes the group name to
		/// ParentGroupName. For example, group Pizza with subgroup Hot gives "Pizza - Hot", and
		/// with no subgroup just "Pizza". IsIncludedInMenu is not checked here.
		/// </summary>
		public static async Task<List<ProductEx>> GetProductExListByDepartmentAsync(string region, Guid departmentId, OrderTypeEnum orderType, bool isOnlyPublicMenu = false)
		{
			var groupList = await GetGroupListByDepartmentAsync(region, departmentId, orderType, isOnlyPublicMenu);
			if (groupList == null || groupList.Count == 0)
			{
				return new List<ProductEx>();
			}

			var productList = new List<Product>();
			foreach (var group in groupList)
			{
				var productCollect = (await GetProductListByGroupAsync(group.Id))?.Where(p => (orderType == OrderTypeEnum.None || p.OrderTypeList == null || p.OrderTypeList.Any(x => x == orderType))).ToList();
				if (productCollect == null)
				{
					continue;
				}
				foreach (var item in productCollect)
				{
					item.ParentGroupName = group.Name + (!string.IsNullOrEmpty(item.ParentGroupName) ? " - " + item.ParentGroupName : string.Empty);
					productList.Add(item);
				}
			}
			return (productList != null && productList.Count > 0) ? productList.Select(x => new ProductEx(x)).ToList() : new List<ProductEx>();
		}

		public static async Task<List<Product>> GetProductListByDepartmentAsync(string region, Guid departmentId, OrderTypeEnum orderType = OrderTypeEnum.None, bool isOnlyPublicMenu = false)
		{
			// With no region, no department and no order type, every stored group is used. An
			// extra root group with an empty Id is put first, so the product row stored under that
			// Id is read as well, and the IsIncludedInMenu filter is not applied.
			var isServiceInclude = region == null && departmentId == Guid.Empty && orderType == OrderTypeEnum.None;
			List<Group> groupList;
			if (isServiceInclude)
			{
				groupList = await GetGroupListAsync();
				groupList.Insert(0, new Group { Id = Guid.Empty, IsRootGroup = true });
			}
			else
			{
				groupList = await GetGroupListByDepartmentAsync(region, departmentId, orderType, isOnlyPublicMenu);
			}
			if (groupList == null || groupList.Count == 0)
			{
				return new List<Product>();
			}

			var productList = new List<Product>();
			foreach (var group in groupList)
			{
				var productCollect = (await GetProductListByGroupAsync(group.Id))?.Where(p => (orderType == OrderTypeEnum.None || p.OrderTypeList == null || p.OrderTypeList.Any(x => x == orderType))).ToList();
				if (productCollect != null)
				{
					productList.AddRange(productCollect);
				}
			}
			return productList.Count > 0 ? isServiceInclude ? productList : productList.Where(x => x.IsIncludedInMenu).ToList() : new List<Product>();
		}

		public static async Task<Product> GetProductAsync(Guid productId)
		{
			return await GetProductPrivateAsync(productId);
		}

		/// <summary>
		/// Looks only in the row of the given root group and returns null when the row, the parse
		/// or the product is missing. Only JsonSerializationException is caught here.
		/// </summary>
		public static async Task<ProductEx> GetProductExAsync(Guid groupId, Guid productId)
		{
			var json = await GetJsonAsync("product", groupId.ToString());
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			List<Product> productList;
			try
			{
				productList = JsonConvert.DeserializeObject<List<Product>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Product>", "GetProductEx", json, e.Message);
				return null;
			}
			var index = productList.FindIndex(x => x.Id == productId);
			return index >= 0 ? new ProductEx(productList[index]) : null;
		}

		public static async Task<Product> GetProductAsync(string code)
		{
			return await GetProductPrivateAsync(Guid.Empty, code);
		}

		/// <summary>
		/// Searches the product rows of every stored group in list order, plus a trailing new Group
		/// whose Id is the default value. It returns the first product without a PromoCodeList that
		/// matches by Code when a code is given, or by Id otherwise.
		/// </summary>
		private static async Task<Product> GetProductPrivateAsync(Guid productId, string code = null)
		{
			var json = await GetJsonAsync("group", "");
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			List<Group> groupList;
			try
			{
				groupList = JsonConvert.DeserializeObject<List<Group>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Group>", "GetProduct", json, e.Message);
				return null;
			}
			groupList?.Add(new Group());

			if (groupList is { Count: > 0 })
			{
				foreach (var group in groupList)
				{
					json = await GetJsonAsync("product", group.Id.ToString());
					if (!string.IsNullOrEmpty(json))
					{
						List<Product> productList;
						try
						{
							productList = JsonConvert.DeserializeObject<List<Product>>(json);
						}
						catch (JsonSerializationException e)
						{
							ApiDeliveryWorker.SendError("deserialization error List<Product>", "GetProduct", json, e.Message);
							// A row that cannot be read ends the whole search with null, even if
							// later groups could hold the product.
							return null;
						}
						var index = code.IsNull() ? productList.FindIndex(x => x.Id == productId && x.PromoCodeList == null) : productList.FindIndex(x => x.Code == code && x.PromoCodeList == null);
						if (index >= 0)
						{
							return productList[index];
						}
					}
				}
			}
			return null;
		}
		#endregion GetProduct

		#endregion Product

		#region Basket
		/// <summary>
		/// Removes the non-product entries from the caller's list in place, then rewrites the
		/// "basket" row. AppSettings.BasketSum and BasketCount are updated only after the insert
		/// succeeds; on a failure the call returns false and the totals keep their old values.
		/// </summary>
		public static async Task<bool> SaveBasketAsync(List<Basket> basketList, bool isUpdateByTerminal = false, OrderTypeEnum orderType = OrderTypeEnum.None)
		{
			if (basketList == null)
			{
				return false;
			}
			var json = string.Empty;
			try
			{
				// удаление накопленных бонусов для использования в оплате
				basketList.RemoveAll(x => x.ItemType != BasketItemType.Product);

				await DeleteJsonAsync("basket", "");

				var countBasket = 0;
				decimal sumBasket = 0;

				foreach (var basket in basketList)
				{
					if (isUpdateByTerminal)
					{
						if (basket.Product.IsSaleByTerminal)
						{
							// With isUpdateByTerminal, the line sum is recalculated from the
							// terminal price. For example, price 100, Count 2 and scale 1, plus
							// one checked modifier with Count 1 at price 20, give 200 + 1×20×2×1 =
							// 240.
							var sum = basket.Product.GetPriceByTerminal(orderType) * basket.Count * basket.Product.WeightScale;
							var modList = basket.Product.ModifierExList;
							if (modList is { Count: > 0 })
							{
								foreach (var modifierEx in basket.Product.ModifierExList)
								{
									if (modifierEx.IsChecked)
									{
										sum += modifierEx.Count * modifierEx.Modifier.GetPriceByTerminal(orderType) * basket.Count * basket.Product.WeightScale;
									}
								}
							}
							basket.Sum = sum;
							basket.IsSaleByTerminal = true;
						}
						else
						{
							basket.IsSaleByTerminal = false;
						}
					}
					if (basket.IsSaleByTerminal)
					{
						// Only lines sold by the terminal count toward the totals. Each adds its
						// Count or 1, depending on AppConfig.BasketCountByProduct, and its Sum.
						countBasket += AppConfig.BasketCountByProduct ? basket.Count : 1;
						sumBasket += basket.Sum;
					}
				}

				await SaveJsonAsync("basket", JsonConvert.SerializeObject(basketList));

				AppSettings.BasketSum = sumBasket;
				AppSettings.BasketCount = countBasket;
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка товаров в корзине", "SaveBasket", json, e.Message);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reloads the stored basket and saves it again with the terminal recalculation. A failure
		/// inside SaveBasketAsync is reported there and only gives false, which this method does
		/// not check.
		/// </summary>
		public static async Task UpdateBasketSumAsync(OrderTypeEnum orderType)
		{
			try
			{
				await SaveBasketAsync(await GetBasketListAsync(), true, orderType);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка обновлении сумм в корзине", nameof(UpdateBasketSumAsync), e.Message);
			}
		}

		public static async Task<bool> ClearBasketAsync()
		{
			try
			{
				await DeleteJsonAsync("basket", "");
				// Besides the basket row, the order loyalty state in AppSettings and the basket
				// totals are reset.
				AppSettings.ClearOrderLoyalty();
				AppSettings.BasketSum = 0;
				AppSettings.BasketCount = 0;
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка очистки корзины", nameof(ClearBasketAsync), e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<Basket>> GetBasketListAsync()
		{
			var json = await GetJsonAsync("basket", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<Basket>();
			}
			List<Basket> basketList;
			try
			{
				basketList = JsonConvert.DeserializeObject<List<Basket>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Basket>", nameof(GetBasketListAsync), json, e.Message);
				return new List<Basket>();
			}

			if (basketList.Count > 0)
			{
				// Lines are returned sorted by Order. An empty stored list is returned unsorted.
				basketList = basketList.OrderBy(x => x.Order).ToList();
			}
			return basketList;
		}
		#endregion Basket
		
		#region RejectFreeProduct
		public static async Task AddRejectFreeProductAsync(Guid productId)
		{
			var freeProductIdList = await GetRejectFreeProductAsync();
			// Appends without checking for duplicates. The old row is deleted before the new one
			// is saved, and reads return a single row.
			freeProductIdList.Add(productId);
			var json = freeProductIdList.Serialized();
			try
			{
				await DeleteJsonAsync("rejectFreeProduct", "");
				await SaveJsonAsync("rejectFreeProduct", json);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка отвергнутых для авто добавления подарков", nameof(AddRejectFreeProductAsync), json, e.Message);
			}
		}

		public static async Task<List<Guid>> GetRejectFreeProductAsync()
		{
			// A missing row or unreadable JSON gives an empty list.
			var json = await GetJsonAsync("rejectFreeProduct", "");
			var freeProductIdList = (List<Guid>)null;
			if (json.IsNotNull())
			{
				try
				{
					freeProductIdList = JsonConvert.DeserializeObject<List<Guid>>(json);
				}
				catch
				{
					freeProductIdList = null;
				}
			}
			return freeProductIdList ?? new List<Guid>();
		}

		public static async Task ClearRejectFreeProductAsync()
		{
			try
			{
				await DeleteJsonAsync("rejectFreeProduct", "");
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка очистки списка отвергнутых для авто добавления подарков", nameof(ClearRejectFreeProductAsync), e.Message);
			}
		}
		#endregion RejectFreeProduct

		#region History
		/// <summary>
		/// History is stored encrypted under "order-encrypt". It is sorted newest DateCreate first,
		/// then main orders before child orders, then by DateDelivery. A null or empty list just
		/// clears the row and returns true.
		/// </summary>
		public static async Task<bool> SaveHistoryListAsync(List<History> historyList)
		{
			try
			{
				await DeleteJsonAsync("order-encrypt", "");
				if (historyList != null && historyList.Count > 0)
				{
					historyList = historyList.OrderByDescending(h => h.DateCreate).ThenBy(h => h.IsChildOrder).ThenBy(h => h.DateDelivery).ToList();
					var json = JsonConvert.SerializeObject(historyList);
					await SaveJsonEncryptAsync("order-encrypt", json);
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения истории", nameof(SaveHistoryListAsync), e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<History>> GetHistoryListAsync()
		{
			return await GetHistoryListAsync(true);
		}

		private static async Task<List<History>> GetHistoryListAsync(bool isEncrypt)
		{
			// With isEncrypt false it reads the plain "order" row instead, which
			// AddressAndHistoryEncryptAsync uses to move that data into the encrypted row.
			var json = !isEncrypt ? await GetJsonAsync("order", "") : await GetJsonDecryptAsync("order-encrypt", "");
			List<History> list;
			if (string.IsNullOrEmpty(json))
			{
				list = new List<History>();
			}
			else
			{
				try
				{
					list = JsonConvert.DeserializeObject<List<History>>(json) ?? new List<History>();
				}
				catch (Exception e)
				{
					ApiDeliveryWorker.SendError("deserialization error List<History>", ClassName, "GetHistoryList", json, e.Message);
					list = new List<History>();
				}
			}

			if (list is { Count: > 0 })
			{
				return list.Select(h => h).ToList();
			}
			return new List<History>();
		}

		/// <summary>
		/// Loads and decrypts the whole history and returns the first entry with that OrderId, or
		/// null when there is none.
		/// </summary>
		public static async Task<History> GetHistoryAsync(Guid orderId)
		{
			var historyList = await GetHistoryListAsync();
			return historyList?.Find(x => x.OrderId == orderId);
		}

		public static async Task DeleteHistoryAsync()
		{
			// Saving an empty list only deletes the encrypted row. ArchiveIsLoad is then cleared
			// in AppSettings.
			await SaveHistoryListAsync(new List<History>());
			AppSettings.ArchiveIsLoad = false;
		}

		/// <summary>
		/// Copies the plain "address" and "order" rows into their encrypted rows and deletes each
		/// plain row only when its encrypted save returned true. Each encrypted row is overwritten
		/// with whatever the plain row holds, which is an empty list when the plain row is absent.
		/// </summary>
		public static async Task AddressAndHistoryEncryptAsync()
		{
			if (await SaveAddressListAsync(await GetAddressListPrivateAsync(false)))
			{
				await DeleteJsonAsync("address");
			}

			if (await SaveHistoryListAsync(await GetHistoryListAsync(false)))
			{
				await DeleteJsonAsync("order");
			}
		}

		#endregion History

		#region Address
		/// <summary>
		/// Deletes the encrypted row first, then stores the serialized list encrypted. A failure is
		/// reported with the plain json and returns false.
		/// </summary>
		public static async Task<bool> SaveAddressListAsync(List<Address> addressList)
		{
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync("address-encrypt", "");
				json = JsonConvert.SerializeObject(addressList);
				await SaveJsonEncryptAsync("address-encrypt", json);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка адресов", ClassName, nameof(SaveAddressListAsync), json, e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<Address>> GetAddressListAsync()
		{
			return await GetAddressListPrivateAsync();
		}

		/// <summary>
		/// Results are sorted by Name. With isEncrypt false, the plain "address" row is read
		/// instead.
		/// </summary>
		private static async Task<List<Address>> GetAddressListPrivateAsync(bool isEncrypt = true)
		{
			var json = !isEncrypt ? await GetJsonAsync("address", "") : await GetJsonDecryptAsync("address-encrypt");
			if (string.IsNullOrEmpty(json))
			{
				return new List<Address>();
			}
			List<Address> addressList;
			try
			{
				addressList = JsonConvert.DeserializeObject<List<Address>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Address>", "GetAddressList", json, e.Message);
				return new List<Address>();
			}
			return addressList?.OrderBy(a => a.Name).ToList() ?? new List<Address>();
		}

		/// <summary>
		/// Returns a new Address when nothing is stored, but null when the stored list has no entry
		/// with that LocalId. Parse errors are not caught here.
		/// </summary>
		public static async Task<Address> GetAddressAsync(Guid addressId)
		{
			var json = await GetJsonDecryptAsync("address-encrypt");
			if (string.IsNullOrEmpty(json))
			{
				return new Address();
			}
			var addressList = JsonConvert.DeserializeObject<List<Address>>(json);
			return addressList?.Find(x => x.LocalId == addressId);
		}

		public static async Task DeleteAddressListAsync()
		{
			await SaveAddressListAsync(new List<Address>());
		}
		#endregion Address

		#region Terminal
		/// <summary>
		/// A null list returns false and leaves the stored data untouched. Otherwise both the
		/// "terminal" and "restrictions" rows are deleted, and only the terminals that are not
		/// hidden are stored.
		/// </summary>
		public static async Task<bool> SaveTerminalListAsync(List<DeliveryTerminal> terminalList)
		{
			if (terminalList == null)
			{
				return false;
			}
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync(new List<string>(2) { "terminal", "restrictions" });
				terminalList = terminalList.Where(x => !x.IsHide).ToList();
				json = JsonConvert.SerializeObject(terminalList);
				await SaveJsonAsync("terminal", json);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения терминалов доставки", ClassName, nameof(SaveTerminalListAsync), json, e.Message);
				return false;
			}
			return true;
		}
		
		public static async Task<List<DeliveryTerminal>> GetTerminalListAsync(string region = null, Guid departmentId = new(), CancellationToken cancellationToken = default)
		{
			var json = await GetJsonAsync("terminal");
			if (string.IsNullOrEmpty(json))
			{
				return new List<DeliveryTerminal>();
			}
			List<DeliveryTerminal> list;
			try
			{
				list = JsonConvert.DeserializeObject<List<DeliveryTerminal>>(json);
			}
			catch (Exception e)
			{
				if (AppConfig.External.LoggingFullEnable)
				{
					ApiDeliveryWorker.SendError("deserialization error List<GetTerminalListAsync>", nameof(GetTerminalList), json, e.Message);
				}
				return new List<DeliveryTerminal>();
			}
			if (list == null || list.Count == 0)
			{
				return new List<DeliveryTerminal>();
			}
			if (region.IsNotNull())
			{
				// A terminal with a null RegionList matches any region, while a non-null list must
				// contain the region, compared ignoring case. A null DepartmentIdList or a default
				// departmentId matches every department.
				return list.Where(t => (t.RegionList == null || t.RegionList.Exists(r => r.Equals(region, StringComparison.InvariantCultureIgnoreCase))) && (t.DepartmentIdList == null || departmentId == default || t.DepartmentIdList.Contains(departmentId))).ToList();
			}
			return list.Where(t => (t.DepartmentIdList == null || departmentId == default || t.DepartmentIdList.Contains(departmentId))).ToList();
		}

		/// <summary>
		/// Same filter as GetTerminalListAsync, read on the synchronous connection. When the stored
		/// list is null or empty it returns null rather than an empty list, so callers must check
		/// for null.
		/// </summary>
		public static List<DeliveryTerminal> GetTerminalList(string region = null, Guid departmentId = new())
		{
			var json = GetJson("terminal");
			if (string.IsNullOrEmpty(json))
			{
				return new List<DeliveryTerminal>();
			}
			List<DeliveryTerminal> list;
			try
			{
				list = JsonConvert.DeserializeObject<List<DeliveryTerminal>>(json);
			}
			catch (Exception e)
			{
				if (AppConfig.External.LoggingFullEnable)
				{
					ApiDeliveryWorker.SendError("deserialization error List<GetTerminalListAsync>", nameof(GetTerminalList), json, e.Message);
				}
				return new List<DeliveryTerminal>();
			}
			if (list == null || list.Count == 0)
			{
				return null;
			}
			if (region.IsNotNull())
			{
				return list.Where(t => (t.RegionList == null || t.RegionList.Exists(r => r.Equals(region, StringComparison.InvariantCultureIgnoreCase))) && (t.DepartmentIdList == null || departmentId == default || t.DepartmentIdList.Contains(departmentId))).ToList();
			}
			return list.Where(t => (t.DepartmentIdList == null || departmentId == default || t.DepartmentIdList.Contains(departmentId))).ToList();
		}

		#endregion Terminal

		#region Action

		/// <summary>
		/// A null list returns false without changes. An empty list clears the stored actions and
		/// returns true.
		/// </summary>
		public static async Task<bool> SaveActionListAsync(List<MarketingAction> actionList)
		{
			if (actionList == null)
			{
				return false;
			}
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync("marketingAction", "");
				if (actionList.Count > 0)
				{
					json = JsonConvert.SerializeObject(actionList);
					await SaveJsonAsync("marketingAction", json);
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения акций", ClassName, nameof(SaveActionListAsync), json, e.Message);
				return false;
			}
			return true;
		}
		
		public static async Task<List<MarketingAction>> GetActionListAsync(string region = null, Guid departmentId = new(), List<Guid> terminalIdList = null)
		{
			var json = await GetJsonAsync("marketingAction", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<MarketingAction>();
			}
			List<MarketingAction> actionList;
			try
			{
				actionList = JsonConvert.DeserializeObject<List<MarketingAction>>(json);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<MarketingAction>", nameof(GetActionListAsync), json, e.Message);
				return new List<MarketingAction>();
			}
			if (actionList == null)
			{
				return new List<MarketingAction>();
			}
			// Filtering runs only when at least one filter is given. Otherwise every stored action
			// is returned.
			if (region != null || departmentId != default || terminalIdList != null)
			{
				var regionCityIdList = (List<Guid>)null;
				if (region != null)
				{
					var cityList = await GetCityListAsync();
					// The region is turned into the Ids of its cities, matched exactly with case,
					// through the stored city list.
					regionCityIdList = cityList.Where(x => x.Region == region).Select(x => x.Id).ToList();
				}
				// Each criterion passes when either side is null or empty, or when the two sides
				// share an Id. For example, a region with no cities gives an empty Id list, so the
				// city criterion passes for every action.
				actionList = actionList.Where(x => (x.CityIdList == null || regionCityIdList == null || x.CityIdList.Count == 0 || regionCityIdList.Count == 0 || x.CityIdList.Intersect(regionCityIdList).Any()) &&
												(x.TerminalIdList == null || terminalIdList == null || x.TerminalIdList.Count == 0 || terminalIdList.Count == 0 || x.TerminalIdList.Intersect(terminalIdList).Any()) &&
												(x.DepartmentIdList == null || departmentId == default || x.DepartmentIdList.Count == 0 || x.DepartmentIdList.Contains(departmentId))).ToList();
			}
			return actionList;
		}

		#endregion

		#region PaymentType
		/// <summary>
		/// A null list clears the row and returns true. An empty list is stored as an empty JSON
		/// array.
		/// </summary>
		public static async Task<bool> SavePaymentTypeListAsync(List<PaymentType> paymentTypeList)
		{
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync("paymentType", "");
				if (paymentTypeList != null)
				{
					json = JsonConvert.SerializeObject(paymentTypeList);
					await SaveJsonAsync("paymentType", json);
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка типов оплат", ClassName, nameof(SavePaymentTypeListAsync), json, e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<PaymentType>> GetPaymentTypeListAsync()
		{
			var json = await GetJsonAsync("paymentType", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<PaymentType>();
			}
			try
			{
				return JsonConvert.DeserializeObject<List<PaymentType>>(json) ?? new List<PaymentType>();
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<PaymentType>", ClassName, nameof(GetPaymentTypeListAsync), json, e.Message);
				return new List<PaymentType>();
			}
		}
		#endregion PaymentType

		#region StopList
		/// <summary>
		/// Writes one row per run of consecutive items with the same TerminalId, keyed by that Id.
		/// Items of one terminal must be adjacent in the input: an order A, A, B, A writes two rows
		/// with key A, and GetJsonAsync returns only one row per key.
		/// </summary>
		public static async Task<bool> SaveStopListAsync(List<StopListItem> stopList)
		{
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync("stopList", "");
				// An empty list only clears the stored stop lists and returns true.
				if (stopList is { Count: 0 })
				{
					return true;
				}
				var oldId = stopList.First().TerminalId;
				var saveList = new List<StopListItem>();
				foreach (var item in stopList)
				{
					if (item.TerminalId != oldId)
					{
						if (saveList.Count > 0)
						{
							json = saveList.Serialized();
							await SaveJsonAsync("stopList", json, oldId.ToString());
							saveList.Clear();
						}
						oldId = item.TerminalId;
					}

					saveList.Add(item);
				}
				if (saveList.Count > 0)
				{
					json = saveList.Serialized();
					await SaveJsonAsync("stopList", json, oldId.ToString());
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения стоп-листа", ClassName, nameof(SaveStopListAsync), json, e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<StopListItem>> GetStopListByTerminalAsync(List<Guid> terminalIdList = null)
		{
			var stopList = new List<StopListItem>();
			// Without a list of terminal Ids, all stored terminals are used, unfiltered. The rows
			// of the terminals are joined in order, and an unreadable row is reported and skipped.
			foreach (var terminalId in terminalIdList ?? (await GetTerminalListAsync()).Select(x => x.Id))
			{
				var json = await GetJsonAsync("stopList", terminalId.ToString());
				if (string.IsNullOrEmpty(json))
				{
					continue;
				}
				try
				{
					var list = json.DeserializeJson<List<StopListItem>>();
					if (list is { Count: > 0 })
					{
						stopList.AddRange(list);
					}
				}
				catch (Exception e)
				{
					ApiDeliveryWorker.SendError("deserialization error List<StopListItem>", ClassName, nameof(GetStopListByTerminalAsync), json, e.Message);
				}
			}
			return stopList;
		}
		#endregion StopList

		#region City
		/// <summary>
		/// A null or empty list leaves no city row, so later reads return empty lists.
		/// </summary>
		public static async Task<bool> SaveCityListAsync(List<City> cityList)
		{
			string json = string.Empty;
			try
			{
				await DeleteJsonAsync("city", "");
				if (cityList is { Count: > 0 })
				{
					json = JsonConvert.SerializeObject(cityList);
					await SaveJsonAsync("city", json);
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка городов", ClassName, nameof(SaveCityListAsync), json, e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<City>> GetCityListAsync(string region = null)
		{
			var json = await GetJsonAsync("city", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<City>();
			}
			List<City> cityList;
			try
			{
				cityList = JsonConvert.DeserializeObject<List<City>>(json) ?? new List<City>();
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<City>", ClassName, nameof(GetCityListAsync), json, e.Message);
				cityList = new List<City>();
			}
			// The region filter is an exact, case-sensitive match on City.Region.
			return region.IsNotNull() ? cityList.Where(x => x.Region == region).ToList() : cityList;
		}

		public static async Task<List<string>> GetRegionListAsync()
		{
			var json = await GetJsonAsync("city", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<string>();
			}
			List<City> cityList;
			try
			{
				cityList = JsonConvert.DeserializeObject<List<City>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<string>", ClassName, nameof(GetRegionListAsync), json, e.Message);
				cityList = null;
			}
			// Returns the distinct regions in first-seen order and an empty list on any read
			// problem.
			return cityList?.Select(c => c.Region).Distinct().ToList() ?? new List<string>();
		}

		#endregion City

		#region Street
		/// <summary>
		/// Writes one row per city, keyed by CityId, one insert at a time without a transaction. A
		/// failure partway leaves the earlier cities saved and returns false.
		/// </summary>
		public static async Task<bool> SaveStreetListAsync(List<CityStreet> cityStreetList)
		{
			try
			{
				await DeleteJsonAsync("street", "");
				if (cityStreetList is { Count: > 0 })
				{
					foreach (CityStreet cs in cityStreetList)
					{
						await SaveJsonAsync("street", JsonConvert.SerializeObject(cs.StreetList), cs.CityId.ToString());
					}
				}
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Ошибка сохранения списка улиц", ClassName, nameof(SaveStreetListAsync), e.Message);
				return false;
			}
			
			return true;
		}

		public static async Task<List<Street>> GetStreetListByCityAsync(Guid cityId)
		{
			var json = await GetJsonAsync("street", cityId.ToString());
			if (string.IsNullOrEmpty(json))
			{
				return new List<Street>();
			}
			List<Street> streetList;
			try
			{
				streetList = JsonConvert.DeserializeObject<List<Street>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Street>", ClassName, "GetStreetListByCity", json, e.Message);
				streetList = new List<Street>();
			}
			return streetList;
		}

		public static async Task<List<Street>> GetStreetListByCityAsync(string cityName)
		{
			// Finds the first city whose name matches ignoring case, then reads that city's street
			// row as in the Guid overload.
			var cityId = (await GetCityListAsync()).FirstOrDefault(c => c.Name.Equals(cityName, StringComparison.InvariantCultureIgnoreCase))?.Id;
			if (cityId == null)
			{
				return new List<Street>();
			}
			var json = await GetJsonAsync("street", cityId.ToString());
			if (string.IsNullOrEmpty(json))
			{
				return new List<Street>();
			}
			List<Street> streetList;
			try
			{
				streetList = JsonConvert.DeserializeObject<List<Street>>(json);
			}
			catch (JsonSerializationException e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Street>", ClassName, "GetStreetListByCity", json, e.Message);
				streetList = new List<Street>();
			}
			return streetList;
		}

		#endregion Street

		#region Message

		/// <summary>
		/// A null message returns false. A message whose Id is already stored returns true without
		/// saving. Otherwise the whole list is saved again.
		/// </summary>
		public static async Task<bool> AddMessageAsync(Message message)
		{
			if (message == null)
			{
				return false;
			}

			var messageList = await GetMessageListAsync();
			if (messageList.Any(m => m.Id == message.Id))
			{
				return true;
			}
			messageList.Add(message);
			return await SaveMessageListAsync(messageList);
		}

		public static async Task<bool> SaveMessageListAsync(List<Message> messageList)
		{
			if (messageList == null)
			{
				return false;
			}

			// Sorts the caller's list in place, newest Date first, before it is stored.
			messageList.Sort((x, y) => DateTime.Compare(y.Date, x.Date));
			var json = string.Empty;
			try
			{
				await DeleteJsonAsync("message", "");
				json = JsonConvert.SerializeObject(messageList);
				await SaveJsonAsync("message", json);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("Сохранить список сообщений", ClassName, nameof(SaveMessageListAsync), json, e.Message);
				return false;
			}
			return true;
		}

		public static async Task<List<Message>> GetMessageListAsync()
		{

			var json = await GetJsonAsync("message", "");
			if (string.IsNullOrEmpty(json))
			{
				return new List<Message>();
			}
			List<Message> messageList;
			try
			{
				messageList = JsonConvert.DeserializeObject<List<Message>>(json);
			}
			catch (Exception e)
			{
				ApiDeliveryWorker.SendError("deserialization error List<Message>", "GetMessageList", json, e.Message);
				return new List<Message>();
			}

			// сменим нулл Type в строковый, чтобы не мешали сравнения типа при удалении
			if (messageList.Any(y => y.Type.IsNull()))
			{
				// Messages with a null Type are given "news", and the corrected list is saved
				// back, so this read can also write to the database.
				messageList.Where(y => y.Type.IsNull()).ToList().ForEach(x => x.Type = "news");
				await SaveMessageListAsync(messageList);
			}
			return messageList;
		}


		#endregion

		#region ImageHelper
		/// <summary>
		/// Writes the full image and, when resize is 0, also a small copy at
		/// AppSettings.ImageSizeSmall. Both files use .png names; isPng only chooses how the bitmap
		/// is encoded. Errors are reported, not thrown.
		/// </summary>
		private static void AddImage(string subDir, string imageId, string imageUrl, byte[] dataImage, bool isDeletePrior = true, int resize = 0, bool isCompress = true)
		{
			try
			{
				var filePath = GetPhotoPath(subDir);
				var fileMaxName = GetPhotoFileName(subDir, imageId);
				var fileMinName = GetPhotoFileName(subDir, imageId, AppSettings.ImageSizeSmall);
				// With isDeletePrior, a folder that holds files but not this image's full file is
				// deleted first. For example, a folder with old.png and old_small.png loses both
				// before the new image's files are written.
				if (isDeletePrior && Directory.Exists(filePath) && Directory.GetFiles(filePath).Length > 0 && !File.Exists(fileMaxName))
				{
					Directory.Delete(filePath, true);
				}

				if (!Directory.Exists(filePath))
				{
					Directory.CreateDirectory(filePath);
				}

				// Compares the last four characters of the URL ignoring case. A null URL gives
				// false.
				var isPng = imageUrl?.Substring(imageUrl.Length - 4).ToLower() == ".png";
				if (File.Exists(fileMaxName))
				{
					File.Delete(fileMaxName);
				}

				// The size argument is resize when positive, otherwise AppSettings.ImageSizeFull.
				// A positive resize writes only the full-name file.
				using (var bitmap = dataImage.ByteArrayToImage(resize > 0 ? resize : AppSettings.ImageSizeFull))
				{
					bitmap.SaveImageToFile(fileMaxName, isPng, isCompress);
					if (resize == 0)
					{
						if (File.Exists(fileMinName))
						{
							File.Delete(fileMinName);
						}

						using (var fullSizeImage = Util.ResizeImage(bitmap, AppSettings.ImageSizeSmall))
						{
							fullSizeImage.SaveImageToFile(fileMinName, isPng, isCompress);
						}
					}
				}
			}
			catch (Exception exception)
			{
				ApiDeliveryWorker.SendError("Ошибка при сохранении изображения", ClassName, nameof(AddImage), exception.Message);
			}
		}

		public static void AddImage(string subDir, Guid imageId, string imageUrl, byte[] dataImage, bool isDeletePrior = true, int resize = 0, bool isCompress = true)
		{
			AddImage(subDir, imageId.ToString(), imageUrl, dataImage, isDeletePrior, resize, isCompress);
		}

		/// <summary>
		/// Runs AddImage on a thread-pool thread with the default resize and compression.
		/// </summary>
		private static async Task AddImageAsync(string subDir, string imageId, string imageUrl, byte[] dataImage, bool isDeletePrior = true)
		{
			await Task.Run(() => AddImage(subDir, imageId, imageUrl, dataImage, isDeletePrior));
		}

		public static async Task AddImageAsync(string subDir, Guid imageId, string imageUrl, byte[] dataImage, bool isDeletePrior = true)
		{
			await AddImageAsync(subDir, imageId.ToString(), imageUrl, dataImage, isDeletePrior);
		}

		[return: System.Diagnostics.CodeAnalysis.NotNull]
		private static string GetPhotoPath(string subDir = null)
		{
			var dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// The cache root is Library/Caches/img next to the MyDocuments folder, normalized by
			// GetFullPath. subDir adds one more level.
			var url = Path.GetFullPath(Path.Combine(dir, "..", "Library", "Caches", "img"));
			if (subDir.IsNotNull())
			{
				url = Path.Combine(url, subDir);
			}
			return url;
		}

		[return: System.Diagnostics.CodeAnalysis.NotNull]
		private static string GetPhotoFileName(string subDir, string imageId, int size = 0)
		{
			var filePath = GetPhotoPath(subDir);
			// Only a size equal to ImageSizeSmall selects the "_small.png" file; any other size,
			// such as 0, selects "{imageId}.png".
			return Path.Combine(filePath, imageId + (size == AppSettings.ImageSizeSmall ? "_small.png" : ".png"));
		}
		[return: System.Diagnostics.CodeAnalysis.NotNull]
		public static string GetPhotoFileName(string subDir, Guid imageId, int size = 0)
		{
			return GetPhotoFileName(subDir, imageId.ToString(), size);
		}

		[return: System.Diagnostics.CodeAnalysis.NotNull]
		public static string GetPhotoFileName(Guid itemId, Guid imageId, int size = 0)
		{
			return GetPhotoFileName(itemId.ToString(), imageId.ToString(), size);
		}

		public static object GetPhoto(string fileName, int size)
		{
			return Util.GetPhoto(fileName, size);
		}

		public static async Task<object> GetPhotoAsync(string fileName, int size)
		{
			return await Task.Run(() => GetPhoto(fileName, size));
		}

		private static bool CheckPhoto(string subDir, string imageId)
		{
			var dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// SpecialFolder.Personal возвращает /../Documents, устаревший .NET,
			// https://github.com/mono/mono/commit/27dc7bb5fb469d65cb4ca5674d74f3b9aaebeaf6#diff-8f5cb1e9665ec02074051dee90b77b3de9bcc36ea338bb8dacd80ee83e40ef08
			var url = Path.GetFullPath(Path.Combine(dir, "..", "Library", "Caches"));
			// Builds the same full-size path as GetPhotoFileName with size 0 and checks it.
			var file = Path.Combine(Path.Combine(Path.Combine(url, "img"), subDir), imageId + ".png");
			return CheckPhoto(file);
		}

		public static bool CheckPhoto(string subDir, Guid imageId)
		{
			return CheckPhoto(subDir, imageId.ToString());
		}

		public static bool CheckPhoto(string fileName)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			// The && stops before fileInfo.Length when the file is missing, so an absent file
			// gives false instead of an exception.
			return File.Exists(fileName) && fileInfo.Length > 0;
		}

		/// <summary>
		/// Deletes zero-byte files in the subfolders of the cache root, one level deep; files
		/// placed directly in the root are not checked. Returns true if any file was deleted.
		/// </summary>
		public static bool IsBadPhotoExist()
		{
			var result = false;
			var filePath = GetPhotoPath();
			if (!Directory.Exists(filePath))
			{
				return false;
			}
			foreach (var dir in Directory.GetDirectories(filePath))
			{
				foreach (var file in Directory.GetFiles(dir))
				{
					FileInfo fileInfo = new FileInfo(file);
					if (fileInfo.Length == 0)
					{
						File.Delete(file);
						result = true;
					}
				}
			}
			return result;
		}

		public static void DeletePhoto(string subDir, List<string> excludeIdList = null)
		{
			var dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// SpecialFolder.Personal возвращает /../Documents, устаревший .NET,
			// https://github.com/mono/mono/commit/27dc7bb5fb469d65cb4ca5674d74f3b9aaebeaf6#diff-8f5cb1e9665ec02074051dee90b77b3de9bcc36ea338bb8dacd80ee83e40ef08
			var url = Path.GetFullPath(Path.Combine(dir, "..", "Library", "Caches"));
			var file = Path.Combine(Path.Combine(url, "img"), subDir);
			try
			{
				var files = Directory.GetFiles(file);
				foreach (var f in files)
				{
					var key = Path.GetFileNameWithoutExtension(f);
					// The Id is the file name without extension and without "_small", so both
					// variants of an image map to the same Id. Once one of them has been handled,
					// the other is already gone when its turn comes.
					key = key.Replace("_small",string.Empty);
					// Ids in excludeIdList are kept; both files of any other Id are deleted.
					// Errors such as a missing folder are ignored.
					if (excludeIdList != null && excludeIdList.Contains(key))
					{
						continue;
					}
					var ff = Path.Combine(file, key + ".png");
					if (File.Exists(ff))
					{
						File.Delete(ff);
					}
					ff = Path.Combine(file, key + "_small.png");
					if (File.Exists(ff))
					{
						File.Delete(ff);
					}
				}
			}
			catch
			{
				// ignored
			}
		}

		public static async Task DeletePhotoAsync(string subDir, List<string> excludeIdList = null)
		{
			await Task.Run(() => DeletePhoto(subDir, excludeIdList));
		}

		public static void DeleteAllPhoto()
		{
			var dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// SpecialFolder.Personal возвращает /../Documents, устаревший .NET,
			// https://github.com/mono/mono/commit/27dc7bb5fb469d65cb4ca5674d74f3b9aaebeaf6#diff-8f5cb1e9665ec02074051dee90b77b3de9bcc36ea338bb8dacd80ee83e40ef08
			var url = Path.GetFullPath(Path.Combine(dir, "..", "Library", "Caches"));
			var file = Path.Combine(url, "img");
			try
			{
				if (Directory.Exists(file))
				{
					Directory.Delete(file, true);
				}
			}
			catch
			{
				// ignored
			}
			// Besides deleting the folder, the stored splash screen and payment promo image URLs
			// in AppSettings are cleared.
			AppSettings.SplashScreenUrl = null;
			AppSettings.PaymentCashPromoImageUrl = null;
			AppSettings.PaymentCardCourierPromoImageUrl = null;
			AppSettings.PaymentCardOnlinePromoImageUrl = null;
		}

		/// <summary>
		/// Each pair is an item Id, the name of a subfolder, and an image Id to keep. Only
		/// subfolders named after some pair's Key are cleaned.
		/// </summary>
		public static void DeleteOldPhoto(List<KeyValuePair<Guid, Guid>> productList)
		{
			var dir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
			// SpecialFolder.Personal возвращает /../Documents, устаревший .NET,
			// https://github.com/mono/mono/commit/27dc7bb5fb469d65cb4ca5674d74f3b9aaebeaf6#diff-8f5cb1e9665ec02074051dee90b77b3de9bcc36ea338bb8dacd80ee83e40ef08
			var url = Path.GetFullPath(Path.Combine(dir, "..", "Library", "Caches"));
			var file = Path.Combine(url, "img");
			if (Directory.Exists(file))
			{
				foreach (var d in Directory.GetDirectories(file))
				{
					var di = new DirectoryInfo(d);
					var dirProductId = di.Name;
					if (productList.FindIndex(x => x.Key.ToString() == dirProductId) < 0)
					{
						continue;
					}
					foreach (var f in Directory.GetFiles(d))
					{
						var fi = new FileInfo(f);
						var fileImageId = fi.Name;
						// The first 36 characters of a file name are compared with the keep Ids;
						// 36 is the length of a Guid in its default text form. A match with the
						// Value of any pair keeps the file. For example, with pair (P, A), folder
						// P keeps A.png and A_small.png and deletes B.png.
						if (productList.FindIndex(x => x.Value.ToString() == fileImageId.Substring(0, 36)) >= 0)
						{
							continue;
						}
						try
						{
							File.Delete(f);
						}
						catch
						{
							// ignored
						}
					}
				}
			}
		}
		#endregion ImageHelper
	}
}
