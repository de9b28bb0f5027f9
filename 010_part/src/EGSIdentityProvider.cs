using System;
using System.Text.RegularExpressions;
using static Catapult.Network.Credentials.LoginCredential;
using Epic.OnlineServices.Auth;
using EvsaRa.FGCommon;
using FG.Common;
using UnityEngine;
using UniRx;

public class EGSIdentityProvider : IIdentityProvider
{
	/// <summary>
	/// The setter ignores assignments, so the name is always read from EOS or generated.
	/// </summary>
	public string DisplayName
	{
		get => IdentityProviderUtils.GetEosOrGeneratedName();
		set { } //method required to override parent method
	}
	
	/// <summary>
	/// Retrieve a native credentials to and try to login via EOS
	/// </summary>
	/// <returns>A structure containing various in formation needed to login</returns>
	private Credentials GetEGSLoginCredentials()
	{
		var loginCredentials = new Credentials
		{
			Type = LoginCredentialType.ExchangeCode
		};

		// Developer credentials from the command line replace the default, and the exchange-code
		// lookup below only runs if they are still of that type.
		if (DevEosCredentialsRetriever.TryGetAuthToolsCredentialsFromCommandLine(out var eosDevCredentials))
		{
			loginCredentials = eosDevCredentials;
		}
		
		if (loginCredentials.Type == LoginCredentialType.ExchangeCode)
		{
			string[] commands = Environment.GetCommandLineArgs();
			// When no argument matches the token is an empty string, and login proceeds with it
			// after the warning.
			loginCredentials.Token = GetExchangeCodeToken(commands);
			
			if (string.IsNullOrWhiteSpace(loginCredentials.Token))
			{
				Debug.LogWarning($"[{nameof(EGSIdentityProvider)}] token received not valid. Login will fail");
			}
		}

		Debug.Log($"[{nameof(EGSIdentityProvider)}] GET credentials called. Using {loginCredentials.Type}");

		return loginCredentials;
	}

	/// <summary>
	/// Takes in a list of commands and splits it up to pick out the exchange token neccessary for authentication
	/// </summary>
	/// <param name="commands">A strings array, however, the contents should be split by their new line characters</param>
	/// <returns>The exchange code token</returns>
	private string GetExchangeCodeToken(string[] commands)
	{
		string exchangeCodeToken = "";
		
		foreach(string command in commands)
		{
			// Only word characters are captured, so a token containing other characters is cut at
			// the first one; the first matching argument wins.
			Match match = Regex.Match(command, @"-AUTH_PASSWORD=(\w+)");
			
			if (match.Success)
			{
				exchangeCodeToken = match.Groups[1].Value;
				break;
			}
		}
		
		return exchangeCodeToken;
	}

	public void Shutdown()
	{
	}

	public IObservable<Epic.OnlineServices.Auth.Credentials> GetNativeCredentials()
	{
		var loginCredentials = GetEGSLoginCredentials();
        
        return Observable.Return(loginCredentials);
    }

    public Catapult.Network.Credentials.LoginCredential.ICredentialProvider CreateCredentialProvider()
	{
		Debug.Log($"[{ nameof(EGSIdentityProvider) }] Create credential called");
		return new EOSBasicCredentialProvider(null);
	}

	public void OnEOSLoginError(global::Epic.OnlineServices.Result result)
	{
	}
}
