/*
 * Supplies the EOS identity used at login: a display name, a basic credential provider, and native
 * Auth credentials.
 */
using System;
using System.Collections.Generic;
using Epic.OnlineServices;
using Epic.OnlineServices.Auth;
using EvsaRa.FGCommon;
using FG.Common;
using static FG.Common.PlatformServices;
using UniRx;
using UnityEngine;

public class EOSIdentityProvider : IIdentityProvider, IService
{
	public string DisplayName
	{
		get
		{
			return IdentityProviderUtils.GetEosOrGeneratedName();
		}
		// Assignments are ignored; the name is always computed on read.
		set
		{
		}
	}

	public Catapult.Network.Credentials.LoginCredential.ICredentialProvider CreateCredentialProvider()
	{
		Debug.Log("EOS: Create credential called");
		return new EOSBasicCredentialProvider((Dictionary<string, string>)null);
	}

	public void Shutdown()
	{
	}

	/// <summary>
	/// Defaults to AccountPortal login with no id or token; command-line credentials found by
	/// DevEosCredentialsRetriever replace them.
	/// </summary>
	public IObservable<Epic.OnlineServices.Auth.Credentials> GetNativeCredentials()
	{
		LoginCredentialType type = LoginCredentialType.AccountPortal;
		Epic.OnlineServices.Auth.Credentials value = new Epic.OnlineServices.Auth.Credentials
		{
			Type = type,
			Id = null,
			Token = null
		};
		if (DevEosCredentialsRetriever.TryGetAuthToolsCredentialsFromCommandLine(out var result))
		{
			value = result;
		}
		return Observable.Return(value);
	}

	public void OnEOSLoginError(Result result)
	{
	}
}
