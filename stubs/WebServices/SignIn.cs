// Stands in for the game's sign-in service (login.example), which can't be had: the pages WebLoginService posts to.
// It keeps the accounts in WebServices/accounts.json beside the program: guest ("try") accounts, named accounts with
// a password, and Google/Facebook/Game Center identities (their bind info) bound to an account. Each answer
// is the JSON WebLoginService reads: "check" "1" with the account's sid, a new token and the account name; "0" when
// refused (an unknown account, a wrong password, a name already registered); "2" when a binding's account or
// identity is already taken.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

public static class SignIn
{
	private class Account
	{
		public string password;
		public string sid;
		public bool isTry;
	}

	private class Store
	{
		public Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		/// <summary>The bind info of a social identity, to the account it signs in.</summary>
		public Dictionary<string, string> bindings = new Dictionary<string, string>();
	}

	private static readonly object storeLock = new object();

	private static string StorePath
	{
		get { return Path.Combine(WebServices.RootPath, "accounts.json"); }
	}

	/// <summary>The answer of a page to its form's fields.</summary>
	public static string Answer(string page, Dictionary<string, string> form)
	{
		lock (storeLock)
		{
			Store store = File.Exists(StorePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(StorePath)) : new Store();
			string answer = Answer(store, page, form);
			File.WriteAllText(StorePath, JsonConvert.SerializeObject(store));
			return answer;
		}
	}

	private static string Answer(Store store, string page, Dictionary<string, string> form)
	{
		string name = Field(form, "account");
		string binding = Field(form, "bind_info");
		Account account;
		store.accounts.TryGetValue(name, out account);
		switch (page)
		{
			case "try_account.jsp":
				name = "try" + (store.accounts.Count + 1);
				return SignedIn(name, Add(store, name, null, true));
			case "try_login.jsp":
				return account != null && account.isTry ? SignedIn(name, account) : Refused("0");
			case "login.jsp":
				return account != null && !account.isTry && account.password == Field(form, "password") ? SignedIn(name, account) : Refused("0");
			case "add_account.jsp":
				if (account != null)
				{
					return Refused("0");
				}
				account = Add(store, name, Field(form, "password"), false);
				if (binding.Length > 0)
				{
					store.bindings[binding] = name;
				}
				return SignedIn(name, account);
			case "fast_login.jsp":
				return store.bindings.TryGetValue(binding, out name) ? SignedIn(name, store.accounts[name]) : Refused("0");
			case "add_fast_account.jsp":
				if (store.bindings.ContainsKey(binding))
				{
					return Refused("2");
				}
				name = "user" + (store.accounts.Count + 1);
				store.bindings[binding] = name;
				return SignedIn(name, Add(store, name, null, false));
			case "change_password.jsp":
				if (account == null || account.isTry || account.password != Field(form, "old_password"))
				{
					return Refused("0");
				}
				account.password = Field(form, "new_password");
				return SignedIn(name, account);
			case "check_mail.jsp":
				return account != null && !account.isTry ? "{\"check\":\"1\"}" : Refused("0");
			case "account_binding.jsp":
				// A guest becomes a named account: the name and password, and the social identity given with them.
				name = Field(form, "account_id");
				Account guest = FindBySid(store, Field(form, "sid"), out string guestName);
				if (guest == null)
				{
					return Refused("0");
				}
				if (store.accounts.ContainsKey(name) || store.bindings.ContainsKey(binding))
				{
					return Refused("2");
				}
				store.accounts.Remove(guestName);
				guest.isTry = false;
				guest.password = Field(form, "password");
				store.accounts[name] = guest;
				if (binding.Length > 0)
				{
					store.bindings[binding] = name;
				}
				return SignedIn(name, guest);
			case "openid_binding.jsp":
				Account bound = FindBySid(store, Field(form, "sid"), out string boundName);
				if (bound == null)
				{
					return Refused("0");
				}
				if (store.bindings.ContainsKey(binding))
				{
					return Refused("2");
				}
				store.bindings[binding] = boundName;
				return SignedIn(boundName, bound);
			default:
				return Refused("0");
		}
	}

	private static Account Add(Store store, string name, string password, bool isTry)
	{
		Account account = new Account { password = password, sid = Guid.NewGuid().ToString("N"), isTry = isTry };
		store.accounts[name] = account;
		return account;
	}

	private static Account FindBySid(Store store, string sid, out string name)
	{
		foreach (KeyValuePair<string, Account> kv in store.accounts)
		{
			if (kv.Value.sid == sid)
			{
				name = kv.Key;
				return kv.Value;
			}
		}
		name = null;
		return null;
	}

	private static string SignedIn(string name, Account account)
	{
		return JsonConvert.SerializeObject(new Dictionary<string, string>
		{
			{ "check", "1" },
			{ "sid", account.sid },
			{ "token", Guid.NewGuid().ToString("N") },
			{ "account", name },
			{ "not_check", "0" },
		});
	}

	private static string Refused(string check)
	{
		return "{\"sid\":\"\",\"token\":\"\",\"check\":\"" + check + "\"}";
	}

	private static string Field(Dictionary<string, string> form, string key)
	{
		string value;
		return form.TryGetValue(key, out value) ? value : string.Empty;
	}
}
